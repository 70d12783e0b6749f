/*
 * Builds a single-cell image button with a centred caption whose font size is bindable. The
 * control is its own binding context, so the image, text and font size follow the control's own
 * bindable properties. A tap anywhere on the grid raises OnButtonClickClicked with ButtonType and
 * a fixed value of 0, which keeps one handler signature shared with the value-carrying action
 * button. Disposal follows the same guarded pattern, where the finalizer and Dispose both route
 * through Dispose(bool).
 */
using System;
using Xamarin.Forms;

namespace ZenraVel.Views.GameTables.SubViews
{
    public class CSTCustomButton : Grid, IDisposable
    {
        /// <summary>
        /// Invoked directly on tap, so a subscriber is needed before the button can be tapped.
        /// </summary>
        public event ButtonClickDelegate OnButtonClickClicked;

        TapGestureRecognizer OnButtonClickRecognizer = new TapGestureRecognizer();

        Image btnImage;
        Label btnText;
        /// <summary>
        /// The default background name has no extension; ImageSource replaces it per instance.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create("ImageSource", typeof(string), typeof(CSTCustomButton), "ActionBtn_Blue", BindingMode.TwoWay);
        public static readonly BindableProperty ButtonTypeProperty = BindableProperty.Create("ButtonType", typeof(string), typeof(CSTCustomButton), "", BindingMode.TwoWay);
        public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create("ButtonText", typeof(string), typeof(CSTCustomButton), "", BindingMode.TwoWay);
        public static readonly BindableProperty ActionButtonsProperty = BindableProperty.Create("ActionButtons", typeof(string), typeof(CSTCustomButton), "", BindingMode.TwoWay);
        /// <summary>
        /// Declared as an int and bound onto the label's FontSize, where it replaces the FontSize
        /// literal set in AddControl.
        /// </summary>
        public static readonly BindableProperty ActionFontSizeProperty = BindableProperty.Create("ActionFontSize", typeof(int), typeof(CSTCustomButton), 14, BindingMode.TwoWay);
        public CSTCustomButton()
        {
            AddControl();
            // Set after AddControl; the named bindings on the image and label resolve against this
            // control's properties once the context is assigned.
            BindingContext = this;
            IsVisible = true;
            OnButtonClickRecognizer.Tapped += (sender, e) =>
            {
                OnButtonClick();
            };
            GestureRecognizers.Add(OnButtonClickRecognizer);
        }
        public void AddControl()
        {
            RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            // One star row and one star column, so the image and the label share the whole area
            // and the text overlays the image.
            ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            btnImage = new Image
            {
                Aspect = Aspect.AspectFill
            };
            btnImage.SetBinding(Image.SourceProperty, new Binding("ImageSource"));
            SetRow(btnImage, 0);
            SetColumn(btnImage, 0);
            Children.Add(btnImage);

            btnText = new Label
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
            };
            btnText.SetBinding(Label.TextProperty, new Binding("ButtonText"));
            // Binding the font size lets callers shrink long captions, for example ActionFontSize
            // = 12, without restyling the label.
            btnText.SetBinding(Label.FontSizeProperty, new Binding("ActionFontSize"));
            SetRow(btnText, 0);
            SetColumn(btnText, 0);
            Children.Add(btnText);
        }
        #region "Properties"
        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }
        public string ButtonType
        {
            get => (string)GetValue(ButtonTypeProperty);
            set => SetValue(ButtonTypeProperty, value);
        }
        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }
        public string ActionButtons
        {
            get => (string)GetValue(ActionButtonsProperty);
            set => SetValue(ActionButtonsProperty, value);
        }
        public int ActionFontSize
        {
            get => (int)GetValue(ActionFontSizeProperty);
            set => SetValue(ActionFontSizeProperty, value);
        }
        private void OnButtonClick()
        {
            // Passes 0 as the value because this button carries no amount; handlers tell buttons
            // apart by ButtonType alone.
            OnButtonClickClicked(ButtonType, 0);
        }
        #endregion
        #region "Dispose area"
        ~CSTCustomButton()
        {
            // Runs only if Dispose was never called, because Dispose suppresses finalization.
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private bool disposed = false;
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);
        protected virtual void Dispose(bool disposing)
        {
            // Makes the second and later calls no-ops, so explicit disposal followed by a
            // finalizer run cannot repeat the work.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}
