/*
 * A popup page that gathers the filters for a past-hand search and shows the results. The filters
 * are a date range from one shared calendar, a game type from a list, and a won, lost or all
 * result, and the handlers write each of them into the view model. Searching fills the hand list
 * with what the view model returns. Tapping a row, or a card image in a row, closes the popup and
 * opens the replayer at that hand. The calendar is shared between both dates, so a flag records
 * which date is being edited.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using XamForms.Controls;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.GameTableVisualizer;
using ZenraVel.Views.GameTableVisualizer;

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    // The hand replayer's search: dates from the calendar, the game type, won/lost/all; a found hand opens in the replayer.
    public partial class SelectHandForVisualizer : PopupPage
    {
        SelectHandForVisualizerViewModel vm = new SelectHandForVisualizerViewModel();
        /// <summary>
        /// Set by ShowCalendar and read when a date is clicked: true means the end date is being
        /// edited, false the start date.
        /// </summary>
        bool IsEndDate;

        public SelectHandForVisualizer()
        {
            BindingContext = vm;
            InitializeComponent();
        }

        async void OnBtnClosePopup(object sender, EventArgs e)
        {
            try
            {
                // Pops only when some popup is on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SelectHandForVisualizer OnBtnClosePopup " + ex.Message);
            }
        }

        void ShowCalendar(bool isEndDate)
        {
            IsEndDate = isEndDate;
            // Hiding the game-type list keeps only one overlay visible at a time.
            ObjGameTypeList.IsVisible = false;
            CalendarCtrl.SelectedDate = isEndDate ? vm.EndDate : vm.StartDate;
            // Setting the calendar's start to the selected date makes it open on the month of the
            // date being edited.
            CalendarCtrl.StartDate = CalendarCtrl.SelectedDate.Value;
            CalendarCtrl.IsVisible = true;
        }

        void OnShowCalendar(object sender, EventArgs e) => ShowCalendar(false);

        void OnShowCalendarForEndDate(object sender, EventArgs e) => ShowCalendar(true);

        // The from date is never after the to date.
        void StartDate_DateClicked(object sender, DateTimeEventArgs e)
        {
            CalendarCtrl.IsVisible = false;
            if (IsEndDate)
                vm.EndDate = e.DateTime;
            else
                vm.StartDate = e.DateTime;
            // The date not being edited moves to match the new one. For example, picking an end
            // date earlier than the start pulls the start back to it, and picking a start later
            // than the end pushes the end forward.
            if (vm.StartDate > vm.EndDate)
            {
                if (IsEndDate) vm.StartDate = vm.EndDate;
                else vm.EndDate = vm.StartDate;
            }
        }

        void OnShowGameTypeList(object sender, EventArgs e)
        {
            CalendarCtrl.IsVisible = false;
            // Each tap flips the list between shown and hidden, after the calendar has been
            // closed.
            ObjGameTypeList.IsVisible = !ObjGameTypeList.IsVisible;
        }

        void ObjGameTypeList_OnSelectGameType(int GameID, string GameName)
        {
            vm.GameID = GameID;
            vm.SelectedGameName = GameName;
        }

        /// <summary>
        /// The result filter codes are 1 for won, 2 for lost and 0 for all hands.
        /// </summary>
        void OnWonHandsTap(object sender, EventArgs e) => vm.HandResult = 1;

        void OnLostHandsTap(object sender, EventArgs e) => vm.HandResult = 2;

        void OnAllHandsTap(object sender, EventArgs e) => vm.HandResult = 0;

        async void OnSearch_TouchCompleted(object sender, TouchCompletedEventArgs e)
        {
            try
            {
                CalendarCtrl.IsVisible = ObjGameTypeList.IsVisible = false;
                // The list shows the returned collection, but the empty check reads vm.Hands
                // instead.
                HandDetailList.ItemsSource = await vm.Search();
                if (vm.Hands.Count == 0)
                    CustomToast.ShortMessage("No hands found");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SelectHandForVisualizer OnSearch_TouchCompleted " + ex.Message);
            }
        }

        /// <summary>
        /// A tapped item that is not a HandVisualizerDataList becomes null, and OpenHand ignores
        /// it.
        /// </summary>
        void Handle_ItemTapped(object sender, ItemTappedEventArgs e) => OpenHand(e.Item as HandVisualizerDataList);

        // A card of a row opens that row's hand.
        void OnCardTapped(object sender) => OpenHand(((BindableObject)sender).BindingContext as HandVisualizerDataList);
        async void OpenHand(HandVisualizerDataList hand)
        {
            try
            {
                if (hand == null)
                    return;
                // The popup is closed first. The replayer is then pushed modally on the main page
                // with the whole result list and the tapped hand's position in it.
                await PopupNavigation.Instance.PopAsync(true);
                await Application.Current.MainPage.Navigation.PushModalAsync(new GameTableHandVisualizer { Hands = vm.Hands, HandIndex = vm.Hands.IndexOf(hand) });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SelectHandForVisualizer OpenHand " + ex.Message);
            }
        }

        /// <summary>
        /// Every card-image handler forwards the tap to OnCardTapped; they differ only in which
        /// image the markup wires them to.
        /// </summary>
        void OnOpp1Card1Tapped(object sender, EventArgs e) => OnCardTapped(sender);
        void OnOpp1Card2Tapped(object sender, EventArgs e) => OnCardTapped(sender);
        void OnOpp2Card1Tapped(object sender, EventArgs e) => OnCardTapped(sender);
        void OnOpp2Card2Tapped(object sender, EventArgs e) => OnCardTapped(sender);
        void OnBoardImage1Tapped(object sender, EventArgs e) => OnCardTapped(sender);
        void OnBoardImage2Tapped(object sender, EventArgs e) => OnCardTapped(sender);
        void OnBoardImage3Tapped(object sender, EventArgs e) => OnCardTapped(sender);
        void OnBoardImage4Tapped(object sender, EventArgs e) => OnCardTapped(sender);
        void OnBoardImage5Tapped(object sender, EventArgs e) => OnCardTapped(sender);
    }
}
