/*
 * Code-behind for the tournament tab. One view model is the binding context for the page's whole
 * life. OnAppearing closes the menu, fetches the tournaments and calls ShowTourneyList.
 * ShowTourneyList asks the view model to rebuild Items and gives them to the card list,
 * TourneyList2. The game-type tabs and the filter panel change vm.GameType or vm.Filter and call
 * ShowTourneyList again without fetching. TourneyList1 shows rows and TourneyList2 shows cards; a
 * rotate gesture swaps which one is visible. The menu's visibility is kept equal to FrameTourn's,
 * and the MessagingCenter subscription relies on that to toggle it.
 */
using System;
using System.Linq;
using MR.Gestures;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Tournament;
using ZenraVel.Views.GlobalTournaments;

namespace ZenraVel.Views.Lobby
{
    // The tournament tab: the server's tournaments by game type and filter, as rows or (turned) as cards; a tap opens one.
    public partial class NewTourneyLobby
    {
        /// <summary>
        /// Set as BindingContext before InitializeComponent runs.
        /// </summary>
        TournamentViewModel vm = new TournamentViewModel(0);
        /// <summary>
        /// Makes Dispose take effect only once.
        /// </summary>
        bool disposed;

        public NewTourneyLobby()
        {
            BindingContext = vm;
            InitializeComponent();
            TourneyList1.ItemTemplate = new DataTemplate(LoadDataTemplate);
            TourneyList2.FlowColumnTemplate = new DataTemplate(() => new TourneyItemTemplate().LoadDataTemplate());
            // FrameTourn is visible exactly when the menu is, so this message toggles the menu: a
            // closed menu opens and an open one closes.
            MessagingCenter.Subscribe<App>(this, "SetMenuOptionTabActive", (sender) => MenuOption_OnMenuClicked(!FrameTourn.IsVisible));
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The menu starts closed each time the tab appears.
                MenuOption_OnMenuClicked(false);
                // The fetch finishes before the list is rebuilt; if it throws, the list keeps its
                // old items and the error is only logged.
                await vm.GetTourneyLobby();
                ShowTourneyList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby OnAppearing " + ex.Message);
            }
        }

        void ShowTourneyList()
        {
            vm.ShowTourneyLobby();
            TourneyList2.ItemsSource = vm.Items;
            // The no-data image shows only when the rebuilt list is empty.
            ImgNoDataFound.IsVisible = vm.Items.Count == 0;
        }

        void OnAllTab_Tapped(object sender, EventArgs e) => SetTab("AT");
        void OnBtnTexasTab_Tapped(object sender, EventArgs e) => SetTab("TX");
        void OnBtnOmahaTab_Tapped(object sender, EventArgs e) => SetTab("OH");

        /// <summary>
        /// Each tab has a plain image and an _Over image stacked; the chosen code ("AT", "TX" or
        /// "OH") gets _Over at opacity 1 and its plain image at 0, and the others the reverse. For
        /// example, SetTab("TX") shows BtnTexas_Over, BtnAllGames and BtnOmaha.
        /// </summary>
        void SetTab(string GameType)
        {
            try
            {
                BtnAllGames_Over.Opacity = GameType == "AT" ? 1 : 0;
                BtnTexas_Over.Opacity = GameType == "TX" ? 1 : 0;
                BtnOmaha_Over.Opacity = GameType == "OH" ? 1 : 0;
                BtnAllGames.Opacity = 1 - BtnAllGames_Over.Opacity;
                BtnTexas.Opacity = 1 - BtnTexas_Over.Opacity;
                BtnOmaha.Opacity = 1 - BtnOmaha_Over.Opacity;
                vm.GameType = GameType;
                ShowTourneyList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby SetTab " + ex.Message);
            }
        }

        void OnBtnTourneyFilter_Tapped(object sender, EventArgs e)
        {
            // The panel closes again when a filter is chosen or the background is tapped.
            TourneyFilterOption.IsVisible = !TourneyFilterOption.IsVisible;
        }

        /// <summary>
        /// Closes the filter panel, stores the chosen filter and rebuilds the list with the current
        /// game type.
        /// </summary>
        void ItemClicked_Reset(string Filter)
        {
            try
            {
                TourneyFilterOption.IsVisible = false;
                vm.Filter = Filter;
                ShowTourneyList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby ItemClicked_Reset " + ex.Message);
            }
        }

        // Turning the list swaps rows and cards.
        void Cell_Rotated(object sender, RotateEventArgs e)
        {
            // The rotate hint is turned off at the first turn.
            vm.IsVisibleGestureAnimation = false;
            // With rows showing (List1 visible, List2 hidden), List2 becomes visible and List1
            // hidden; the next turn reverses it.
            TourneyList2.IsVisible = TourneyList1.IsVisible;
            TourneyList1.IsVisible = !TourneyList2.IsVisible;
        }

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Opens the details only when the top modal page is not already
                // TournamentGameDetails, so a quick second tap does not stack a second copy.
                if (e.Item is TournamentInfo item && (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(TournamentGameDetails)))
                    await Navigation.PushModalAsync(new TournamentGameDetails(item.Tournamentid, true, item.Password));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby Handle_ItemTapped " + ex.Message);
            }
        }

        void OnImageBGTap(object sender, EventArgs e)
        {
            MenuOption_OnMenuClicked(false);
            TourneyFilterOption.IsVisible = false;
        }

        /// <summary>
        /// Play-money users get IPhoneMenuOption and others get MenuOption; the other menu is left
        /// untouched. FrameTourn follows in both cases.
        /// </summary>
        void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                    IPhoneMenuOption.IsVisible = IsClick;
                else
                    MenuOption.IsVisible = IsClick;
                FrameTourn.IsVisible = IsClick;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby MenuOption_OnMenuClicked " + ex.Message);
            }
        }

        /// <summary>
        /// Drops the menu-toggle subscription; later calls return early.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            MessagingCenter.Unsubscribe<App>(this, "SetMenuOptionTabActive");
        }
    }
}
