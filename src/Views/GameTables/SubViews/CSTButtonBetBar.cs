/*
 * Builds a tappable bet-bar button as a one-cell Grid: a fixed background image with a bold white
 * label layered on top. The control is its own binding context, so the label's text and font size
 * and the grid's visibility follow the ButtonText, ActionFontSize and VisibilityBTN bindable
 * properties. A tap anywhere on the grid raises OnButtonClickClicked with the current ButtonType
 * and ButtonValue, so one handler can tell buttons apart by type and amount. A flag makes repeated
 * Dispose calls do nothing.
 */
using ZenraVel.Views.GameTables.SubViews;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json.Serialization;
using System;
using System.Runtime.InteropServices;

using Xamarin.Forms;
using ZenraVel.Models;

namespace ZenraVel.Views.GameTables.SubViews
{
    /// <summary>
    /// Handlers receive the tapped button's ButtonType and ButtonValue as they stand at tap time.
    /// </summary>
    public delegate void ButtonClickDelegate(string ButtonType,double ButtonValue);
    public class CSTButtonBetBar : Grid, IDisposable
    {

        Image btnImage;
        Label btnText;

        /// <summary>
        /// Raised directly from OnButtonClick on each tap.
        /// </summary>
        public event ButtonClickDelegate OnButtonClickClicked;
        /// <summary>
        /// A single recognizer attached to the whole grid in the constructor, so taps on the image
        /// and taps on the label both count.
        /// </summary>
        TapGestureRecognizer OnButtonClickRecognizer = new TapGestureRecognizer();

        /// <summary>
        /// Set by Dispose(bool); once true, later Dispose calls return without touching handle.
        /// </summary>
        bool disposed = false;
        /// <summary>
        /// Handle wrapping a zero pointer, released only in the disposing branch of Dispose(bool).
        /// </summary>
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        #region Bindable Properties

        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(propertyName: "ImageSource",
                                                              returnType: typeof(string),
                                                              declaringType: typeof(CSTButtonBetBar),
                                                              defaultValue: GameTableCard.BLANKIMAGE,
                                                              defaultBindingMode: BindingMode.TwoWay);
        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public static readonly BindableProperty ButtonTypeProperty = BindableProperty.Create(propertyName: "ButtonType",
                                                              returnType: typeof(string),
                                                              declaringType: typeof(CSTButtonBetBar),
                                                              defaultValue: "",
                                                              defaultBindingMode: BindingMode.TwoWay);
        public string ButtonType
        {
            get { return (string)GetValue(ButtonTypeProperty); }
            set { SetValue(ButtonTypeProperty, value); }
        }

        /// <summary>
        /// ButtonValue defaults to 0 and is passed unchanged to event handlers; the explicit double
        /// cast matters because a bare 0 would box as int and not match the property's double
        /// return type.
        /// </summary>
        public static readonly BindableProperty ButtonValueProperty = BindableProperty.Create(propertyName: "ButtonValue",
                                                              returnType: typeof(double),
                                                              declaringType: typeof(CSTButtonBetBar),
                                                              defaultValue: (double)0,
                                                              defaultBindingMode: BindingMode.TwoWay);
        public double ButtonValue
        {
            get { return (double)GetValue(ButtonValueProperty); }
            set { SetValue(ButtonValueProperty, value); }
        }

