/*
 * Shows a toast-style notification: a background image, a message label and a thin progress bar
 * image stacked in row 0 of a Grid and scaled by the app's display scale. ShowNotificationControl
 * sets the message, makes the panel visible, grows the bar's width while an animation runs, and
 * schedules a hide after ShowTime milliseconds. The showVersion counter makes sure only the most
 * recent show call's timer hides the panel. HideNotificationControl runs on the main thread, hides
 * the panel and resets the bar for the next show.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.GameTables
{
    public class CSTNotificationBox : Grid, IDisposable
    {
        Image ToastBg;
        Image ToastProgress;
        Label MessageText;
        public CSTNotificationBox()
        {
            try
            {
                // Toast Background
                ToastBg = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Source = "ToastBG",
                    HeightRequest = 30
                };
                SetRow(ToastBg, 0);
                Children.Add(ToastBg);
                // Toast Message
                MessageText = new Label()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 8,
                    TextColor = Color.White,
                    Margin = new Thickness(2, -7, 0, 7)
                };
                // The label binds to this control's own TableNotification property, which works
                // because BindingContext is set to the control itself at the end of the
                // constructor.
                MessageText.SetBinding(Label.TextProperty, nameof(TableNotification));
                SetRow(MessageText, 0);
                Children.Add(MessageText);
                // Toast Progress
                ToastProgress = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Source = "ToastProgressFill",
                    HeightRequest = 3,
                    WidthRequest = 1,
                    Margin = new Thickness(7, 6, 0, -6)
                };
                SetRow(ToastProgress, 0);
                Children.Add(ToastProgress);
                ScaleX = App.DisplayScaleX;
                ScaleY = App.DisplayScaleY;
                BindingContext = this;
            }
            catch (Exception)
            {
            }
        }
            /// <summary>
            /// Width at which the progress bar stops growing; it is also the numerator of the
            /// per-tick step.
            /// </summary>
            double ProgressBGWidthRequest = 155;
        int showVersion = 0;
        
        public static readonly BindableProperty TableNotificationProperty =
            BindableProperty.Create(nameof(TableNotification), typeof(string), typeof(CSTNotificationBox), "", BindingMode.TwoWay);

        public string TableNotification
        {
            get => (string)GetValue(TableNotificationProperty);
            set => SetValue(TableNotificationProperty, value);
        }

        public async Task ShowNotificationControl(string Message, int ShowTime)
        {
            try
            {
                TableNotification = Message;
                double AddWidth = 0;
                if (ShowTime > 0)
                {
                    // Width added on each animation tick, rounded to two decimals. For example,
                    // ShowTime 3000 gives 155 / 3000 * 65 = 3.358…, which rounds to 3.36. For
                    // ShowTime 0 or less the step stays 0, so the bar does not grow.
                    AddWidth = Math.Round((ProgressBGWidthRequest/ShowTime)* 65, 2);
                }

                // A one-millisecond animation whose callback sets IsVisible to true.
                this.Animate("SHOWNOTIFICATIONPANEL", new Animation(v => IsVisible = true), 1, 1, Easing.Linear);

                Animation animation = new Animation(d =>
                {

                    // Each callback adds one step until the width passes 155, then keeps the width
                    // unchanged. The last step can carry the width past 155 by less than one step.
                    ToastProgress.WidthRequest = ToastProgress.WidthRequest > ProgressBGWidthRequest ? ToastProgress.WidthRequest : (ToastProgress.WidthRequest += AddWidth);
                }, 0, 1);
                // The callback fires every 60 ms over ShowTime milliseconds. Convert.ToUInt32
                // throws for a negative ShowTime, and the catch below then logs the error.
                ToastProgress.Animate("PROGRESSANIMATION", animation, 60, Convert.ToUInt32(ShowTime), Easing.SinInOut);
                // Each call captures its own version number. If a newer show call increments the
                // counter before this delay ends, the older continuation sees a mismatch and
                // leaves the panel visible.
                int version = ++showVersion;
                Task.Delay(ShowTime).ContinueWith(t => {
                    if (version == showVersion)
                        HideNotificationControl();
                });
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ShowNotificationControl " + e.Message.ToString() + e.StackTrace);
            }
        }

        public void HideNotificationControl()
        {
            try
            {
                // The delay continuation may run off the UI thread, so the visual changes are
                // marshalled to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        this.Animate("HIDENOTIFICATIONPANEL", new Animation(v => IsVisible = false), 1, 1, Easing.Linear);
                        ToastProgress.AbortAnimation("PROGRESSANIMATION");
                        // Resets the width so the next show starts the bar from 1 again.
                        ToastProgress.WidthRequest = 1;
                    }
                    catch (Exception e)
                    {
                        ModCommon.TraceLog("Error HideNotificationControl[INNER] " + e.Message.ToString() + e.StackTrace);
                    }
                });
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error HideNotificationControl " + e.Message.ToString() + e.StackTrace);
            }
        }

        ~CSTNotificationBox()
        {
            // The finalizer calls the public Dispose, which also suppresses further finalization.
            Dispose();
        }
        // Flag: Has Dispose already been called?
        bool disposed = false;
        // Instantiate a SafeHandle instance.
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the flag is set only once.
            if (disposed)
                return;
            disposed = true;
        }
    }
}
