/*
 * Keeps the base ProgressBar's 0-to-1 Progress in step with two bindable values, a count and its
 * maximum, and recomputes it whenever either one changes.
 */
using Xamarin.Forms;

namespace ZenraVel.NativeControls
{
    // A bar filled ProgressValue of MaxValue (drawn natively on the phone): the lobby rows' seats taken.
    public class NativeProgressbar : ProgressBar
    {
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(double), typeof(NativeProgressbar), 0.0,
            propertyChanged: (b, o, n) => ((NativeProgressbar)b).Fill());
        public static readonly BindableProperty ProgressValueProperty = BindableProperty.Create(nameof(ProgressValue), typeof(double), typeof(NativeProgressbar), 0.0,
            propertyChanged: (b, o, n) => ((NativeProgressbar)b).Fill());
        public double MaxValue { get => (double)GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }
        public double ProgressValue { get => (double)GetValue(ProgressValueProperty); set => SetValue(ProgressValueProperty, value); }

        /// <summary>
        /// Example: MaxValue 9 and ProgressValue 3 give Progress 0.333; a MaxValue of 0 or less
        /// gives an empty bar instead of dividing by it.
        /// </summary>
        void Fill() => Progress = MaxValue > 0 ? ProgressValue / MaxValue : 0;
    }
}
