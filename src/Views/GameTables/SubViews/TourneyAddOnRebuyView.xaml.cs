/*
 * Shows a tournament popup offering either a rebuy or an add-on, counts down a deadline and
 * reports the player's choice through PopupCommand. LoadTourneyAddonRebuyInfo fills the labels on
 * the main thread from a TournamentRebuyAddOnData, stores the remaining time in tint and starts a
 * one-second timer. Each tick, UpdateTime lowers tint, refreshes TimerCount and closes the popup
 * when minutes and seconds reach zero. Button handlers raise command strings, and all but Deposit
 * close the popup. ClosePopup hides the view, stops the timer and drops it, so the next load
 * builds a fresh timer.
 */
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.CocossharpGameTable.POPUPPAGES;
using System;
using System.Globalization;
using System.Timers;
using TouchEffect;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyAddOnRebuyView : ContentView
    {
        #region PopupView Bind Properties Events

        /// <summary>
        /// Raised with a one-element string array naming the chosen action: "REBUYBREAK1",
        /// "REBUYBREAK2", "ADDON" or "DEPOSIT".
        /// </summary>
        public event PopupCommandDelegate PopupCommand;

        /// <summary>
        /// Countdown text shown in the popup, such as "45 sec" for a rebuy or "01:30 sec" for an
        /// add-on.
        /// </summary>
        public static readonly BindableProperty TimerCountProperty = BindableProperty.Create(propertyName: "TimerCount", returnType: typeof(string), declaringType: typeof(TourneyAddOnRebuyView), defaultValue: "0");

        public string TimerCount
        {
            get { return (string)GetValue(TimerCountProperty); }
            set { SetValue(TimerCountProperty, value); }
        }

        public static readonly BindableProperty IsVisibleRebuyProperty = BindableProperty.Create(propertyName: "IsVisibleRebuy", returnType: typeof(bool), declaringType: typeof(TourneyAddOnRebuyView), defaultValue: false);

        public bool IsVisibleRebuy
        {
            get { return (bool)GetValue(IsVisibleRebuyProperty); }
            set { SetValue(IsVisibleRebuyProperty, value); }
        }

        public static readonly BindableProperty IsVisibleAddOnProperty = BindableProperty.Create(propertyName: "IsVisibleAddOn", returnType: typeof(bool), declaringType: typeof(TourneyAddOnRebuyView), defaultValue: false);

        public bool IsVisibleAddOn
        {
            get { return (bool)GetValue(IsVisibleAddOnProperty); }
            set { SetValue(IsVisibleAddOnProperty, value); }
        }

        /// <summary>
        /// Data from the most recent load; UpdateTime reads its HeaderText to choose the countdown
        /// format, and OnBtnAddOn reads its AddOnAmount.
        /// </summary>
        public TournamentRebuyAddOnData ObjTourneyRebuyData = new TournamentRebuyAddOnData();
        #endregion

        /// <summary>
        /// Remaining time, set by LoadTourneyAddonRebuyInfo and lowered one second per tick by
        /// UpdateTime.
        /// </summary>
        private TimeSpan tint;

        System.Timers.Timer _timer = new System.Timers.Timer();

        public TourneyAddOnRebuyView()
        {
            // Set before InitializeComponent so the XAML bindings to TimerCount and the visibility
            // properties resolve against this view.
            BindingContext = this;
            InitializeComponent();
            IsVisibleRebuy = false;
            IsVisibleAddOn = false;
        }

        public void LoadTourneyAddonRebuyInfo(TournamentRebuyAddOnData ObjTempDataData)
        {
            try
            {
                // All work is queued to the main thread because it changes UI elements.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsVisibleRebuy = false;
                        IsVisibleAddOn = false;

                        ObjTourneyRebuyData = ObjTempDataData;

                        // ClosePopup sets the timer to null, so a popup that was closed needs a
                        // new timer here.
                        if (_timer == null)
                        {
                            _timer = new System.Timers.Timer();
                        }

                        TimerCount = string.Format("{0} sec", ObjTourneyRebuyData.TotalTime);



                        TimeSpan timeLeft = new TimeSpan();

                        // The header text picks the mode. For any other header, neither panel is
                        // shown and timeLeft stays zero.
                        if (ObjTourneyRebuyData.HeaderText == "Rebuy")
                        {
                            IsVisibleRebuy = true;
                            lblDeactivateRebuyMsg.IsVisible = false;

                            ImgRebuy1.IsEnabled = true;
                            ImgRebuy2.IsEnabled = true;
                            lblTourneyPopupHeader.Text = ObjTourneyRebuyData.HeaderText;

                            lblEligibleBalanceValue.Text = ObjTourneyRebuyData.EligibleBalance;
                            lblRebuyCostValue.Text = ObjTourneyRebuyData.RubuyCost;
                            lblChipsToAddValue.Text = ObjTourneyRebuyData.ChipsToAdded;
                            lblTotalRebuyValue.Text = ObjTourneyRebuyData.TotalRebuys;
                            // When rebuys are deactivated the panel still shows its values, but
                            // both rebuy buttons are disabled and a message explains why.
                            if (ObjTourneyRebuyData.IsDeactivateRebuy)
                            {
                                lblDeactivateRebuyMsg.IsVisible = true;
                                ImgRebuy1.IsEnabled = false;
                                ImgRebuy2.IsEnabled = false;
                            }
                            // A TotalTime that Convert.ToInt32 cannot convert throws here and is
                            // logged by the catch below, so the timer is never started.
                            timeLeft = TimeSpan.FromSeconds(Convert.ToInt32(ObjTourneyRebuyData.TotalTime));
                        }
                        else if (ObjTourneyRebuyData.HeaderText == "Add on")
                        {
                            IsVisibleAddOn = true;
                            lblTourneyPopupHeader.Text = ObjTourneyRebuyData.HeaderText;
                            lblMessage.Text = "Do you want to buy add on " + ObjTourneyRebuyData.AddOnChips + " chips for " + ObjTourneyRebuyData.AddOnAmount + "?";
                            timeLeft = TimeSpan.FromSeconds(Convert.ToInt32(ObjTourneyRebuyData.TotalTime));
                        }

                        // The TimeSpan is formatted to hh:mm:ss and parsed back into tint. For
                        // example, TotalTime 90 gives "00:01:30", which parses back to 1 minute 30
                        // seconds.
                        string origin = timeLeft.ToString(@"hh\:mm\:ss");

                        TimeSpan parsedTimeSpan = TimeSpan.ParseExact(origin, @"hh\:mm\:ss", CultureInfo.InvariantCulture);
                        tint = parsedTimeSpan;

                        _timer.Interval = 1000d;
                        // Removing the handler before adding it keeps a reused timer from calling
                        // UpdateTime twice per second.
                        _timer.Elapsed -= UpdateTime;
                        _timer.Elapsed += UpdateTime;
                        _timer.Start();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error TourneyAddOnRebuyView " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread, so the work is marshalled to the main thread.
        /// </summary>
        private void UpdateTime(Object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    tint = tint.Subtract(TimeSpan.FromSeconds(1));

                    if (ObjTourneyRebuyData.HeaderText == "Rebuy")
                    {
                        // Rebuy shows only the seconds part, while add-on shows minutes and
                        // seconds. From 00:01:30, the first tick gives "29 sec" for a rebuy but
                        // "01:29 sec" for an add-on.
                        TimerCount = tint.ToString("ss") + " sec";
                    }
                    else
                    {
                        TimerCount = tint.ToString(@"mm\:ss") + " sec";
                    }

                    // Hours are not checked here, only minutes and seconds.
                    if (tint.Minutes == 0 && tint.Seconds == 0)
                    {
                        ClosePopup();
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error TourneyAddOnRebuyView-UpdateTime " + ex.Message.ToString());
                }
            });
        }


        private void OnBtnRebuy1(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The event is raised only if a subscriber exists, but the popup closes either
                // way.
                if ((PopupCommand != null))
                {
                    PopupCommand(new String[] {
                    "REBUYBREAK1"});
                }
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnRebuy1 " + ex.Message.ToString());
            }
        }

        private void OnBtnRebuy2(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if ((PopupCommand != null))
                {
                    PopupCommand(new String[] {
                    "REBUYBREAK2"});
                }
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnRebuy2 " + ex.Message.ToString());
            }
        }

        private void OnBtnAddOn(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The popup closes only when the player's chips cover the add-on price. For
                // example, PlayerChip 500 with AddOnAmount "500" passes. With fewer chips a toast
                // is shown, and the popup stays open with its countdown still running.
                if (App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(ObjTourneyRebuyData.AddOnAmount))
                {
                    if ((PopupCommand != null))
                    {
                        PopupCommand(new String[] {
                    "ADDON"});
                    }
                    ClosePopup();
                }
                else
                {
                    CustomToast.ShortMessage("You do not have enough chips for ADD ON. Please click on Deposit to add funds for ADD ON");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnAddOn " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Deposit raises its command but leaves the popup and its countdown running, so the player
        /// can return and buy the add-on.
        /// </summary>
        private void OnBtnDeposit(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if ((PopupCommand != null))
                {
                    PopupCommand(new String[] {
                    "DEPOSIT"});
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnDeposit " + ex.Message.ToString());
            }
        }

        private void OnBtnClosePopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Can be called more than once, for example from a countdown tick after a button has
        /// already closed the popup. The null check covers a timer that an earlier call has already
        /// dropped.
        /// </summary>
        public void ClosePopup()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Hides the whole view. LoadTourneyAddonRebuyInfo sets only the inner
                        // panel flags, not this property.
                        IsVisible = false;
                        if (_timer != null)
                        {
                            _timer.Stop();
                        }
                        _timer = null;
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error TourneyAddOnRebuyView-ClosePopup INNER " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-ClosePopup " + ex.Message.ToString());
            }
        }
    }
}
