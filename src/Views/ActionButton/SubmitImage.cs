/*
 * Composes an image-and-label button from a Grid whose Image and Label bind back to this control's
 * RegularSource and LabelText, so setting either property updates the content. A tap, honoured
 * only while IsEnabled, raises Completed with the current CommandParameter wrapped in
 * TouchCompletedEventArgs. Both scales default to 1.0.
 */
using TouchEffect.Delegates;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace ZenraVel.Views.ActionButton
{
    // The app's image button: an image with a label on it; Completed when a touch ends on it.
    public class SubmitImage : TouchEffect.TouchView
    {
        public static readonly BindableProperty RegularSourceProperty = BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage));
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage));
        public static readonly BindableProperty RegularScaleProperty = BindableProperty.Create(nameof(RegularScale), typeof(double), typeof(SubmitImage), 1.0);
        public static readonly BindableProperty PressedScaleProperty = BindableProperty.Create(nameof(PressedScale), typeof(double), typeof(SubmitImage), 1.0);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SubmitImage));

        public ImageSource RegularSource { get { return (ImageSource)GetValue(RegularSourceProperty); } set { SetValue(RegularSourceProperty, value); } }
        public string LabelText { get { return (string)GetValue(LabelTextProperty); } set { SetValue(LabelTextProperty, value); } }
        public double RegularScale { get { return (double)GetValue(RegularScaleProperty); } set { SetValue(RegularScaleProperty, value); } }
        public double PressedScale { get { return (double)GetValue(PressedScaleProperty); } set { SetValue(PressedScaleProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }

        public event TouchCompletedEventHandler Completed;

        public SubmitImage()
        {
            var image = new Image { Aspect = Aspect.Fill };
            // With source: this, the binding targets the control's own property, so a change of
            // BindingContext does not redirect it.
            image.SetBinding(Image.SourceProperty, new Binding(nameof(RegularSource), source: this));
            var label = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));
            Content = new Grid { Children = { image, label } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                // A disabled button ignores taps entirely: there is no scale change and no
                // Completed.
                if (IsEnabled)
                {
                    Scale = PressedScale;
                    Scale = RegularScale;
                    // Subscribers get this control as sender and the CommandParameter as read when
                    // the tap fires, not as it was when the handler was set up.
                    Completed?.Invoke(this, new TouchCompletedEventArgs(CommandParameter));
                }
            };
            GestureRecognizers.Add(tap);
        }
    }
}