        public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(propertyName: "ButtonText",
                                                      returnType: typeof(string),
                                                      declaringType: typeof(CSTButtonBetBar),
                                                      defaultValue: "",
                                                      defaultBindingMode: BindingMode.TwoWay);
        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        public static readonly BindableProperty ActionButtonsProperty = BindableProperty.Create(propertyName: "ActionButtons",
                                                              returnType: typeof(string),
                                                              declaringType: typeof(CSTButtonBetBar),
                                                              defaultValue: "",
                                                              defaultBindingMode: BindingMode.TwoWay);
        public string ActionButtons
        {
            get { return (string)GetValue(ActionButtonsProperty); }
            set { SetValue(ActionButtonsProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so the button shows unless a binding or caller sets it false; the
        /// constructor binds the grid's IsVisible to it.
        /// </summary>
        public static readonly BindableProperty VisibilityBTNProperty = BindableProperty.Create(propertyName: "VisibilityBTN",
                                                              returnType: typeof(bool),
                                                              declaringType: typeof(CSTButtonBetBar),
                                                              defaultValue: true,
                                                              defaultBindingMode: BindingMode.TwoWay);
        public bool VisibilityBTN
        {
            get { return (bool)GetValue(VisibilityBTNProperty); }
            set { SetValue(VisibilityBTNProperty, value); }
        }

        /// <summary>
        /// The default of 14 matches the label's literal FontSize, so the text size does not change
        /// when the binding takes effect.
        /// </summary>
        public static readonly BindableProperty ActionFontSizeProperty = BindableProperty.Create(propertyName: "ActionFontSize",
                                                              returnType: typeof(int),
                                                              declaringType: typeof(CSTButtonBetBar),
                                                              defaultValue: 14,
                                                              defaultBindingMode: BindingMode.TwoWay);
        public int ActionFontSize
        {
            get { return (int)GetValue(ActionFontSizeProperty); }
            set { SetValue(ActionFontSizeProperty, value); }
        }

        #endregion


        /// <summary>
        /// Reads the bindable properties at the moment of the tap, so values changed after
        /// construction are the ones reported.
        /// </summary>
        private void OnButtonClick()
        {
            OnButtonClickClicked(ButtonType,ButtonValue);
        }

        public CSTButtonBetBar()
        {
            // Children and their name-based bindings are created first; they get their source when
            // BindingContext is set on the next line, because children inherit the grid's context.
            AddControl();
            // Points the bindings at the control itself; if a page later assigns another
            // BindingContext, these bindings resolve against that object instead.
            BindingContext = this;

            this.Padding = 0;
            this.SetBinding(IsVisibleProperty, new Binding("VisibilityBTN", BindingMode.Default));
            // The lambda adapts Tapped's sender and args signature to the parameterless
            // OnButtonClick.
            OnButtonClickRecognizer.Tapped += (s, e) => {
                OnButtonClick();
            };
            this.GestureRecognizers.Add(OnButtonClickRecognizer);
        }
        /// <summary>
        /// Creates a single 100* row and column, so both children share the one cell and overlap;
        /// the label, added last, draws over the image.
        /// </summary>
        public void AddControl()
        {
            //Rows
            RowDefinitions.Insert(0, new RowDefinition
            {
                Height = new GridLength(100, GridUnitType.Star)
            });

            //Columns
            ColumnDefinitions.Insert(0, new ColumnDefinition
            {
                Width = new GridLength(100, GridUnitType.Star)
            });


            // Requests a fixed 255 by 102 size centred in the cell; Aspect.Fill stretches the
            // picture to that box whatever its own proportions.
            btnImage = new Image
            {
                Source = "commonbgdown.png",
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 255,
                HeightRequest = 102
            };

            Grid.SetRow(btnImage, 0);
            Grid.SetColumn(btnImage, 0);
            Children.Add(btnImage);

            btnText = new Label
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                FontSize = 14
            };
            btnText.SetBinding(Label.TextProperty, new Binding("ButtonText", BindingMode.Default));
            // This binding overrides the literal FontSize of 14 set above.
            btnText.SetBinding(Label.FontSizeProperty, new Binding("ActionFontSize", BindingMode.Default));
            Grid.SetRow(btnText, 0);
            Grid.SetColumn(btnText, 0);
            Children.Add(btnText);

        }

        /// <summary>
        /// The finalizer forwards to the public Dispose, which takes the same path as an explicit
        /// call.
        /// </summary>
        ~CSTButtonBetBar()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes this idempotent: a second call returns before handle is disposed
        /// again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
    }
}
