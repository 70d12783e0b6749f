/*
 * Builds an image action button that shows a caption and a numeric value in two stacked rows over
 * a background image. The control is its own binding context, so the children follow the control's
 * own bindable properties. A tap anywhere on the grid raises OnButtonClickClicked with ButtonType
 * and ButtonValue, which lets one handler tell buttons and their amounts apart. Dispose and the
 * finalizer share a guarded Dispose(bool), so the second call is a no-op.
 */
using System;
using Xamarin.Forms;

namespace ZenraVel.Views.GameTables.SubViews
{
    public class CSTCustomActButton : Grid, IDisposable
    {
        TapGestureRecognizer OnButtonClickRecognizer = new TapGestureRecognizer();

        Image btnImage;
        Label btnText, btnTextvalue;
        /// <summary>
        /// The default is an image name without an extension, unlike the checkbox defaults.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create("ImageSource", typeof(string), typeof(CSTCustomActButton), "ActionBtn_Green", BindingMode.TwoWay);
        public static readonly BindableProperty ButtonTypeProperty = BindableProperty.Create("ButtonType", typeof(string), typeof(CSTCustomActButton), "", BindingMode.TwoWay);
        /// <summary>
        /// Shown in the lower row and passed out on tap; two decimal places at most are displayed,
        /// but the full double is sent.
        /// </summary>
        public static readonly BindableProperty ButtonValueProperty = BindableProperty.Create("ButtonValue", typeof(double), typeof(CSTCustomActButton), 0d, BindingMode.TwoWay);
        public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create("ButtonText", typeof(string), typeof(CSTCustomActButton), "", BindingMode.TwoWay);
        public static readonly BindableProperty ActionButtonsProperty = BindableProperty.Create("ActionButtons", typeof(string), typeof(CSTCustomActButton), "", BindingMode.TwoWay);
        public CSTCustomActButton()
        {
            AddControl();
            // Set after AddControl; the bindings created there resolve once this context is in
            // place.
            BindingContext = this;
            OnButtonClickRecognizer.Tapped += (sender, e) =>
            {
                OnButtonClick();
            };
            // Attached to the grid itself, so taps on either label or on the image all count.
            GestureRecognizers.Add(OnButtonClickRecognizer);
        }
        public void AddControl()
        {
            // Negative spacing pulls the two equal 50-star halves 2 units into each other, which
            // draws the value closer under the caption.
            RowSpacing = -2;
            RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
            RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
            ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            btnImage = new Image
            {
                Aspect = Aspect.AspectFill
            };
            btnImage.SetBinding(Image.SourceProperty, new Binding("ImageSource"));
            SetRow(btnImage, 0);
            // Spans both rows so the background covers the whole button. AspectFill fills the area
            // and may crop the image.
            SetRowSpan(btnImage, 2);
            SetColumn(btnImage, 0);
            Children.Add(btnImage);

            btnText = new Label
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
            };
            btnText.SetBinding(Label.TextProperty, new Binding("ButtonText"));
            SetRow(btnText, 0);
            SetColumn(btnText, 0);
            Children.Add(btnText);

            btnTextvalue = new Label
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold,
                FontSize = 13,
            };
            // "0.##" drops trailing zeros and rounds to two decimals: 3 shows "3", 2.5 shows
            // "2.5", 1.239 shows "1.24".
            btnTextvalue.SetBinding(Label.TextProperty, new Binding("ButtonValue", stringFormat: "{0:0.##}"));
            SetRow(btnTextvalue, 1);
            SetColumn(btnTextvalue, 0);
            Children.Add(btnTextvalue);
        }
        public event ButtonClickDelegate OnButtonClickClicked;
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
        public double ButtonValue
        {
            get => (double)GetValue(ButtonValueProperty);
            set => SetValue(ButtonValueProperty, value);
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
        private void OnButtonClick()
        {
            // The event is invoked directly, so a handler has to be attached before the button can
            // be tapped.
            OnButtonClickClicked(ButtonType, ButtonValue);
        }
        #endregion
        #region
        //Dispose Area
        ~CSTCustomActButton()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running once Dispose has been called explicitly.
            GC.SuppressFinalize(this);
        }
        private bool disposed = false;
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);
        #endregion

        protected virtual void Dispose(bool disposing)
        {
            // Guard that makes repeated Dispose calls, whether explicit or from the finalizer, do
            // nothing after the first.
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
    }
}
