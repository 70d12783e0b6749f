/*
 * Shows a buy-in popup where the player picks a chip amount on a range slider. The slider is
 * bounded by the limits and credit in ObjCreditBox, and the choice goes to PopupCommand listeners
 * as a string array whose first element names the action ("CREDIT", "SEATONTABLE" or
 * "CLOSECREDITPOPUP"). The caller must set ObjCreditBox, and IsSeated where it matters, before the
 * page appears, because OnAppearing reads them to build the slider and labels. Unless IsManually
 * is set, it also starts a one-second countdown that pops the page when it reaches zero. Every
 * exit path stops and drops the timer, clears IsPageOpen and pops the top popup, while
 * ClickCounter lets only the first action tap through.
 */
using ZenraVel.UtilityClasses;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Runtime.InteropServices;
using System.Timers;
using TouchEffect.EventArgs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditForm : PopupPage, IDisposable
    {
        /// <summary>
        /// Created up front, set to null on each close path, and recreated in LoadCreditSetting if
        /// it is null when the page appears again.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer();
        public ZenraVel.Models.AskCreditData ObjCreditBox;
        /// <summary>
        /// Length of the countdown in seconds; the constructor argument replaces the default of 30.
        /// </summary>
        private int timeToWait = 30;
        /// <summary>
        /// Time left on the countdown; LoadCreditSetting sets it and each UpdateTime tick takes one
        /// second off.
        /// </summary>
        private TimeSpan tint;
        /// <summary>
        /// Only ever cleared in this class, on every close path, so the owner can tell the form is
        /// no longer up.
        /// </summary>
        public bool IsPageOpen;
        /// <summary>
        /// Chooses "CREDIT" over "SEATONTABLE" in the min and max buttons, and lets the confirm
        /// button send the whole credit when the below-minimum reload setting is "Y".
        /// </summary>
        public bool IsSeated;
        BigNumberToKMBConverter ObjBigNumberToKMBConverter = new BigNumberToKMBConverter();

        /// <summary>
        /// Shared by the confirm, seat, min and max buttons: only the first tap acts and later taps
        /// return at once. It goes back to 0 only when a choice is refused with a toast, so a sent
        /// choice blocks any repeat.
        /// </summary>
        private int ClickCounter = 0;

        public event PopupCloseDelegate PopupClose;
        /// <summary>
        /// Listeners get the action name, the user's email, the amount as text and, for seat and
        /// close-seat actions, the seat number.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;
        /// <summary>
        /// TimeToWait sets the countdown length, and the page acts as its own binding context.
        /// </summary>
        public CreditForm(int TimeToWait)
        {
            timeToWait = TimeToWait;
            InitializeComponent();
            this.BindingContext = this;

            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android screens 720 wide or narrower, four labels drop to font size 11.
                if (App.DisplayScreenWidth <= 720)
                {
                    this.lblBalance.FontSize = 11;
                    this.lblAvailabelCredit.FontSize = 11;
                    this.lblStakesHeader.FontSize = 11;
                    this.lblStakes.FontSize = 11;
                }
            }

            // Attaches a platform effect resolved by name, then keeps the amount label in step
            // with the upper thumb.
            BlindsRangeSlider.Effects.Add(Effect.Resolve("EffectsSlider.NativeRangeSliderRenderer"));
            this.BlindsRangeSlider.UpperValueChanged += BlindsRangeSliderOnUpperValueChanged;
        }



        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Runs after the base call each time the page appears, so ObjCreditBox must be set
                // by then.
                LoadCreditSetting();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds the slider range in steps of one big blind. NewMaximumValue is the room left
        /// before the table holds Max_Limit. For example, with Min_Limit 100, Max_Limit 1000,
        /// TableCredit 200 and Credit 500, the first test fails, so all values start at 100.
        /// NewMaximumValue is then 800, which is more than 500, so the slider ends up 100 to 500
        /// with the thumb at 500.
        /// </summary>
        private void LoadCreditSetting()
        {
            try
            {
                this.BlindsRangeSlider.Margin = new Thickness(20, 0, 25, 0);
                this.BlindsRangeSlider.StepValue = (float)ObjCreditBox.BigBlind;
                lblAvailabelCredit.Text = string.Format("{0:0.00}", ObjCreditBox.Credit);
                double NewMaximumValue = ObjCreditBox.Max_Limit - ObjCreditBox.TableCredit;
                #region
                bool CreditSetSlider = false;
                // A credit below the minimum is still accepted when it is positive and, added to
                // the table's chips, reaches Min_Limit. For example, Credit 80, Min_Limit 100 and
                // TableCredit 50 give 130, so the slider is pinned at 80.
                if (ObjCreditBox.Credit < ObjCreditBox.Min_Limit && ObjCreditBox.Credit > 0 && ((ObjCreditBox.TableCredit + ObjCreditBox.Credit) >= ObjCreditBox.Min_Limit))
                {
                    CreditSetSlider = true;
                    this.BlindsRangeSlider.MinimumValue = (float)ObjCreditBox.Credit;
                    this.BlindsRangeSlider.MaximumValue = (float)ObjCreditBox.Credit;
                    this.BlindsRangeSlider.LowerValue = (float)ObjCreditBox.Credit;
                    this.BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Credit;

                }

                // Otherwise all four values start pinned at Min_Limit, and the maximum is widened
                // below.
                if (!CreditSetSlider)
                {
                    BlindsRangeSlider.MinimumValue = (float)ObjCreditBox.Min_Limit;
                    BlindsRangeSlider.MaximumValue = (float)ObjCreditBox.Min_Limit;
                    BlindsRangeSlider.LowerValue = (float)ObjCreditBox.Min_Limit;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Min_Limit;
                }
                // The labels show the limits in ModCommon.ToKMB form, and the stakes label joins
                // both with a slash.
                this.lblMin.Text = ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Min_Limit.ToString()));
                this.lblMax.Text = ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Max_Limit.ToString()));
                this.lblStakes.Text = ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Min_Limit.ToString())) + "/" + ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Max_Limit.ToString()));

                // The maximum becomes the smaller of credit and NewMaximumValue. When room is the
                // limit, the thumb starts at Min_Limit instead. For example, Credit 2000 with
                // TableCredit 200 and Max_Limit 1000 gives a maximum of 800 with the thumb at
                // Min_Limit.
                if (NewMaximumValue > ObjCreditBox.Credit)
                {
                    this.BlindsRangeSlider.MaximumValue = (float)ObjCreditBox.Credit;
                    this.BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Credit;
                }
                else
                {
                    this.BlindsRangeSlider.MaximumValue = (float)NewMaximumValue;
                    this.BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Min_Limit;
                }
                #endregion
                // A table already at Max_Limit zeroes the slider, so the min and max buttons then
                // refuse with a toast.
                if (ObjCreditBox.TableCredit == ObjCreditBox.Max_Limit)
                {
                    BlindsRangeSlider.MinimumValue = 0;
                    BlindsRangeSlider.MaximumValue = 0;
                    BlindsRangeSlider.UpperValue = 0;
                    BlindsRangeSlider.LowerValue = 0;
                }
                // Shows the upper thumb with two decimals, the same format as the change handler.
                lblCurrentSlidervalue.Text = string.Format("{0:0.00} Chips", BlindsRangeSlider.UpperValue);
                // The countdown runs only for automatic prompts; manual ones clear the time label.
                if (!ObjCreditBox.IsManually)
                {
                    if (_timer == null)
                    {
                        _timer = new System.Timers.Timer();
                    }
                    lblTimeSpan.Text = string.Format("{0}s", timeToWait);
                    // The string is days.hours:minutes:seconds. TimeSpan.Parse throws for a
                    // seconds field above 59, and the catch below then logs it before the timer
                    // starts.
                    tint = TimeSpan.Parse(string.Format("00.00:00:{0}", timeToWait));
                    _timer.Interval = 1000; // in miliseconds     
                    // Elapsed fires on a pool thread, which is why UpdateTime moves its UI work to
                    // the main thread.
                    _timer.Elapsed += UpdateTime;
                    _timer.Start();
                }
                else
                {
                    lblTimeSpan.Text = "";
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadCreditSetting " + ex.Message.ToString());
            }


        }

        /// <summary>
        /// Rewrites the amount label whenever the upper thumb moves.
        /// </summary>
        private void BlindsRangeSliderOnUpperValueChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                lblCurrentSlidervalue.Text = string.Format("{0:0.00} Chips", BlindsRangeSlider.UpperValue);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTable-BlindsRangeSliderOnUpperValueChanged " + ex.Message.ToString());

            }
        }

        /// <summary>
        /// Each tick takes one second off on the timer thread, then updates the label on the main
        /// thread. For example, with 30 seconds, the thirtieth tick leaves zero and closes the
        /// page. The "%s" format prints only the seconds part.
        /// </summary>
        private void UpdateTime(object sender, EventArgs e)
        {
            try
            {
                tint = tint.Subtract(TimeSpan.FromSeconds(1));
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        lblTimeSpan.Text = tint.ToString("%s") + "s";
                        // Reaching zero clears IsPageOpen, drops the timer and pops the popup
                        // without sending any command.
                        if (tint.Seconds == 0)
                        {
                            IsPageOpen = false;
                            _timer.Stop();
                            _timer = null;
                            // Popping is guarded by the stack count so PopAsync is never called on
                            // an empty popup stack.
                            if (PopupNavigation.Instance.PopupStack.Count > 0)
                            {
                                PopupNavigation.Instance.PopAsync(true);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        ModCommon.TraceLog("Error TableCreditForm-UpdateTime1 " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-UpdateTime " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Rounds the thumb to two decimals, for example 300.45678 to 300.46. It sends "CREDIT"
        /// with that amount when the amount fits within a positive credit and the table is between
        /// 0 and below Max_Limit. A seated player with below-minimum reload "Y" sends the whole
        /// credit instead. Any other case shows a toast and resets the tap counter. The timer is
        /// stopped before any of these checks.
        /// </summary>
        private void OnBtnConfirmPopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                ClickCounter++;
                if (ClickCounter > 1)
                {
                    return;
                }
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                _timer = null;
                double SliderCount = Math.Round(BlindsRangeSlider.UpperValue, 2);

                if (SliderCount <= ObjCreditBox.Credit && ObjCreditBox.Credit > 0)
                {
                    if (ObjCreditBox.TableCredit < ObjCreditBox.Max_Limit && ObjCreditBox.TableCredit >= 0)
                    {
                        // The command is raised before PopupClose and before the pop, so listeners
                        // see the amount while the page is still on the stack.
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, SliderCount.ToString() });
                        PopupClose?.Invoke();
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                    else
                    {
                        CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                        // Resetting the counter lets the user try again after the refusal.
                        ClickCounter = 0;
                    }


                }
                else if (ModCommon.allowBelowMinRealodCredit == "Y" && IsSeated == true)
                {
                    // This branch ignores the slider and sends the full Credit value.
                    PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, ObjCreditBox.Credit.ToString() });
                    PopupClose?.Invoke();
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        PopupNavigation.Instance.PopAsync(true);
                    }

                }
                else
                {
                    ClickCounter = 0;
                    CustomToast.ShortMessage("Not enough Chips.");
                    // Logs the table credit and the rounded amount that failed the checks.
                    ModCommon.TraceLog("Table Credit = " + ObjCreditBox.TableCredit.ToString() + " SliderCount= " + SliderCount.ToString());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnConfirmPopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Unlike confirm, runs no credit checks. It sends "SEATONTABLE" with the unrounded thumb
        /// value and the seat number, then closes.
        /// </summary>
        private void OnBtnSeatOnTable(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                ClickCounter++;
                if (ClickCounter > 1)
                {
                    return;
                }
                IsPageOpen = false;
                if (this._timer != null)
                {
                    this._timer.Stop();
                }

                this._timer = null;
                double SliderCount = Convert.ToDouble(BlindsRangeSlider.UpperValue);
                PopupCommand?.Invoke(new string[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, SliderCount.ToString(), ObjCreditBox.SeatNo.ToString() });
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnConfirmPopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Closes without any PopupCommand; listeners learn of it only through PopupClose raised in
        /// OnDisappearing.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                IsPageOpen = false;
                if (this._timer != null)
                {
                    this._timer.Stop();
                }
                this._timer = null;

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnClosePopup " + ex.Message.ToString());
            }
        }



        /// <summary>
        /// Used in seat mode: tells the owner with "CLOSECREDITPOPUP" and the seat number before
        /// popping.
        /// </summary>
        private void OnBtnCloseSeatOnTablePopup(object sender, EventArgs args)
        {
            try
            {
                IsPageOpen = false;
                if (this._timer != null)
                {
                    this._timer.Stop();
                }
                this._timer = null;

                PopupCommand?.Invoke(new string[] { "CLOSECREDITPOPUP", App.objMainUserViewModel.UserEmail, ObjCreditBox.SeatNo.ToString() });
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnCloseSeatOnTablePopup " + ex.Message.ToString());


            }
        }

        /// <summary>
        /// Public so the owner can close the form from any thread; all work is queued to the main
        /// thread and exceptions are swallowed.
        /// </summary>
        public void AutoCloseForm()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsPageOpen = false;
                        if (this._timer != null)
                        {
                            this._timer.Stop();
                        }
                        this._timer = null;
                        PopupClose?.Invoke();


                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                    catch (Exception ex) { }
                });
            }
            catch (Exception ex) { }

        }

        /// <summary>
        /// Swaps two pairs of controls. Seat mode shows the seat button and the close button that
        /// sends "CLOSECREDITPOPUP"; otherwise the confirm button and the plain close button show.
        /// </summary>
        public void IsShowSeatButton(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    ImgConfirm.IsVisible = false;
                    ImgSeatOnTable.IsVisible = true;

                    ImgClosePopup.IsVisible = false;
                    ImgClosePopupSeatOnTable.IsVisible = true;
                }
                else
                {
                    ImgSeatOnTable.IsVisible = false;
                    ImgConfirm.IsVisible = true;

                    ImgClosePopupSeatOnTable.IsVisible = false;
                    ImgClosePopup.IsVisible = true;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-IsShowSeatButton " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Runs however the page leaves, so stopping the timer and raising PopupClose here covers
        /// pops made by other code too.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }

                PopupClose?.Invoke();
                // Detaches the page's view tree once it is gone.
                this.Content = null;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CreditForm OnDisappearing " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Sends the slider minimum as "CREDIT" when seated or "SEATONTABLE" with the seat number
        /// otherwise. It neither stops the timer nor closes the page. A zeroed slider gets a toast
        /// and a counter reset.
        /// </summary>
        private void OnMinAmountClick(object sender, EventArgs args)
        {
            try
            {
                ClickCounter++;
                if (ClickCounter > 1)
                {
                    return;
                }
                if (BlindsRangeSlider.MinimumValue > 0)
                {
                    if (IsSeated == true)
                    {
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MinimumValue.ToString() });

                    }
                    else
                    {
                        PopupCommand?.Invoke(new string[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MinimumValue.ToString(), ObjCreditBox.SeatNo.ToString() });
                    }
                }
                else
                {
                    CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                    ClickCounter = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnMinAmountClick " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Sends the slider maximum the same way as the min button. For an unseated player the
        /// maximum must also lie within Min_Limit and Max_Limit. For example, a slider pinned at a
        /// credit of 80 with Min_Limit 100 is refused.
        /// </summary>
        private void OnMaxAmountClick(object sender, EventArgs args)
        {
            try
            {
                ClickCounter++;
                if (ClickCounter > 1)
                {
                    return;
                }
                if (BlindsRangeSlider.MaximumValue > 0)
                {
                    if (IsSeated == true)
                    {
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MaximumValue.ToString() });

                    }
                    else
                    {
                        if (BlindsRangeSlider.MaximumValue >= ObjCreditBox.Min_Limit && BlindsRangeSlider.MaximumValue <= ObjCreditBox.Max_Limit)
                        {
                            PopupCommand?.Invoke(new string[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MaximumValue.ToString(), ObjCreditBox.SeatNo.ToString() });
                        }
                        else
                        {
                            CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                            ClickCounter = 0;
                        }
                    }
                }
                else
                {
                    CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                    ClickCounter = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnMaxAmountClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Acts like the seat close button. Returning true marks the back press as handled, so the
        /// popup closes only through the pop here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                IsPageOpen = false;
                if (this._timer != null)
                {
                    this._timer.Stop();
                }
                this._timer = null;

                PopupCommand?.Invoke(new string[] { "CLOSECREDITPOPUP", App.objMainUserViewModel.UserEmail, ObjCreditBox.SeatNo.ToString() });
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnCloseSeatOnTablePopup " + ex.Message.ToString());
            }
            return true;
        }


        // Flag: Has Dispose already been called?
        bool disposed = false;
        // Instantiate a SafeHandle instance.
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            // Runs the disposing path and stops the finalizer from running later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            // After the first call, later calls do nothing.
            if (disposed)
                return;

            if (disposing)
            {
                // The handle is released only on the disposing path, not when called with false.
                handle.Dispose();
            }

            disposed = true;
        }

        ~CreditForm()
        {
            // The finalizer goes through the public Dispose, so it also takes the disposing path.
            Dispose();
        }
    }
}
