/*
 * A chip graphic with a formatted amount label, both bound to the control's own properties and
 * scaled by the app's display factors. It appears while PlayerChipValue is positive, and otherwise
 * it hides and returns to DefaultX/DefaultY. The tournament format is chosen when the chip gets a
 * parent, so IsTourney must already be true at that moment to switch the label from two decimals
 * to whole numbers.
 */
using System;
using ZenraVel.UtilityClasses;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZenraVel.Views.GameTables
{
    public class CSTImageChip : Grid, IDisposable
    {
        /// <summary>
        /// There is no property-changed callback here. A binding that updates this property
        /// therefore bypasses the PlayerChipValue setter and its show/hide logic, and only direct
        /// assignment runs that logic.
        /// </summary>
        public static readonly BindableProperty PlayerChipProperty = BindableProperty.Create(
            propertyName: "PlayerChipValue",
            returnType: typeof(double),
            declaringType: typeof(CSTImageChip),
            defaultValue: 0.00,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty PlayerChipSourceProperty = BindableProperty.Create(
            propertyName: "PlayerChipSource",
            returnType: typeof(ImageSource),
            declaringType: typeof(CSTImageChip),
            defaultValue: AnimationCLS.Icon_PlayerChip,
            defaultBindingMode: BindingMode.OneWay);

        public double DefaultX, DefaultY;

        private Image PlayerChip;
        private Label ChipCount;
        

        /// <summary>
        /// Read only in OnParentSet, so setting it after the chip has a parent has no effect until
        /// the chip is parented again.
        /// </summary>
        public bool IsTourney = false;
        public CSTImageChip()
        {
            try
            {              
                PlayerChip = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };

                ChipCount = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 6,
                    TextColor = Color.White,
                    Margin = new Thickness(8, 0, 0, 1),
                };

              
                // Two-decimal text, so a value of 2.5 shows "2.50".
                ChipCount.SetBinding(Label.TextProperty, "PlayerChipValue", stringFormat: "{0:0.00}");
                PlayerChip.SetBinding(Image.SourceProperty, "PlayerChipSource");

                Children.Add(PlayerChip);
                Grid.SetRow(PlayerChip, 0);
                Children.Add(ChipCount);
                Grid.SetRow(ChipCount, 0);

                WidthRequest = 90;
                HeightRequest = 23;

                // Scale applies after layout. The visible size follows the display factors while
                // the layout slot stays at the requested 90 by 23.
                ScaleX = App.DisplayScaleX;
                ScaleY = App.DisplayScaleY;

                BindingContext = this;


            }
            catch (Exception fail)
            {

            }
        }

        protected override void OnParentSet()
        {
            try
            {
                base.OnParentSet();

                if (Parent != null)
                {

                    if (IsTourney)
                    {
                        // Replaces the earlier two-decimal binding on the label's text. N0 rounds
                        // to whole numbers with group separators, so 1500 shows "1,500" under a
                        // culture that groups with commas.
                        ChipCount.SetBinding(Label.TextProperty, "PlayerChipValue", stringFormat: "{0:N0}");
                    }



                }
            }
            catch (Exception fail)
            {
                ModCommon.TraceLog("Error CSTImageChip OnParentSet:" + fail.Message.ToString());
            }
        }
        public double PlayerChipValue
        {
            get { return (double)GetValue(PlayerChipProperty); }
            set
            {
                SetValue(PlayerChipProperty, value);

                try
                {

                    // A positive value shows the chip, while zero or a negative value hides it and
                    // resets its translation. Each one-millisecond named animation applies a
                    // single assignment, and a new call with the same name replaces one still
                    // running.
                    if (PlayerChipValue > 0)
                    {
                        this.Animate("SHOWCHIP", new Animation((v) =>
                        {
                            this.IsVisible = true;
                        }, 0, 1), 1, 1);
                    }
                    else
                    {

                        this.Animate("HIDECHIP", new Animation((v) =>
                        {
                            this.IsVisible = false;
                        }, 0, 1), 1, 1);

                        this.Animate("HIDECHIPX", new Animation((v) =>
                        {
                            this.TranslationX = DefaultX;
                        }, 0, 1), 1, 1);

                        this.Animate("HIDECHIPY", new Animation((v) =>
                        {
                            this.TranslationY = DefaultY;
                        }, 0, 1), 1, 1);
                    }

                }
                catch (Exception fail)
                {
                    ModCommon.TraceLog(string.Format("CSTImageChip - PlayerChipValue {0} {1}", fail.Message, fail.StackTrace));
                }

            }
        }


        public ImageSource PlayerChipSource
        {
            get { return (ImageSource)GetValue(PlayerChipSourceProperty); }
            set { SetValue(PlayerChipSourceProperty, value); }
        }

        ~CSTImageChip()
        {
            Dispose();
        }

        /// <summary>
        /// Runs when a child of this grid is removed. Afterwards both child fields are null, so
        /// later code that touches them, such as the tourney re-binding in OnParentSet, reaches its
        /// catch and logs.
        /// </summary>
        protected override void OnRemoved(View view)
        {
            base.OnRemoved(view);
            Dispose();
        }


        protected virtual void Dispose(bool disposing)
        {
            try
            {
                PlayerChip = null;
                ChipCount = null;
            }
            catch (Exception fail)
            {

            }
        }

        public void Dispose()
        {
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception fail)
            {

            }
        }
    }
}
