/*
 * Shows a tournament deal popup. LoadTourneyDealInfo parses a pipe-separated deal string into rows
 * for the list, marks the current user's row and starts a one-second countdown. UpdateTime counts
 * the shared remaining span (tint) down and closes the popup when minutes and seconds reach zero.
 * The accept, reject and close handlers raise PopupCommand with "ICMACCEPT" or "ICMDECLINED" and
 * then close. ClosePopup hides the view and discards the timer, so the next load creates a fresh
 * one. Timer ticks arrive off the UI thread, so every UI change is posted to the main thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Timers;
using ZenraVel.UtilityClasses;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyDealDetailsView : ContentView
    {
        /// <summary>
        /// Reused across loads: each load clears it before adding the new rows.
        /// </summary>
        ObservableCollection<DealDataClass> TourneyDealPlayerlist = new ObservableCollection<DealDataClass>();
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread. ClosePopup sets it to null,
        /// and LoadTourneyDealInfo recreates it when it finds null.
        /// </summary>
        private Timer DealPopupOpenTimer = new Timer();
        /// <summary>
        /// Remaining countdown time. LoadTourneyDealInfo sets it and each UpdateTime tick takes one
        /// second off it.
        /// </summary>
        TimeSpan tint;
        #region Properties 

        /// <summary>
        /// Text shown for the countdown: "N sec" right after a load, then "mm:ss sec" after each
        /// tick.
        /// </summary>
        public static readonly BindableProperty TimerCountProperty = BindableProperty.Create(
                                propertyName: nameof(TimerCount),
                                returnType: typeof(string),
                                declaringType: typeof(TourneyDealDetailsView),
                                defaultValue: "0",
                                defaultBindingMode: BindingMode.OneWay);

        public string TimerCount
        {
            get { return (string)GetValue(TimerCountProperty); }
            set { SetValue(TimerCountProperty, value); }

        }

        public static readonly BindableProperty ReadyToDealProperty = BindableProperty.Create(
                                propertyName: nameof(ReadyToDeal),
                                returnType: typeof(string),
                                declaringType: typeof(TourneyDealDetailsView),
                                defaultValue: "0",
                                defaultBindingMode: BindingMode.OneWay);

        public string ReadyToDeal
        {
            get { return (string)GetValue(ReadyToDealProperty); }
            set { SetValue(ReadyToDealProperty, value);  }
        }
        #endregion
        #region CONSTRUCTOR
        public TourneyDealDetailsView()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this view's own
            // bindable properties.
            BindingContext = this;
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// The countdown length is PopupTime minus ElapsedTime, in seconds.
        /// </summary>
        public void LoadTourneyDealInfo(string DealData, int PopupTime, int ElapsedTime)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                #region LOAD DEAL DATA
                try
                {
                    TourneyDealPlayerlist.Clear();
                    // An empty string skips parsing, leaving the cleared list and the existing
                    // ItemsSource in place.
                    if (DealData != "")
                    {
                        string[] tempDataArr = DealData.Split('|');
                        if (tempDataArr.Length > 0)
                        {
                            for (int i = 0; i < tempDataArr.Length; i++)
                            {
                                // A row such as "1]alice-120" splits on ']' and '-' into ["1",
                                // "alice", "120"], giving serial number, name and payout. A row
                                // with fewer than three parts throws here, stopping the loop. The
                                // catch below then logs it, and the timer section still runs.
                                string[] tempDataRowArr = tempDataArr[i].Split(new char[] { ']', '-' });
                                // Yellow marks the row whose name equals the logged-in user's
                                // email; all other rows are white.
                                string _title = tempDataRowArr[1].Trim() == App.objMainUserViewModel.UserEmail ? "#FFFF00" : "#FFFFFF";
                                TourneyDealPlayerlist.Add(new DealDataClass
                                {
                                    PlayerSrNo = tempDataRowArr[0].Trim(),
                                    PlayerName = tempDataRowArr[1].Trim(),
                                    PlayerPayout = tempDataRowArr[2].Trim(),
                                    PlayerColor = _title
                                });
                            }
                        }
                        // Assigned after the loop, so a row that throws stops the loop before this
                        // assignment.
                        TourneyDealPlayerList.ItemsSource = TourneyDealPlayerlist;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoadTourneyDealInfo[INNER 1]" + ex.Message.ToString() + ex.StackTrace);

                }
                #endregion
                #region INIT TIMER
                try
                {
                    // Example: PopupTime 30 and ElapsedTime 10 give a 20 second countdown.
                    int timerDuration = PopupTime - ElapsedTime;
                    if (DealPopupOpenTimer == null)
                    { DealPopupOpenTimer = new Timer(); }
                    TimerCount = string.Format("{0} sec", timerDuration);
                    // 20 seconds becomes "00:00:20" and is parsed back to a 20 second span. The hh
                    // format holds only the hours component, so any whole days are dropped.
                    TimeSpan t = TimeSpan.FromSeconds(Convert.ToInt32(timerDuration));
                    string stimerDuration = t.ToString(@"hh\:mm\:ss");
                    tint = TimeSpan.ParseExact(stimerDuration, "hh\\:mm\\:ss", System.Globalization.CultureInfo.InvariantCulture);
                    DealPopupOpenTimer.Interval = 1000;
                    // Removing the handler before adding it keeps repeated loads on the same timer
                    // from attaching UpdateTime twice, which would count down two seconds per
                    // tick.
                    DealPopupOpenTimer.Elapsed -= UpdateTime;
                    DealPopupOpenTimer.Elapsed += UpdateTime;
                    DealPopupOpenTimer.Start();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoadTourneyDealInfo[INNER 2]" + ex.Message.ToString() + ex.StackTrace);
                }
                #endregion
            });
        }
        private void UpdateTime(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Each tick takes one second off tint. Example: starting from 20 seconds, the
                    // twentieth tick reaches 00:00 and closes the popup.
                    tint = tint.Subtract(TimeSpan.FromSeconds(1));
                    // From here on the display switches from the plain "N sec" form to "mm:ss
                    // sec".
                    TimerCount = tint.ToString(@"mm\:ss") + " sec";
                    if (tint.Minutes == 0 && tint.Seconds == 0)
                    {
                        ClosePopup();
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoadTourneyDealInfo-UpdateTime " + ex.Message.ToString());
                }
            });
        }
        #region EVENTS
        void OnBtnAccept(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The null-conditional call means having no subscriber only skips the
                // notification; the popup still closes.
                PopupCommand?.Invoke(new string[] { "ICMACCEPT" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnAccept " + ex.Message.ToString() + ex.StackTrace);

            }
        }
        void OnBtnReject(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new string[] { "ICMDECLINED" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnReject " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Closing through the close button is reported the same way as a reject.
                PopupCommand?.Invoke(new string[] { "ICMDECLINED" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        #endregion
        #region CLOSE POPUP
        /// <summary>
        /// Can be called from a button handler or from the main-thread tick callback; in both cases
        /// the work is posted to the main thread again.
        /// </summary>
        public void ClosePopup()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        this.IsVisible = false;
                        if (DealPopupOpenTimer != null)
                        {
                            DealPopupOpenTimer.Stop();
                        }
                        // Dropping the reference makes the next LoadTourneyDealInfo build a new
                        // timer and subscribe to it.
                        DealPopupOpenTimer = null;
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error LoadTourneyDealInfo-ClosePopup INNER " + ex.Message.ToString());
                    }

                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo-ClosePopup " + ex.Message.ToString());
            }
        }
        #endregion

        #region OPERATION EVENTs
        /// <summary>
        /// The popup command.
        /// </summary>
        public event ZenraVel.Views.CocossharpGameTable.POPUPPAGES.PopupCommandDelegate PopupCommand;
        #endregion
    }
}
