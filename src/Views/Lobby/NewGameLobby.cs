/*
 * Sets up the cash game lobby: binds it to a GameLobbyViewModel, adds a HILO game tab and a column
 * header with sortable Blinds and Buy-In titles, and reloads the tables when it appears. The list
 * and the card view share one filtered list of RingGameTable rows. A row tap stores the table in
 * JsonStringConverter.ObjJoinTableData and starts the join; IsTapped blocks further taps until
 * OpenGameTable, FIDOLoginFail or an error clears it. The lobby answers the app's
 * SetMenuOptionTabActive message until Dispose unsubscribes it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.NativeControls;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Lobby;
using ZenraVel.Views.IPhone;
using ZenraVel.Views.Menu;

namespace ZenraVel.Views.Lobby
{
    /// <summary>
    /// Receives whether a password prompt was answered correctly.
    /// </summary>
    public delegate Task ProtectedTableCommandDelegate(bool IsPasswordOK);

    // The cash lobby's own part: its fields, constructor, list, filters, menus and the row tap that starts the join.
    public partial class NewGameLobby
    {
        NewGameLobby ContentPageLobby;
        Grid MainGrid, grdHideFilter;
        Image BackgroungBG, GameMenuBG, BtnAllGames, BtnTexasGames, BtnPLOGames, Btn5CardsGames, Btn6CardsGames, Btn7CardsGames;
        Image RB_HideTblImage, RB_HideTblImage1, RB_HideEmpttblImage, RB_HideEmpttblImage1, BtnFilterGames, lblGameLobbyNoDataFound, IconSwipeDownGesture;
        WebView CV_TopAdvertiseBanner;
        ListView GameTableList;
        FlowListView GameTableList2;
        BoxView FrameTest;
        MainLobbyFilters FilterOption;
        MenuOption MenuOption;
        IPhoneMenuOption IPhoneMenuOption;
        ActivityIndicator ActPageLoder;
        NativeLabel lblGeastureLable;

        GameLobbyViewModel vm = new GameLobbyViewModel();
        RingGameTable ObjLobbyData;
        LobbyTables ObjLobbyTables;
        /// <summary>
        /// IsTapped marks a join in progress; the two hide flags outlast reloads and drive
        /// SetDataToList.
        /// </summary>
        bool IsTapped, isBuyInAscDscClicked, isBlindsAscDscClicked, IsHideFullTables, IsHideEmptyTables;

        public NewGameLobby()
        {
            BindingContext = vm;
            // Pull-to-refresh reloads the lobby and ends the refresh indicator at once.
            vm.FlowListRefreshCommand = new Command(() => { LoadLobbydata(); vm.IsRefreshing = false; });
            InitializeComponent();
            var BtnHILOGames = new Image { VerticalOptions = LayoutOptions.Center, HeightRequest = 35, WidthRequest = 85, Aspect = Aspect.Fill };
            BtnHILOGames.SetBinding(Image.SourceProperty, "ImageHILOSource");
            var GestureBtnHILO = new TapGestureRecognizer();
            GestureBtnHILO.Tapped += OnTabHILO_Tapped;
            BtnHILOGames.GestureRecognizers.Add(GestureBtnHILO);
            ((StackLayout)BtnPLOGames.Parent).Children.Insert(3, BtnHILOGames);
            // Star widths 51:27:20:18 share the row; of 116 parts the Table column gets 51, about
            // 44%.
            var header = new Grid { Margin = new Thickness(2, 0), ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(51, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(27, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(18, GridUnitType.Star) } } };
            string[] titles = { "Table", "Blinds", "Buy-In", "Players" };
            // Only Blinds and Buy-In get a sorting tap; the null entries leave Table and Players
            // plain.
            EventHandler[] sorts = { null, OnBlindAscDescTap, OnBuyInAscDescTap, null };
            for (int i = 0; i < titles.Length; i++)
            {
                var title = new Label { Text = titles[i], TextColor = Color.FromRgb(157, 183, 215), FontSize = 12, HorizontalOptions = i == 0 ? LayoutOptions.Start : LayoutOptions.Center, Margin = new Thickness(i == 0 ? 10 : 0, 0, 0, 0) };
                Grid.SetColumn(title, i);
                if (sorts[i] != null)
                {
                    var sortTap = new TapGestureRecognizer();
                    sortTap.Tapped += sorts[i];
                    title.GestureRecognizers.Add(sortTap);
                }
                header.Children.Add(title);
            }
            GameTableList.Header = header;
            // The message toggles the menu: it closes when either menu is open and opens
            // otherwise.
            MessagingCenter.Subscribe<App>(this, "SetMenuOptionTabActive", (sender) => MenuOption_OnMenuClicked(!(vm.IsMenuVisible || vm.IsIPhoneMenuVisible)));
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Cleared so a row can be tapped again after returning from a table.
                IsTapped = false;
                MenuOption_OnMenuClicked(false);
                // The first appearance, with no tables loaded yet, selects the ALL tab; later ones
                // reload the current data.
                if (ObjLobbyTables == null)
                    SetGameType("ALL");
                else
                    LoadLobbydata();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-OnAppearing " + ex.Message);
            }
        }

        // The tables of the tab, without the full or the empty ones when those are hidden, in both views.
        void SetDataToList()
        {
            // The filter overwrites the stored list, so hidden tables stay out of it until the
            // next load. E.g. with full tables hidden, 6 of 6 players is dropped; with empty ones
            // hidden, 0 players is dropped; 3 of 6 stays either way.
            ObjLobbyTables.RingGameTables = ObjLobbyTables.RingGameTables.Where(t => !(IsHideFullTables && t.AvlPlayers >= t.Maxplayers) && !(IsHideEmptyTables && t.AvlPlayers == 0)).ToList();
            GameTableList.ItemsSource = ObjLobbyTables.RingGameTables;
            GameTableList2.FlowItemsSource = ObjLobbyTables.RingGameTables;
            vm.IsShowNoDataFoundIcon = ObjLobbyTables.RingGameTables.Count == 0;
        }

        object LoadTableItemTemplate()
        {
            // The template builder gets this lobby as its parent value.
            return new TableItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private sealed partial class TableItemTemplate
        {
            internal object[] parentValues;
        }

        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null || IsTapped)
                    return;
                // Set before the await so a second tap during the join returns at once; the catch
                // clears it on failure.
                IsTapped = true;
                ObjLobbyData = (RingGameTable)e.Item;
                JsonStringConverter.ObjJoinTableData = ObjLobbyData;
                await OnTapOpenGameTable();
            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error Lobby-Handle_ItemTapped " + ex.Message);
            }
        }

        // The join's end: the game table opens the way the active tables open one.
        void OpenGameTable(GameTableData ObjGameData)
        {
            ModCommon.ImplemultiTable.NotifyMultiGameTableControl(ObjGameData);
            if (!ModCommon.IsGameTableOpen)
                MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", true);
            // Clears the busy, tap and active-table flags so the lobby takes the next tap.
            vm.IsBusy = IsTapped = ModCommon.IsActiveTableCall = false;
        }

        // FIDO needs the device's biometric sign-in: true when it fails, as on a device without one.
        Task<bool> LoginWithFIDO(GameTableData ObjGameData)
        {
            // DependencyService.Get gives null when no IBiometric is registered, so the result is
            // true there and false wherever one exists; nothing is awaited.
            return Task.FromResult(DependencyService.Get<IBiometric>() == null);
        }

        void FIDOLoginFail()
        {
            IsTapped = ModCommon.IsActiveTableCall = false;
            CustomToast.LongMessage("Can't join this table.");
        }

        private void OnHidefullTblClick(object sender, EventArgs e)
        {
            IsHideFullTables = !IsHideFullTables;
            // The two images are the option's off and on states; opacity shows exactly one of
            // them.
            RB_HideTblImage.Opacity = IsHideFullTables ? 0 : 1;
            RB_HideTblImage1.Opacity = IsHideFullTables ? 1 : 0;
            // Reloads so the new setting applies to fresh data, which brings back tables an
            // earlier filter removed.
            LoadLobbydata();
        }

        private void OnHideEmpTblClick(object sender, EventArgs e)
        {
            IsHideEmptyTables = !IsHideEmptyTables;
            RB_HideEmpttblImage.Opacity = IsHideEmptyTables ? 0 : 1;
            RB_HideEmpttblImage1.Opacity = IsHideEmptyTables ? 1 : 0;
            LoadLobbydata();
        }

        // The drag down the lobby swaps the list and the cards.
        private void Cell_Rotated(object sender, MR.Gestures.RotateEventArgs e)
        {
            vm.IsVisibleGestureAnimation = false;
            // The cards take the list's current visibility and the list the opposite: a visible
            // list gives way to visible cards.
            GameTableList2.IsVisible = GameTableList.IsVisible;
            GameTableList.IsVisible = !GameTableList2.IsVisible;
        }

        // A touch beside the panels closes them.
        private void OnImageBGTap(object sender, EventArgs e)
        {
            MenuOption_OnMenuClicked(false);
            vm.IsFilterVisible = vm.BtnFilterSelected = false;
        }

        // The filter panel's Reset: every game type again.
        private void ItemClicked_Reset(object sender, EventArgs e)
        {
            OnImageBGTap(sender, e);
            SetGameType("ALL");
        }

        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            // Play money users get the iPhone menu, others the regular one; the background frame
            // shows whenever either opens.
            vm.IsMenuVisible = IsClick && !ModCommon.IsPlayMoneyUser;
            vm.IsIPhoneMenuVisible = IsClick && ModCommon.IsPlayMoneyUser;
            vm.IsBGFrameVisible = IsClick;
        }

        public void Dispose()
        {
            // After this the lobby no longer reacts to SetMenuOptionTabActive.
            MessagingCenter.Unsubscribe<App>(this, "SetMenuOptionTabActive");
            GC.SuppressFinalize(this);
        }
    }
}
