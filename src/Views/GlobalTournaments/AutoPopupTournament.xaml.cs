/*
 * Shows the running tournaments held in the shared ModCommon.RunningTourneyList as a popup, lets
 * the player tick entries, and on Join requests data for each ticked tournament. Taps change the
 * IsTourneyChecked flag on the list items themselves, and Join reads those flags back from the
 * same shared list. Join goes ahead only if the active games plus the selected count stay within
 * ModCommon.MaxTableOpenCount. When the popup disappears it clears the shared list and resets
 * IsPageOpen.
 */
using System;
using System.Linq;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.CommanPages;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoPopupTournament : PopupPage
    {
        /// <summary>
        /// One view model per popup instance, used only to request tournament data when Join is
        /// pressed.
        /// </summary>
        CommonPagesViewModel vm = new CommonPagesViewModel();
        /// <summary>
        /// OnDisappearing sets this to false; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen;

        public AutoPopupTournament()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                BindRunningTourneyList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-OnAppearing " + ex.Message.ToString());
            }
        }

        public void BindRunningTourneyList()
        {
            try
            {
                // Binds to the shared list itself rather than a copy, so ticks made on its items
                // are what OnBtnJoinClick later filters on.
                ActiveTourneyList.ItemsSource = ModCommon.RunningTourneyList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-BindRunningTourneyList " + ex.Message.ToString());
            }
        }

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {
                    // Properties are resolved at run time, so an item without IsTourneyChecked or
                    // TournamentCheckBoxImage throws here, and the catch below logs it.
                    dynamic item = e.Item;
                    // Flips the flag and sets the matching checkbox image in the same step, so the
                    // icon shown always matches the flag.
                    if (item.IsTourneyChecked)
                    {
                        item.IsTourneyChecked = false;
                        item.TournamentCheckBoxImage = "Tourney_TickOff";
                    }
                    else
                    {
                        item.IsTourneyChecked = true;
                        item.TournamentCheckBoxImage = "Tourney_TickOn";
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        void OnBtnCancelClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        async void OnBtnJoinClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // ToList copies the ids into a separate list, so the loop below is unaffected when
                // closing the popup clears RunningTourneyList.
                var listSelectedTourneyID = ModCommon.RunningTourneyList.Where(m => m.IsTourneyChecked).Select(m => m.TournamentId).ToList();
                if (listSelectedTourneyID.Count > 0)
                {
                    // For example, with 2 active games, 3 ticked tournaments and a maximum of 4,
                    // the total of 5 exceeds the limit and the else branch shows the toast.
                    if (SetOpenTableLimit(listSelectedTourneyID.Count))
                    {
                        ClosePopup();
                        MessagingCenter.Send((App)Application.Current, "AddGameLoadingPage");
                        for (int i = 0; i < listSelectedTourneyID.Count; i++)
                        {
                            // Makes one request per selected tournament, passing its id as a
                            // string.
                            vm.GetRunningTourneyData(listSelectedTourneyID[i].ToString());
                        }
                        // Checking the count first avoids popping when no modal page is open.
                        if (Navigation.ModalStack.Count > 0)
                        {
                            await Navigation.PopModalAsync();
                        }
                    }
                    else
                    {
                        CustomToast.LongMessage("You can play " + ModCommon.MaxTableOpenCount.ToString() + " tables at a time!!!");
                    }
                }
                else
                {
                    CustomToast.ShortMessage("Please select tournament to join!");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnBtnJoinClick " + ex.Message.ToString());
            }
        }

        public bool SetOpenTableLimit(int tableCount)
        {
            try
            {
                // A total equal to MaxTableOpenCount is still allowed; only a total above it is
                // refused.
                if (ModCommon.ActiveGameList.Count + tableCount > ModCommon.MaxTableOpenCount)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("GameTable - SetTableLimit {0} {1}", ex.Message, ex.StackTrace));
            }
            // Reached only after an exception, so a failed check lets the join go ahead.
            return true;
        }

        public void ClosePopup()
        {
            try
            {
                // The membership check lets Cancel, Close and Join all call this without trying to
                // remove a page that is already gone.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament ClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                // Clears the entries along with their ticked state, so nothing ticked here is
                // still selected when the list is reused.
                ModCommon.RunningTourneyList.Clear();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
