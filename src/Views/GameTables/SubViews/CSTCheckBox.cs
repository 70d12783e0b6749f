/*
 * Builds a tap-to-toggle checkbox: a 20×20 checked image and a 20×20 unchecked image stacked in
 * one fixed-width cell, with a text label beside it. The control is its own binding context, so
 * the images and the label follow the control's own bindable properties. Tapping flips IsChecked.
 * The IsChecked change callback then swaps which image is opaque, and after that OnCheckedChanged
 * reports CheckID with the new state. Setting IsChecked from code swaps the images but raises no
 * OnCheckedChanged.
 */
using ZenraVel.UtilityClasses;
using System;
using Xamarin.Forms;

namespace ZenraVel.Views.GameTables.SubViews
{
    public class CSTCheckBox : Grid, IDisposable
    {
        private Image Checked; //on tick image
        private Image UnChecked; //on tick remove
        private Label ChkLable;

        private readonly TapGestureRecognizer OnCheckboxCheckRecognizer = new TapGestureRecognizer();
        /// <summary>
        /// Raised only from a tap, after IsChecked has been flipped, with the CheckID and the new
        /// checked state.
        /// </summary>
        public event Action<string, bool> OnCheckedChanged;

        /// <summary>
        /// TwoWay with OnPropertyChanged as the change callback, so an external binding both drives
        /// the image swap and receives the state toggled by taps.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create("IsChecked", typeof(bool), typeof(CSTCheckBox), false, BindingMode.TwoWay, null, OnPropertyChanged);
        public static readonly BindableProperty ChackedImageSourceProperty = BindableProperty.Create("ChackedImageSource", typeof(string), typeof(CSTCheckBox), "Check2.png", BindingMode.TwoWay);
        public static readonly BindableProperty UnCheckedImageSourceProperty = BindableProperty.Create("UnCheckedImageSource", typeof(string), typeof(CSTCheckBox), "Check1.png", BindingMode.TwoWay);
        public static readonly BindableProperty CheckTextProperty = BindableProperty.Create("CheckText", typeof(string), typeof(CSTCheckBox), "", BindingMode.TwoWay);
        /// <summary>
        /// Colour is held as a hex string rather than a Color, and is bound onto the label's
        /// TextColor.
        /// </summary>
        public static readonly BindableProperty CheckTextColorProperty = BindableProperty.Create("CheckTextColor", typeof(string), typeof(CSTCheckBox), "#f5f5f5", BindingMode.TwoWay);
        /// <summary>
        /// Identifies which checkbox raised OnCheckedChanged when several share one handler; it is
        /// not shown on screen.
        /// </summary>
        public static readonly BindableProperty CheckIDProperty = BindableProperty.Create("CheckID", typeof(string), typeof(CSTCheckBox), "", BindingMode.TwoWay);
        #region "Constructor"
        public CSTCheckBox()
        {
            try
            {
                // Children bind by property name (ChackedImageSource, CheckText, …), which
                // resolves against this control's own bindable properties because the context is
                // the control itself.
                BindingContext = this;
                AddControl();
                RowSpacing = 0;
                ColumnSpacing = 0;
                this.Padding = 0;
                HorizontalOptions = LayoutOptions.StartAndExpand;
                VerticalOptions = LayoutOptions.FillAndExpand;
                OnCheckboxCheckRecognizer.Tapped += (sender, e) =>
                {
                    OnCheboxCheck();
                };
                // The recognizer sits on the whole grid, so a tap on the label toggles the box
                // just as a tap on the image does.
                GestureRecognizers.Add(OnCheckboxCheckRecognizer);
            }
            catch (Exception ex)
            {
                // A failure is only logged, so the control can be left without children or without
                // tap handling.
                ModCommon.TraceLog("Error CSTCheckBox " + ex.Message.ToString());
            }
        }
        public void AddControl()
        {
            try
            {
                // Both images share column 0 of one star row. Column 0 is a fixed 25 units, enough
                // for the 20-unit image plus a gap, and column 1 takes all remaining width for the
                // text.
                RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
                ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(25) });
                ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
                Checked = new Image
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Opacity = 0,
                    WidthRequest = 20,
                    HeightRequest = 20,
                };
                Checked.SetBinding(Image.SourceProperty, new Binding("ChackedImageSource"));
                SetRow(Checked, 0);
                SetColumn(Checked, 0);
                Children.Add(Checked);

                UnChecked = new Image
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Opacity = 1,
                    WidthRequest = 20,
                    HeightRequest = 20,
                };
                UnChecked.SetBinding(Image.SourceProperty, new Binding("UnCheckedImageSource"));
                SetRow(UnChecked, 0);
                SetColumn(UnChecked, 0);
                Children.Add(UnChecked);

                ChkLable = new Label
                {
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 14,
                };
                ChkLable.SetBinding(Label.TextProperty, new Binding("CheckText"));
                ChkLable.SetBinding(Label.TextColorProperty, new Binding("CheckTextColor"));
                SetRow(ChkLable, 0);
                SetColumn(ChkLable, 1);
                Children.Add(ChkLable);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTCheckBox AddControl" + ex.Message.ToString());
            }
        }
        #endregion
        #region "Properties"
        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
        public string ChackedImageSource
        {
            get => (string)GetValue(ChackedImageSourceProperty);
            set => SetValue(ChackedImageSourceProperty, value);
        }
        public string UnCheckedImageSource
        {
            get => (string)GetValue(UnCheckedImageSourceProperty);
            set => SetValue(UnCheckedImageSourceProperty, value);
        }
        /// <summary>
        /// Only the opacities move, never the children. For example, true gives UnChecked 0 and
        /// Checked 1, and false gives the reverse. The sender is cast to CSTCheckBox because the
        /// property is registered on that type.
        /// </summary>
        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                // Convert.ToBoolean accepts the boxed bool stored by SetValue.
                if (Convert.ToBoolean(newValue))
                {
                    ((CSTCheckBox)bindable).UnChecked.Opacity = 0;
                    ((CSTCheckBox)bindable).Checked.Opacity = 1;
                }
                else
                {
                    ((CSTCheckBox)bindable).UnChecked.Opacity = 1;
                    ((CSTCheckBox)bindable).Checked.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTCheckBox OnPropertyChanged" + ex.Message.ToString());
            }
        }

        public string CheckText
        {
            get => (string)GetValue(CheckTextProperty);
            set => SetValue(CheckTextProperty, value);
        }
        public string CheckTextColor
        {
            get => (string)GetValue(CheckTextColorProperty);
            set => SetValue(CheckTextColorProperty, value);
        }
        public string CheckID
        {
            get => (string)GetValue(CheckIDProperty);
            set => SetValue(CheckIDProperty, value);
        }
        
        /// <summary>
        /// Flips the state first, so by the time handlers run the images already show the new
        /// state. For example, an unchecked box that is tapped invokes OnCheckedChanged(CheckID,
        /// true).
        /// </summary>
        private void OnCheboxCheck()
        {
            IsChecked = !IsChecked;
            OnCheckedChanged?.Invoke(CheckID, IsChecked);
        }
        #endregion
        #region "Dispose area"
        public void Dispose()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            return;
        }

        System.Runtime.InteropServices.SafeHandle _handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);
        private bool _disposed = false;
        #endregion
    }
}
