/*
 * Builds a betting panel for a game table: a range slider turned 180 degrees, beside a column that
 * holds two five-button grids (one pre-flop, one post-flop) and a toggle icon. ChangeBetBarValues
 * is the entry point for each turn. It stores the pot, big blind and action, sets the slider's
 * limits from a comma-separated value list, labels and enables the preset buttons from
 * SettingsImplementationChanges, and finally runs ToggleItemTapped to open or close the grid that
 * matches Betbar_IsPreFlop. A preset press goes through CalculateBetAmount or
 * CalculateBetAmountForAllIn, which move the slider's lower value and raise OnBetbarValueChange; a
 * drag raises the same event through the LowerValueChanged handler. The fields minValue, maxValue,
 * PotVal, BB and action are written by ChangeBetBarValues and read by those handlers, so it must
 * run before a press gives a meaningful amount.
 */
using ZenraVel.UtilityClasses;
using Plugin.Multilingual;
using Plugin.Settings;
using RoundedBoxView.Forms.Plugin.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZenraVel.Views.GameTables.SubViews
{
    /// <summary>
    /// The control is itself a horizontal StackLayout with two children: the slider first, then
    /// ChildStackLayout. IDisposable is implemented only to release the handle field at the bottom
    /// of the class.
    /// </summary>
    class CSTGameTableBetBarControl : StackLayout, IDisposable
    {
        /// <summary>
        /// The slider's lower value is the bet amount. Its minimum and maximum are rewritten on
        /// every ChangeBetBarValues call, and its Opacity is switched between 0 and 1 together with
        /// whichever grid is being opened or closed.
        /// </summary>
        private ZenraVel.UtilityClasses.CSTRangeSliderCommon betbar;
        /// <summary>
        /// Receives its children in the order post-flop grid, pre-flop grid, toggle image. Both
        /// grids therefore sit above the icon, and ToggleItemTapped lets only one of them be
        /// visible at a time.
        /// </summary>
        private StackLayout ChildStackLayout;

        /// <summary>
        /// A grid's Opacity, either 0 or 1, is the open or closed state that ToggleItemTapped
        /// reads. IsVisible only chooses which of the two grids takes part.
        /// </summary>
        private Grid GrdPostFlopButtons;
        private Grid GrdPreFlopButtons;

        /// <summary>
        /// btnPost1 in row 0 is the All In or MAX button. btnPost2 to btnPost5 in rows 1 to 4 are
        /// presets driven by PostFlopBtn4 down to PostFlopBtn1, so the bottom button btnPost5
        /// follows PostFlopBtn1.
        /// </summary>
        private CSTButtonBetBar btnPost1;
        private CSTButtonBetBar btnPost2;
        private CSTButtonBetBar btnPost3;
        private CSTButtonBetBar btnPost4;
        private CSTButtonBetBar btnPost5;
        /// <summary>
        /// The pre-flop set uses the same layout: btnPre1 is All In or MAX, and btnPre2 to btnPre5
        /// follow PreFlopBtn4 down to PreFlopBtn1.
        /// </summary>
        private CSTButtonBetBar btnPre1;
        private CSTButtonBetBar btnPre2;
        private CSTButtonBetBar btnPre3;
        private CSTButtonBetBar btnPre4;
        private CSTButtonBetBar btnPre5;
        /// <summary>
        /// Attached only to imgToggle in AddBetBar. ResetBetbar clears this control's own
        /// GestureRecognizers, not the image's, so this recognizer stays attached across resets.
        /// </summary>
        private TapGestureRecognizer ToggleIconRecognizer = new TapGestureRecognizer();
        private Xamarin.Forms.Image imgToggle;
        /// <summary>
        /// Filled in the constructor in the order Btn4, Btn3, Btn2, Btn1, the same order in which
        /// those settings map onto rows 1 to 4.
        /// </summary>
        private List<string> listpreflopactions;
        private List<string> listpostflopactions;
        /// <summary>
        /// Snapshot of the slider's MinimumValue taken in ChangeBetBarValues after the limits are
        /// written. Preset buttons are dimmed against it, and CalculateBetAmount uses it as its
        /// starting amount.
        /// </summary>
        private float minValue;
        /// <summary>
        /// Snapshot of the slider's MaximumValue, taken at the same point as minValue and used for
        /// the same dimming checks.
        /// </summary>
        private float maxValue;

        /// <summary>
        /// Parsed from the PlayerCredit argument of ChangeBetBarValues and reset to 0 at the start
        /// of each call.
        /// </summary>
        private float playerCredit;
        /// <summary>
        /// Pot size from ChangeBetBarValues. Post-flop presets are fractions of it; for example, a
        /// pot of 90 gives 45 for the 1/2 preset.
        /// </summary>
        private float PotVal;
        /// <summary>
        /// The big blind. Pre-flop presets are multiples of it, and it also becomes the slider's
        /// StepValue.
        /// </summary>
        private double BB;
        /// <summary>
        /// ActionType from the latest ChangeBetBarValues call, passed unchanged as the first
        /// argument of every OnBetbarValueChange raise.
        /// </summary>
        private string action = string.Empty;

        /// <summary>
        /// Raised with the current action string and the amount whenever the lower value is dragged
        /// or set by a button.
        /// </summary>
        public event OnBetbarValueChangeDelegate OnBetbarValueChange;

        #region Public Bindable Properties
        /// <summary>
        /// Two-way bindable flag, false by default. ChangeBetBarValues sets it each turn, and both
        /// ToggleItemTapped and CalculateBetAmount branch on it to choose pre-flop or post-flop
        /// behaviour.
        /// </summary>
        public static readonly BindableProperty Betbar_IsPreFlopProperty = BindableProperty.Create("Betbar_IsPreFlop", typeof(bool), typeof(CSTGameTableBetBarControl), false, BindingMode.TwoWay);
        public bool Betbar_IsPreFlop
        {
            get => (bool)this.GetValue(Betbar_IsPreFlopProperty);
            set => this.SetValue(Betbar_IsPreFlopProperty, value);
        }
        #endregion Public Bindable Properties

        //Constructor
        public CSTGameTableBetBarControl()
        {
            // The setting values are read once here. Later changes to the settings do not reach
            // these lists, whereas ChangeBetBarValues reads the settings again on every call.
            listpreflopactions = new List<string>
            {
                SettingsImplementationChanges.PreFlopBtn4,
                SettingsImplementationChanges.PreFlopBtn3,
                SettingsImplementationChanges.PreFlopBtn2,
                SettingsImplementationChanges.PreFlopBtn1,
            };

            listpostflopactions = new List<string>
            {
                SettingsImplementationChanges.PostFlopBtn4,
                SettingsImplementationChanges.PostFlopBtn3,
                SettingsImplementationChanges.PostFlopBtn2,
                SettingsImplementationChanges.PostFlopBtn1
            };
            // AddBetBar creates the slider, both grids, all ten buttons and the icon, so every one
            // of those fields is set once the constructor returns; later methods depend on that.
            this.AddBetBar();
            // Bindings on this control resolve against the control itself, including
            // Betbar_IsPreFlop.
            this.BindingContext = this;
            this.Orientation = StackOrientation.Horizontal;
            this.Spacing = 0;
            // Matches the slider's own height request of 250, so the slider fills the control's
            // height.
            this.HeightRequest = 250;
            this.HorizontalOptions = LayoutOptions.Start;
            this.VerticalOptions = LayoutOptions.End;
            this.Padding = 0;
        }

        /// <summary>
        /// Builds the slider and the side column. The constructor calls it once; a second call
        /// would add another slider and column, point the fields at the new ones, and attach
        /// another Tapped handler to the same recognizer.
        /// </summary>
        public void AddBetBar()
        {
            // Turned 180 degrees with both thumbs and their labels shown. Only the lower value is
            // listened to; ChangeBetBarValues pins UpperValue to the maximum.
            betbar = new ZenraVel.UtilityClasses.CSTRangeSliderCommon
            {
                Rotation = 180,
                HeightRequest = 250,
                WidthRequest = 70,
                BarHeight = 13,
                MaxThumbHidden = false,
                MinThumbHidden = false,
                MaxThumbTextHidden = false,
                MinThumbTextHidden = false,
                ShowTextAboveThumbs = true,
                StepValueContinuously = true
            };

            // Drags reach the control through this handler; button presses write LowerValue
            // directly in their own handlers.
            betbar.LowerValueChanged += CSTRangeSliderCommon_LowerValueChanged;
            // Added before ChildStackLayout, so the slider is the left-hand child of the
            // horizontal layout.
            this.Children.Add(betbar);

            // The negative left margin of 15 pulls the column back over the slider's 70-wide box.
            ChildStackLayout = new StackLayout
            {
                WidthRequest = 60,
                HeightRequest = 220,
                VerticalOptions = LayoutOptions.End,
                Spacing=20,
                Margin = new Thickness(-15,0,0,0)
            };
            // The post-flop grid is created before the pre-flop grid and the icon is added last;
            // this fixes their top-to-bottom order in the column. Both calls need
            // ChildStackLayout, which is created just above.
            AddPostFlopView();
            AddPreFlopView();

            // Each tap on the icon opens or closes the grid for the current Betbar_IsPreFlop
            // value.
            ToggleIconRecognizer.Tapped += (sender, e) =>
            {
                ToggleItemTapped();
            };
            // Starts at rotation 0. ToggleItemTapped turns it to 180 when a grid opens and on to
            // 360 when it closes.
            imgToggle = new Image
            {
                Source = "toggletdown.png",
                HeightRequest = 25,
                WidthRequest = 25,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions=LayoutOptions.End
            };

            imgToggle.GestureRecognizers.Add(ToggleIconRecognizer);

            // The icon goes after both grids, so it stays at the bottom of the column.
            ChildStackLayout.Children.Add(imgToggle);
            this.Children.Add(ChildStackLayout);
        }

        /// <summary>
        /// Creates the pre-flop grid with five equal star rows and one column, then appends it to
        /// ChildStackLayout. It needs ChildStackLayout to exist, and it starts at Opacity 0, i.e.
        /// closed.
        /// </summary>
        public void AddPreFlopView()
        {
            GrdPreFlopButtons = new Grid
            {
                HeightRequest = 175,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Opacity = 0,
                RowSpacing=1,
                Padding = new Thickness(0,0,0,5)
            };
            // Each row gets a fifth of the height left after 4 units of row spacing and 5 of
            // bottom padding: (175 - 4 - 5) / 5, about 33.
            GrdPreFlopButtons.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            GrdPreFlopButtons.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            GrdPreFlopButtons.RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            GrdPreFlopButtons.RowDefinitions.Insert(3, new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            GrdPreFlopButtons.RowDefinitions.Insert(4, new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            GrdPreFlopButtons.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            //row 0
            btnPre1 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill
            };
            // Row 0 always selects the slider maximum, whatever its text says.
            btnPre1.OnButtonClickClicked += (obj1, obj2) => CalculateBetAmountForAllIn(obj1, obj2);

            Grid.SetRow(btnPre1, 0);
            Grid.SetColumn(btnPre1, 0);
            GrdPreFlopButtons.Children.Add(btnPre1);

            //row 1
            btnPre2 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill
            };
            // Rows 1 to 4 go through CalculateBetAmount, which parses the ButtonType string that
            // ChangeBetBarValues writes on the button.
            btnPre2.OnButtonClickClicked += (obj1, obj2) => CalculateBetAmount(obj1, obj2);

            Grid.SetRow(btnPre2, 1);
            Grid.SetColumn(btnPre2, 0);
            GrdPreFlopButtons.Children.Add(btnPre2);

            //row 2
            btnPre3 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill
            };
            btnPre3.OnButtonClickClicked += (obj1, obj2) => CalculateBetAmount(obj1, obj2);

            Grid.SetRow(btnPre3, 2);
            Grid.SetColumn(btnPre3, 0);
            GrdPreFlopButtons.Children.Add(btnPre3);

            //row 3
            btnPre4 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill
            };
            btnPre4.OnButtonClickClicked += (obj1, obj2) => CalculateBetAmount(obj1, obj2);

            Grid.SetRow(btnPre4, 3);
            Grid.SetColumn(btnPre4, 0);
            GrdPreFlopButtons.Children.Add(btnPre4);
            
            // Starts with All In as both text and type. ChangeBetBarValues replaces them when
            // PreFlopBtn1 is Big Blind, Disable or Min. Its handler is CalculateBetAmount, not the
            // all-in path used by row 0.
            btnPre5 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Fill,
                ButtonText = "All In",
                ButtonType = "AllIn"
            };
            btnPre5.OnButtonClickClicked += (obj1, obj2) => CalculateBetAmount(obj1, obj2);

            Grid.SetRow(btnPre5, 4);
            Grid.SetColumn(btnPre5, 0);
            GrdPreFlopButtons.Children.Add(btnPre5);
            // Added after the post-flop grid, so it is the second child of the column.
            ChildStackLayout.Children.Add(GrdPreFlopButtons);
        }

        /// <summary>
        /// Builds the post-flop grid the same way as the pre-flop one. The only difference is that
        /// the buttons are centred vertically in their rows instead of filling them.
        /// </summary>
        public void AddPostFlopView()
        {
            GrdPostFlopButtons = new Grid
            {
                HeightRequest = 175,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Opacity = 0,
                RowSpacing=1,
                Padding =new Thickness(0,0,0,5)
            };
            GrdPostFlopButtons.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            GrdPostFlopButtons.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            GrdPostFlopButtons.RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            GrdPostFlopButtons.RowDefinitions.Insert(3, new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            GrdPostFlopButtons.RowDefinitions.Insert(4, new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            GrdPostFlopButtons.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            //row 0
            btnPost1 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
                // The post-flop All In or MAX button, with the same handler as btnPre1.
                btnPost1.OnButtonClickClicked += (obj1, obj2) => CalculateBetAmountForAllIn(obj1, obj2);

            Grid.SetRow(btnPost1, 0);
            Grid.SetColumn(btnPost1, 0);
            GrdPostFlopButtons.Children.Add(btnPost1);

            //row 1
            btnPost2 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Preset rows again route to CalculateBetAmount; the ButtonType prefix 1 to 4 tells it
            // which PostRange setting a percentage preset uses.
            btnPost2.OnButtonClickClicked += (obj1, obj2) => CalculateBetAmount(obj1, obj2);

            Grid.SetRow(btnPost2, 1);
            Grid.SetColumn(btnPost2, 0);
            GrdPostFlopButtons.Children.Add(btnPost2);

            //row 2
            btnPost3 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            btnPost3.OnButtonClickClicked += (obj1, obj2) => CalculateBetAmount(obj1, obj2);

            Grid.SetRow(btnPost3, 2);
            Grid.SetColumn(btnPost3, 0);
            GrdPostFlopButtons.Children.Add(btnPost3);

            //row 3
            btnPost4 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            btnPost4.OnButtonClickClicked += (obj1, obj2) => CalculateBetAmount(obj1, obj2);

            Grid.SetRow(btnPost4, 3);
            Grid.SetColumn(btnPost4, 0);
            GrdPostFlopButtons.Children.Add(btnPost4);

            //row 4
            btnPost5 = new CSTButtonBetBar
            {
                ImageSource = "commonbgdown.png",
                ActionFontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                ButtonText = "All In",
                ButtonType = "AllIn"
            };
            // As with btnPre5, the All In text and type stay only until ChangeBetBarValues matches
            // PostFlopBtn1 to one of its kinds.
            btnPost5.OnButtonClickClicked += (obj1, obj2) => CalculateBetAmount(obj1, obj2);

            Grid.SetRow(btnPost5, 4);
            Grid.SetColumn(btnPost5, 0);
            GrdPostFlopButtons.Children.Add(btnPost5);
            // The first child of the column, placed above the pre-flop grid.
            ChildStackLayout.Children.Add(GrdPostFlopButtons);
        }

        //Toggle item
        private void ToggleItemTapped()
        {
            // Opens the grid for the current Betbar_IsPreFlop value if its Opacity is 0, and
            // closes it otherwise. Opening sets the slider's Opacity to 1 and spins the icon from
            // 0 to 180 degrees; closing sets the slider to 0 and spins the icon from 180 to 360.
            try
            {
                if (!Betbar_IsPreFlop)
                {
                    // Hiding the other grid with IsVisible means a grid left open from the other
                    // state cannot show alongside this one.
                    GrdPreFlopButtons.IsVisible = false;
                    GrdPostFlopButtons.IsVisible = true;

                    // Opacity, not IsVisible, carries the open state. ResetBetbar sets it to 0 so
                    // that the next call opens the grid.
                    if (GrdPostFlopButtons.Opacity == 0)
                    {
                        betbar.Opacity = 1;

                        // Animate runs from 1 to 0 at rate 1 over 1 ms, but the callback ignores
                        // the animated value and writes the final opacity, so the change is
                        // effectively immediate.
                        GrdPostFlopButtons.Animate("PostFlop", d => GrdPostFlopButtons.Opacity = 1, 1, 0, 1, 1);
                        // Rotation is animated at rate 16 over 250 ms.
                        imgToggle.Animate("ToggleAnimate", v => imgToggle.Rotation = v, 0, 180, 16, 250);
                    }
                    else
                    {
                        betbar.Opacity = 0;
                        GrdPostFlopButtons.Animate("PostFlop", d => GrdPostFlopButtons.Opacity = 0, 1, 0, 1, 1);
                        // Stops at 360, which looks the same as 0, so the next opening spin from 0
                        // shows no jump.
                        imgToggle.Animate("ToggleAnimate1", v => imgToggle.Rotation = v, 180, 360, 16, 250);
                    }
                }
                else
                {
                    // Same logic as the post-flop branch, with the two grids' roles swapped.
                    GrdPostFlopButtons.IsVisible = false;
                    GrdPreFlopButtons.IsVisible = true;

                    if (GrdPreFlopButtons.Opacity == 0)
                    {
                        betbar.Opacity = 1;
                        GrdPreFlopButtons.Animate("PreFlop", d => GrdPreFlopButtons.Opacity = 1, 1, 0, 1, 1);
                        imgToggle.Animate("ToggleAnimate", v => imgToggle.Rotation = v, 0, 180, 16, 250);
                    }
                    else
                    {
                        betbar.Opacity = 0;
                        GrdPreFlopButtons.Animate("PostFlop", d => GrdPreFlopButtons.Opacity = 0, 1, 0, 1, 1);
                        imgToggle.Animate("ToggleAnimate1", v => imgToggle.Rotation = v, 180, 360, 16, 250);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is only written to the trace log; the tap then has no further
                // effect.
                ModCommon.TraceLog("Error CSTBetBarControl TapGestureRecognizer_Tapped " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        //reset betbar
        public void ResetBetbar()
        {
            // Clears the control's own GestureRecognizers, sets the slider's NormalizedValue to 0
            // and closes both grids. The slider's Opacity and the icon's rotation are left as they
            // are. Because both grids are now at Opacity 0, the ToggleItemTapped at the end of the
            // next ChangeBetBarValues opens the matching grid.
            try
            {
                this.GestureRecognizers.Clear();
                betbar.NormalizedValue = 0;
                GrdPreFlopButtons.Animate("PreFlop", d => GrdPreFlopButtons.Opacity = 0, 1, 0, 1, 1);
                GrdPostFlopButtons.Animate("PostFlop", d => GrdPostFlopButtons.Opacity = 0, 1, 0, 1, 1);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(" Error Betbarcontrol ResetBetbar" + ex.Message);
            }
        }
        
        /// <summary>
        /// Change Betbar Values
        /// </summary>
        public void ChangeBetBarValues(string ActionType, string objActionValues, string potValue, bool ispreflop, double BigBlind,string stakeType,string PlayerCredit)
        {
            try
            {
                // These fields are zeroed before parsing. If potValue fails to parse, PotVal stays
                // 0 while Betbar_IsPreFlop and action already hold the new values and BB still
                // holds the old one.
                minValue = 0;
                playerCredit = 0;
                PotVal = 0;
                maxValue = 0;
                Betbar_IsPreFlop = ispreflop;
                action = ActionType;
                PotVal = (float)Convert.ToDouble(potValue);
                BB = BigBlind;
                playerCredit = (float)Convert.ToDouble(PlayerCredit);

                // Everything below runs later on the UI thread, after this method has returned, so
                // its exceptions reach the inner catch, not the outer one. Button handlers see the
                // new PotVal, BB and action at once, but see the new slider limits, minValue and
                // maxValue only after this block runs.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // BL hides the whole control and skips all remaining steps, including the
                        // final toggle.
                        if (stakeType == "BL")
                        {
                            this.IsVisible = false;
                            return;
                        }
                        else
                        {
                            // PL labels both row-0 buttons MAX, and any other stake type labels
                            // them All In. Either way, pressing them sets the slider to its
                            // maximum.
                            if (stakeType == "PL")
                            {
                                btnPre1.ButtonText = "MAX";
                                btnPost1.ButtonText = "MAX";
                            }
                            else
                            {
                                btnPre1.ButtonText = "All In";
                                btnPost1.ButtonText = "All In";
                            }

                            this.IsVisible = true;

                            //Bet bar
                            if (objActionValues != null)
                            {
                                // The last comma-separated entry becomes the maximum, and
                                // UpperValue is pinned to it. For example, "10,20,400" gives a top
                                // of 400.
                                betbar.MaximumValue = (float)Convert.ToDouble(objActionValues.Split(',').Last());
                                betbar.UpperValue = (float)Convert.ToDouble(objActionValues.Split(',').Last());
                            }

                            var actionvalues = objActionValues.Split(',');

                            // F,K,R and F,K,B take the first entry as the minimum and starting
                            // lower value; F,L,R takes the second. With "10,20,400" that is 10 or
                            // 20. Any other ActionType leaves the minimum as the previous call set
                            // it.
                            switch (ActionType)
                            {
                                case "F,K,R":
                                    if (actionvalues.Length > 0)
                                    {
                                        betbar.MinimumValue = (float)Convert.ToDouble(actionvalues[0]);
                                        betbar.LowerValue = (float)Convert.ToDouble(actionvalues[0]);
                                    }
                                    break;

                                case "F,L,R":
                                    if (actionvalues.Length > 1)
                                    {
                                        betbar.MinimumValue = (float)Convert.ToDouble(actionvalues[1]);
                                        betbar.LowerValue = (float)Convert.ToDouble(actionvalues[1]);
                                    }
                                    break;

                                case "F,L":
                                    // Unlike BL, F,L hides the control but still runs the
                                    // remaining steps, including the button setup and
                                    // ToggleItemTapped.
                                    this.IsVisible = false;
                                    break;

                                case "F,K,B":
                                    if (actionvalues.Length > 0)
                                    {
                                        betbar.MinimumValue = (float)Convert.ToDouble(actionvalues[0]);
                                        betbar.LowerValue = (float)Convert.ToDouble(actionvalues[0]);
                                    }
                                    break;
                            }

                            //step Val;
                            betbar.StepValue = (float)BB;

                            // These snapshots are taken after the limits are written, so the
                            // dimming checks below compare preset amounts with this turn's range.
                            minValue = betbar.MinimumValue;
                            maxValue = betbar.MaximumValue;
                    
                            // In the pre-flop branch, each of PreFlopBtn1 to PreFlopBtn4
                            // configures one button, from the bottom row btnPre5 up to btnPre2.
                            // Big Blind shows PreRange times BB. Disable hides the button. Min
                            // shows a button that jumps to the slider minimum. Any other setting
                            // leaves the button as the last call left it.
                            if (Betbar_IsPreFlop)
                            {

                                switch (SettingsImplementationChanges.PreFlopBtn1)
                                {
                                    case "Big Blind":
                                        btnPre5.ButtonText = SettingsImplementationChanges.PreRange1 + " BB";
                                        btnPre5.IsVisible = true;
                                        // ButtonType holds a slot and a kind separated by a comma.
                                        // CalculateBetAmount splits it and uses the slot to pick
                                        // the same PreRange setting again.
                                        btnPre5.ButtonType = "1" + "," + "BB";
                                        btnPre5.Opacity = 1;
                                        btnPre5.IsEnabled = true;
                                        // With BB 2 and PreRange1 2.5 this is 5. The same
                                        // expression is recomputed in CalculateBetAmount when the
                                        // button is pressed.
                                        var dBtn1 = Convert.ToDouble(BB * (float)Convert.ToDouble(SettingsImplementationChanges.PreRange1));
                                        // The button stays enabled only when the amount lies
                                        // within minValue to maxValue, bounds included. With a
                                        // minimum of 6, the 5 above would be dimmed to 0.5 and
                                        // disabled.
                                        if (dBtn1 < minValue)
                                        {
                                            btnPre5.Opacity = 0.5;
                                            btnPre5.IsEnabled = false;
                                        }
                                        else if (dBtn1 > maxValue)
                                        {
                                            btnPre5.Opacity = 0.5;
                                            btnPre5.IsEnabled = false;
                                        }
                                        break;

                                    case "Disable":
                                        btnPre5.ButtonText = SettingsImplementationChanges.PreRange1 + " BB";
                                        btnPre5.ButtonType = "Disable";
                                        btnPre5.IsVisible = false;
                                        break;
                                    // Min does not reset Opacity or IsEnabled, so the button keeps
                                    // whatever state an earlier Big Blind setup gave it.
                                    case "Min":
                                        btnPre5.ButtonText = "Min";
                                        btnPre5.ButtonType = "1,Min";
                                        btnPre5.IsVisible = true;
                                        break;
                                    default:
                                        break;
                                }

                                //info btn 4
                                switch (SettingsImplementationChanges.PreFlopBtn2)
                                {
                                    case "Big Blind":
                                          // Same rules as btnPre5, but driven by PreFlopBtn2 and
                                          // PreRange2 with slot 2.
                                          btnPre4.ButtonText = SettingsImplementationChanges.PreRange2 + " BB";
                                        btnPre4.IsVisible = true;
                                        btnPre4.ButtonType = "2" + "," + "BB";
                                        btnPre4.Opacity = 1;
                                        btnPre4.IsEnabled = true;
                                        var dBtn2 = Convert.ToDouble(BB * (float)Convert.ToDouble(SettingsImplementationChanges.PreRange2));
                                        if (dBtn2 < minValue)
                                        {
                                            btnPre4.Opacity = 0.5;
                                            btnPre4.IsEnabled = false;
                                        }
                                        else if (dBtn2 > maxValue)
                                        {
                                            btnPre4.Opacity = 0.5;
                                            btnPre4.IsEnabled = false;
                                        }
                                        break;

                                    case "Disable":
                                        btnPre4.ButtonText = SettingsImplementationChanges.PreRange2 + " BB";
                                        btnPre4.ButtonType = "Disable";
                                        btnPre4.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPre4.ButtonText = "Min";
                                        btnPre4.ButtonType = "2,Min";
                                        btnPre4.IsVisible = true;
                                        break;
                                    default:
                                        break;
                                }

                                //info btn 3
                                switch (SettingsImplementationChanges.PreFlopBtn3)
                                {
                                    case "Big Blind":
                                        // Driven by PreFlopBtn3 and PreRange3 with slot 3.
                                        btnPre3.ButtonText = SettingsImplementationChanges.PreRange3 + " BB";
                                        btnPre3.IsVisible = true;
                                        btnPre3.ButtonType = "3" + "," + "BB";
                                        btnPre3.Opacity = 1;
                                        btnPre3.IsEnabled = true;
                                        var dBtn3 = Convert.ToDouble(BB * (float)Convert.ToDouble(SettingsImplementationChanges.PreRange3));
                                        if (dBtn3 < minValue)
                                        {
                                            btnPre3.Opacity = 0.5;
                                            btnPre3.IsEnabled = false;
                                        }
                                        else if (dBtn3 > maxValue)
                                        {
                                            btnPre3.Opacity = 0.5;
                                            btnPre3.IsEnabled = false;
                                        }
                                        break;

                                    case "Disable":
                                        btnPre3.ButtonText = SettingsImplementationChanges.PreRange3 + " BB";
                                        btnPre3.ButtonType = "Disable";
                                        btnPre3.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPre3.ButtonText = "Min";
                                        btnPre3.ButtonType = "3,Min";
                                        btnPre3.IsVisible = true;
                                        break;
                                    default:
                                        break;
                                }

                                //info btn 2
                                switch (SettingsImplementationChanges.PreFlopBtn4)
                                {
                                    case "Big Blind":
                                        // Driven by PreFlopBtn4 and PreRange4 with slot 4; btnPre2
                                        // is the top preset row.
                                        btnPre2.ButtonText = SettingsImplementationChanges.PreRange4 + " BB";
                                        btnPre2.IsVisible = true;
                                        btnPre2.ButtonType = "4" + "," + "BB";
                                        btnPre2.Opacity = 1;
                                        btnPre2.IsEnabled = true;
                                        var dBtn4 = Convert.ToDouble(BB * (float)Convert.ToDouble(SettingsImplementationChanges.PreRange4));
                                        if (dBtn4 < minValue)
                                        {
                                            btnPre2.Opacity = 0.5;
                                            btnPre2.IsEnabled = false;
                                        }
                                        else if (dBtn4 > maxValue)
                                        {
                                            btnPre2.Opacity = 0.5;
                                            btnPre2.IsEnabled = false;
                                        }
                                        break;

                                    case "Disable":
                                        btnPre2.ButtonText = SettingsImplementationChanges.PreRange4  +" BB";
                                        btnPre2.ButtonType = "Disable";
                                        btnPre2.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPre2.ButtonText = "Min";
                                        btnPre2.ButtonType = "4,Min";
                                        btnPre2.IsVisible = true;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                // In the post-flop branch, PostFlopBtn1 to PostFlopBtn4 configure
                                // btnPost5 up to btnPost2. The pot kinds use fixed fractions 0.50,
                                // 0.66 and 0.75 of PotVal, and % of Pot uses PostRange divided by
                                // 100; each button is dimmed and disabled outside minValue to
                                // maxValue. With a pot of 90 these give 45, 59.4 and 67.5, and a
                                // PostRange of 40 gives 36. Post1 is reused as scratch across all
                                // four switches.
                                double Post1 = 0;
                                //info btn 5
                                switch (SettingsImplementationChanges.PostFlopBtn1)
                                {
                                    // Disable only rewrites the text and hides the button;
                                    // ButtonType keeps its previous value.
                                    case "Disable":
                                        btnPost5.ButtonText = SettingsImplementationChanges.PostRange1 + " Pt";
                                        btnPost5.IsVisible = false;
                                        break;
                                    // Min leaves Opacity and IsEnabled as they were before this
                                    // call.
                                    case "Min":
                                        btnPost5.ButtonText = "Min";
                                        btnPost5.ButtonType = "1,Min";
                                        btnPost5.IsVisible = true;
                                        break;
                                    case "1/2 Pot":
                                        btnPost5.ButtonText = "1/2 Pt";
                                        btnPost5.ButtonType = "1" + "," + "1/2";
                                        btnPost5.IsVisible = true;
                                        btnPost5.Opacity = 1;
                                        btnPost5.IsEnabled = true;
                                        // Pot 90 gives 45. If the range is 50 to 400, 45 is below
                                        // the minimum, so the button is dimmed and disabled.
                                        Post1 = Convert.ToDouble(PotVal * 0.50);
                                        if (Post1 < minValue)
                                        {
                                            btnPost5.Opacity = 0.5;
                                            btnPost5.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost5.Opacity = 0.5;
                                            btnPost5.IsEnabled = false;
                                        }
                                        break;
                                    case "2/3 Pot":
                                        btnPost5.ButtonText = "2/3 Pt";
                                        btnPost5.ButtonType = "1" + "," + "2/3";
                                        btnPost5.IsVisible = true;
                                        btnPost5.Opacity = 1;
                                        btnPost5.IsEnabled = true;
                                        // Two thirds is taken as 0.66 here and in
                                        // CalculateBetAmount, so the dimming check and the amount
                                        // set on press agree; both places must change together.
                                        Post1 = Convert.ToDouble(PotVal * 0.66);

                                        if (Post1 < minValue)
                                        {
                                            btnPost5.Opacity = 0.5;
                                            btnPost5.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost5.Opacity = 0.5;
                                            btnPost5.IsEnabled = false;
                                        }
                                        break;
                                    case "3/4 Pot":
                                        btnPost5.ButtonText = "3/4 Pt";
                                        btnPost5.ButtonType = "1" + "," + "3/4";
                                        btnPost5.IsVisible = true;
                                        btnPost5.Opacity = 1;
                                        btnPost5.IsEnabled = true;
                                        Post1 = Convert.ToDouble(PotVal * 0.75);

                                        if (Post1 < minValue)
                                        {
                                            btnPost5.Opacity = 0.5;
                                            btnPost5.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost5.Opacity = 0.5;
                                            btnPost5.IsEnabled = false;
                                        }
                                        break;
                                    case "% of Pot":
                                        btnPost5.ButtonText = SettingsImplementationChanges.PostRange1 + "% Pt";
                                        btnPost5.ButtonType = "1" + "," + "%";
                                        btnPost5.IsVisible = true;
                                        btnPost5.Opacity = 1;
                                        btnPost5.IsEnabled = true;
                                        // PostRange1 is read as a whole percentage: 40 becomes 0.4
                                        // of the pot.
                                        float perVal = (float)Convert.ToDouble(SettingsImplementationChanges.PostRange1);
                                        Post1 = Convert.ToDouble(PotVal * (perVal / 100));

                                        if (Post1 < minValue)
                                        {
                                            btnPost5.Opacity = 0.5;
                                            btnPost5.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost5.Opacity = 0.5;
                                            btnPost5.IsEnabled = false;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                //info btn 4
                                switch (SettingsImplementationChanges.PostFlopBtn2)
                                {
                                    case "Disable":
                                        // Slot 2, using PostFlopBtn2 and PostRange2, with the same
                                        // rules as btnPost5.
                                        btnPost4.ButtonText = SettingsImplementationChanges.PostRange2 + " Pt" ;
                                        btnPost4.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPost4.ButtonText = "Min";
                                        btnPost4.ButtonType = "2,Min";
                                        btnPost4.IsVisible = true;
                                        break;
                                    case "1/2 Pot":
                                        btnPost4.ButtonText = "1/2 Pt";
                                        btnPost4.ButtonType = "2" + "," + "1/2";
                                        btnPost4.IsVisible = true;
                                        btnPost4.Opacity = 1;
                                        btnPost4.IsEnabled = true;
                                        Post1 = Convert.ToDouble(PotVal * 0.50);
                                        if (Post1 < minValue)
                                        {
                                            btnPost4.Opacity = 0.5;
                                            btnPost4.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost4.Opacity = 0.5;
                                            btnPost4.IsEnabled = false;
                                        }
                                        break;
                                    case "2/3 Pot":
                                        btnPost4.ButtonText = "2/3 Pt";
                                        btnPost4.ButtonType = "2" + "," + "2/3";
                                        btnPost4.IsVisible = true;
                                        btnPost4.Opacity = 1;
                                        btnPost4.IsEnabled = true;
                                        Post1 = Convert.ToDouble(PotVal * 0.66);
                                        if (Post1 < minValue)
                                        {
                                            btnPost4.Opacity = 0.5;
                                            btnPost4.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost4.Opacity = 0.5;
                                            btnPost4.IsEnabled = false;
                                        }
                                        break;
                                    case "3/4 Pot":
                                        btnPost4.ButtonText = "3/4 Pt";
                                        btnPost4.ButtonType = "2" + "," + "3/4";
                                        btnPost4.IsVisible = true;
                                        btnPost4.Opacity = 1;
                                        btnPost4.IsEnabled = true;
                                        Post1 = Convert.ToDouble(PotVal * 0.75);
                                        if (Post1 < minValue)
                                        {
                                            btnPost4.Opacity = 0.5;
                                            btnPost4.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost4.Opacity = 0.5;
                                            btnPost4.IsEnabled = false;
                                        }
                                        break;
                                    case "% of Pot":
                                        btnPost4.ButtonText = SettingsImplementationChanges.PostRange2 + "% Pt";
                                        btnPost4.ButtonType = "2" + "," + "%";
                                        btnPost4.IsVisible = true;
                                        btnPost4.Opacity = 1;
                                        btnPost4.IsEnabled = true;
                                        float perVal = (float)Convert.ToDouble(SettingsImplementationChanges.PostRange2);
                                        Post1 = Convert.ToDouble(PotVal * (perVal / 100));

                                        if (Post1 < minValue)
                                        {
                                            btnPost4.Opacity = 0.5;
                                            btnPost4.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost4.Opacity = 0.5;
                                            btnPost4.IsEnabled = false;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                //info btn 3
                                switch (SettingsImplementationChanges.PostFlopBtn3)
                                {
                                    case "Disable":
                                        // Slot 3, using PostFlopBtn3 and PostRange3.
                                        btnPost3.ButtonText = SettingsImplementationChanges.PostRange3 + " Pt";
                                        btnPost3.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPost3.ButtonText = "Min";
                                        btnPost3.ButtonType = "3,Min";
                                        btnPost3.IsVisible = true;
                                        break;
                                    case "1/2 Pot":
                                        btnPost3.ButtonText = "1/2 Pt";
                                        btnPost3.ButtonType = "3" + "," + "1/2";
                                        btnPost3.IsVisible = true;
                                        btnPost3.Opacity = 1;
                                        btnPost3.IsEnabled = true;
                                        Post1 = Convert.ToDouble(PotVal * 0.50);
                                        if (Post1 < minValue)
                                        {
                                            btnPost3.Opacity = 0.5;
                                            btnPost3.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost3.Opacity = 0.5;
                                            btnPost3.IsEnabled = false;
                                        }
                                        break;
                                    case "2/3 Pot":
                                        btnPost3.ButtonText = "2/3 Pt";
                                        btnPost3.ButtonType = "3" + "," + "2/3";
                                        btnPost3.IsVisible = true;
                                        btnPost3.Opacity = 1;
                                        btnPost3.IsEnabled = true;
                                        Post1 = Convert.ToDouble(PotVal * 0.66);

                                        if (Post1 < minValue)
                                        {
                                            btnPost3.Opacity = 0.5;
                                            btnPost3.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost3.Opacity = 0.5;
                                            btnPost3.IsEnabled = false;
                                        }
                                        break;
                                    case "3/4 Pot":
                                        btnPost3.ButtonText = "3/4 Pt";
                                        btnPost3.ButtonType = "3" + "," + "3/4";
                                        btnPost3.IsVisible = true;
                                        btnPost3.Opacity = 1;
                                        btnPost3.IsEnabled = true;
                                        Post1 = Convert.ToDouble(PotVal * 0.75);

                                        if (Post1 < minValue)
                                        {
                                            btnPost3.Opacity = 0.5;
                                            btnPost3.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost3.Opacity = 0.5;
                                            btnPost3.IsEnabled = false;
                                        }
                                        break;
                                    case "% of Pot":
                                        btnPost3.ButtonText = SettingsImplementationChanges.PostRange3 + "% Pt";
                                        btnPost3.ButtonType = "3" + "," + "%";
                                        btnPost3.IsVisible = true;
                                        btnPost3.Opacity = 1;
                                        btnPost3.IsEnabled = true;
                                        float perVal = (float)Convert.ToDouble(SettingsImplementationChanges.PostRange3);
                                        Post1 = Convert.ToDouble(PotVal * (perVal / 100));

                                        if (Post1 < minValue)
                                        {
                                            btnPost3.Opacity = 0.5;
                                            btnPost3.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost3.Opacity = 0.5;
                                            btnPost3.IsEnabled = false;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                //info btn 2
                                switch (SettingsImplementationChanges.PostFlopBtn4)
                                {
                                    case "Disable":
                                        // Slot 4, using PostFlopBtn4 and PostRange4; btnPost2 is
                                        // the top preset row.
                                        btnPost2.ButtonText = SettingsImplementationChanges.PostRange4 + " Pt";
                                        btnPost2.IsVisible = false;
                                        break;
                                    case "Min":
                                        btnPost2.ButtonText = "Min";
                                        btnPost2.ButtonType = "4,Min";
                                        btnPost2.IsVisible = true;
                                        break;
                                    case "1/2 Pot":
                                        btnPost2.ButtonText = "1/2 Pt";
                                        btnPost2.ButtonType = "4" + "," + "1/2";
                                        btnPost2.IsVisible = true;
                                        btnPost2.Opacity = 1;
                                        btnPost2.IsEnabled = true;
                                        Post1 = Convert.ToDouble(PotVal * 0.50);
                                        if (Post1 < minValue)
                                        {
                                            btnPost2.Opacity = 0.5;
                                            btnPost2.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost2.Opacity = 0.5;
                                            btnPost2.IsEnabled = false;
                                        }
                                        break;
                                    case "2/3 Pot":
                                        btnPost2.ButtonText = "2/3 Pt";
                                        btnPost2.ButtonType = "4" + "," + "2/3";
                                        btnPost2.IsVisible = true;
                                        btnPost2.Opacity = 1;
                                        btnPost2.IsEnabled = true;
                                        Post1 = Convert.ToDouble(PotVal * 0.66);

                                        if (Post1 < minValue)
                                        {
                                            btnPost2.Opacity = 0.5;
                                            btnPost2.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost2.Opacity = 0.5;
                                            btnPost2.IsEnabled = false;
                                        }
                                        break;
                                    case "3/4 Pot":
                                        btnPost2.ButtonText = "3/4 Pt";
                                        btnPost2.ButtonType = "4" + "," + "3/4";
                                        btnPost2.IsVisible = true;
                                        btnPost2.Opacity = 1;
                                        btnPost2.IsEnabled = true;
                                        Post1 = Convert.ToDouble(PotVal * 0.75);

                                        if (Post1 < minValue)
                                        {
                                            btnPost2.Opacity = 0.5;
                                            btnPost2.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost2.Opacity = 0.5;
                                            btnPost2.IsEnabled = false;
                                        }
                                        break;
                                    case "% of Pot":
                                        btnPost2.ButtonText = SettingsImplementationChanges.PostRange4 + "% Pt";
                                        btnPost2.ButtonType = "4" + "," + "%";
                                        btnPost2.IsVisible = true;
                                        btnPost2.Opacity = 1;
                                        btnPost2.IsEnabled = true;
                                        float perVal = (float)Convert.ToDouble(SettingsImplementationChanges.PostRange4);
                                        Post1 = Convert.ToDouble(PotVal * (perVal / 100));

                                        if (Post1 < minValue)
                                        {
                                            btnPost2.Opacity = 0.5;
                                            btnPost2.IsEnabled = false;
                                        }
                                        else if (Post1 > maxValue)
                                        {
                                            btnPost2.Opacity = 0.5;
                                            btnPost2.IsEnabled = false;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                               

                            }
                            // Opens the matching grid if it is closed and closes it if it is
                            // already open. Two calls in a row without ResetBetbar in between
                            // therefore leave the panel closed.
                            ToggleItemTapped();
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("BetBarControl ChangeBetBarValues[INNER] : " + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                // Catches only failures in the synchronous part, i.e. parsing, before the UI block
                // is queued.
                ModCommon.TraceLog("BetBarControl ChangeBetBarValues : " + ex.Message);
            }
        }

        /// <summary>
        /// Handles rows 1 to 4 of either grid. The target is worked out again from the current BB,
        /// PotVal and settings, written to LowerValue, clamped to the slider's live limits, and
        /// then reported through OnBetbarValueChange.
        /// </summary>
        private void CalculateBetAmount(string ButtonType, double ButtonValue)
        {
            try
            {
                // Marks the change as coming from a button. The slider handler sets this flag to
                // true on drags.
                AnimationCLS.ifBetBarThumbScrolled = false;
                // Starting from minValue means a kind that matches no branch leaves the slider
                // where it is. The clamp then normally takes the last branch and reports the
                // current LowerValue.
                double Post1 = minValue;
                if (Betbar_IsPreFlop)
                { 
                    // A ButtonType without a comma has no element 1, so the indexing below throws
                    // and the catch at the end logs it.
                    var myString1 = ButtonType.Split(',');

                    if (myString1[1] == "BB")
                    {
                        if (myString1[0] == "4")
                        {
                            // Slot 4 with BB 2 and PreRange4 3 gives 6.
                            Post1 = Convert.ToDouble(BB * (float)Convert.ToDouble(SettingsImplementationChanges.PreRange4));
                            betbar.LowerValue = (float)Post1;
                        }
                        else if (myString1[0] == "3")
                        {
                            Post1 = Convert.ToDouble(BB * (float)Convert.ToDouble(SettingsImplementationChanges.PreRange3));
                            betbar.LowerValue = (float)Post1;
                        }
                        else if (myString1[0] == "2")
                        {
                            Post1 = Convert.ToDouble(BB * (float)Convert.ToDouble(SettingsImplementationChanges.PreRange2));
                            betbar.LowerValue = (float)Post1;
                        }
                        else if (myString1[0] == "1")
                        {
                            Post1 = Convert.ToDouble(BB * (float)Convert.ToDouble(SettingsImplementationChanges.PreRange1));
                            betbar.LowerValue = (float)Post1;
                        }
                    }
                    else if (myString1[1] == "Min")
                    {
                        // Min jumps to the slider's current minimum, for example 20 for F,L,R with
                        // "10,20,400".
                        Post1 = betbar.MinimumValue;
                        betbar.LowerValue = (float)Post1;
                    }
                }
                else
                {
                    var myString1 = ButtonType.Split(',');

                    // These are separate ifs rather than else-ifs, but a ButtonType carries only
                    // one kind, so at most one matches. For the fixed fractions the slot number is
                    // ignored.
                    if (myString1[1] == "1/2")
                    {
                        // Pot 90 gives 45; the multipliers mirror those used to dim the buttons in
                        // ChangeBetBarValues.
                        Post1 = Convert.ToDouble(PotVal * 0.50);
                        betbar.LowerValue = (float)Post1;
                    }
                    if (myString1[1] == "2/3")
                    {
                        Post1 = Convert.ToDouble(PotVal * 0.66);
                        betbar.LowerValue = (float)Post1;
                    }
                    if (myString1[1] == "3/4")
                    {
                        Post1 = Convert.ToDouble(PotVal * 0.75);
                        betbar.LowerValue = (float)Post1;
                    }
                    if (myString1[1] == "%")
                    {
                        float perVal = 0;
                        // Only % uses the slot, to pick which PostRange setting holds the
                        // percentage. A slot outside 1 to 4 leaves perVal at 0, giving a target of
                        // 0, which the clamp below raises to the minimum.
                        if (myString1[0] == "4")
                        {
                           perVal = (float)Convert.ToDouble(SettingsImplementationChanges.PostRange4);
                         
                        }
                        else if (myString1[0] == "3")
                        {
                            perVal = (float)Convert.ToDouble(SettingsImplementationChanges.PostRange3);
                        }
                        else if (myString1[0] == "2")
                        {
                            perVal = (float)Convert.ToDouble(SettingsImplementationChanges.PostRange2);
                        }
                        else if (myString1[0] == "1")
                        {
                            perVal = (float)Convert.ToDouble(SettingsImplementationChanges.PostRange1);
                        }
                        Post1 = Convert.ToDouble(PotVal * (perVal / 100));
                        betbar.LowerValue = (float)Post1;
                    }
                    if (myString1[1] == "Min")
                    {
                        Post1 = betbar.MinimumValue;
                        betbar.LowerValue = (float)Post1;
                    }
                }
                // Clamps against the slider's current limits, not the minValue and maxValue
                // snapshots. For example, a target of 6 with a minimum of 10 becomes 10. Each path
                // raises the event exactly once, with LowerValue as it stands after the write.
                if (Post1 < (betbar.MinimumValue))
                {
                    Post1 = (float)Convert.ToDouble(betbar.MinimumValue);
                    betbar.LowerValue = (float)Post1;
                    OnBetbarValueChange(action, betbar.LowerValue);
                }
                else if (Post1 > (betbar.MaximumValue))
                {
                    Post1 = (float)Convert.ToDouble(betbar.MaximumValue);
                    betbar.LowerValue = (float)Post1;
                    OnBetbarValueChange(action, betbar.LowerValue);
                }
                else { OnBetbarValueChange(action, betbar.LowerValue); }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("BetBarControl CalculateBetAmount : " + ex.Message);
            }
        }

        /// <summary>
        /// Row-0 handler for both grids. It sets LowerValue to the slider maximum, for example 400,
        /// and raises the event; no clamp is needed because the value is the maximum itself.
        /// </summary>
        private void CalculateBetAmountForAllIn(string ButtonType, double ButtonValue)
        {
            try
            {
                // Marks the change as coming from a button, as in CalculateBetAmount.
                AnimationCLS.ifBetBarThumbScrolled = false;
                float Post1 = (float)Convert.ToDouble(betbar.MaximumValue);
                betbar.LowerValue = Post1;
                OnBetbarValueChange(action, betbar.LowerValue);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("BetBarControl CalculateBetAmountForAllIn : " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards drags: it marks ifBetBarThumbScrolled true and raises OnBetbarValueChange with
        /// the new lower value and the current action. A sender that is not the slider type throws
        /// InvalidCastException in the cast, and the catch logs it.
        /// </summary>
        private void CSTRangeSliderCommon_LowerValueChanged(object sender, EventArgs e)
        {
            try
            {
                UtilityClasses.CSTRangeSliderCommon range = (UtilityClasses.CSTRangeSliderCommon)sender;
                AnimationCLS.ifBetBarThumbScrolled = true;
                float Post1 = (float)Convert.ToDouble(range.LowerValue);
               
                OnBetbarValueChange(action, Post1);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("betbar CSTRangeSliderCommon_LowerValueChanged : " + ex.Message);
            }
        }
        /// <summary>
        /// Calls the public Dispose, which runs Dispose(true) and so releases the handle even when
        /// reached from finalization.
        /// </summary>
        ~CSTGameTableBetBarControl()
        {
            Dispose();
        }
        public void Dispose()
        {
            Dispose(true);
            // Once disposal has run, the finalizer is no longer needed, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes every call after the first do nothing. Only the handle field is
        /// released, and only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
                return;

            if (disposing)
                this.handle.Dispose();

            this.disposed = true;
        }
        private bool disposed = false;
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle set to true; it is the only object that Dispose
        /// releases.
        /// </summary>
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);
    }
}
