/*
 * Builds a tap-driven menu for a game table: a 4x4 grid of icon and blank images over a background
 * image, placed in the middle row of a dimmed, full-screen outer grid. Each icon's tap raises
 * OnNewSliderClicked with a fixed upper-case key such as "STATS" or "CASHIER", blank cells raise
 * "Blank", and the centre button closes the menu, raising "SliderClose" once the shrink animation
 * ends. ShowHideMenuControl scales the inner grid in or out and swaps which of two stacked sit-out
 * images is opaque, keeping IsSitout in step. The _userTapped flag, set by SliderOpenClose and
 * cleared by the close paths, blocks repeated opens. Hosts can enable or disable the hand-history
 * and reload icons from any thread, because those methods post their changes to the main thread.
 */
using System;
using System.Threading.Tasks;
using ZenraVel.UtilityClasses;
using Xamarin.Forms;

namespace ZenraVel.Views.GameTables.SubViews
{
    /// <summary>
    /// Derives from Grid so a host can lay it over the table; the outer grid only positions and
    /// dims around the fixed-size inner menu grid.
    /// </summary>
    public class CSTGameTableMenuControl : Grid, IDisposable
    {
        #region Variable Declaration
        /// <summary>
        /// Inner 4x4 menu grid; its Scale and IsVisible are what the show and hide paths animate,
        /// while the outer grid and its background stay in place.
        /// </summary>
        Grid grdSliderControl;
        private Image BgImage;
        private Image icon_stats;
        private Image icon_reload;
        private Image blank1;
        private Image blank2;
        private Image icon_settings;
        private Image icon_info;
        private Image blank3;
        private Image blank4;
        private Image icon_cashier;
        private Image icon_visualizer;
        private Image blank5;
        private Image blank6;
        private Image icon_hand_details;
        private Image icon_sitout;
        private Image icon_sitout_disabled;
        private Image blank7;
        private Image blank8;
        private Image panel_btn;
        /// <summary>
        /// Last sit-out state given to ShowHideMenuControl; OnGridTap and SliderOpenClose pass it
        /// back in, so opening or closing keeps the current sit-out icon.
        /// </summary>
        public bool IsSitout;
        /// <summary>
        /// A single recognizer instance is shared by all eight blank images, so each of them routes
        /// to BlankImageTapped.
        /// </summary>
        TapGestureRecognizer blankTapGesture;
        /// <summary>
        /// Set when SliderOpenClose runs and cleared only by the hide branch of ShowHideMenuControl
        /// or by CloseSliderWithoutAnimation; while set, SliderOpenClose returns at once.
        /// </summary>
        bool _userTapped = false;
        #endregion

        /// <summary>
        /// Carries a string key naming the tapped item; every tap handler in this class and the
        /// close animation raise it directly.
        /// </summary>
        public event SliderControlMenuClickEvent OnNewSliderClicked;
        public CSTGameTableMenuControl()
        {
            // AddParentGrid must run first because it creates grdSliderControl, which
            // InitializeControls fills.
            AddParentGrid();
            InitializeControls();
            // Grid.Children.Add takes column then row, so the menu sits in column 0, row 1, the
            // 30-star middle row.
            Children.Add(grdSliderControl, 0, 1);
            // Xamarin's eight-digit hex form puts alpha first, so the full-screen grid gets a
            // partly transparent dark overlay behind the menu.
            BackgroundColor = Color.FromHex("#9907080A");
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
        }
        public void AddParentGrid()
        {
            // Star heights split the space proportionally; on a 1000-unit-tall host the rows get
            // 600, 300 and 100 units.
            RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });
            RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            // Fixed 250x200 request, centred within the middle row, so the menu keeps its size
            // whatever the host's dimensions.
            grdSliderControl = new Grid { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, RowSpacing = 7, ColumnSpacing = 5, HeightRequest = 200, WidthRequest = 250 };

            // Four equal star rows share the height left after spacing: (200 - 3 x 7) / 4 is about
            // 44.75 units per row; the four columns get (250 - 3 x 5) / 4 = 58.75 each.
            grdSliderControl.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            grdSliderControl.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            grdSliderControl.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            grdSliderControl.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });

            grdSliderControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grdSliderControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grdSliderControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grdSliderControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
        }

        private void InitializeControls()
        {
            blankTapGesture = new TapGestureRecognizer();
            blankTapGesture.Tapped += BlankImageTapped; ;
            // Added first so every later child draws over it; the spans below make it cover all
            // sixteen cells.
            BgImage = new Image { Source = "slider_panel_bg.png" };

            grdSliderControl.Children.Add(BgImage, 0, 0);
            Grid.SetRowSpan(BgImage, 4);
            Grid.SetColumnSpan(BgImage, 4);

            // Cell map by (column, row): row 0 holds blank1, cashier, info, blank2; row 1 reload,
            // blank3, blank4, stats; row 2 settings, blank5, blank6, visualizer; row 3 blank7,
            // sit-out, hand details, blank8.
            icon_stats = new Image { Source = "slider_icon_stats.png" };
            TapGestureRecognizer tapStatsGesture = new TapGestureRecognizer();
            tapStatsGesture.Tapped += SliderStatsClicked1; ;
            icon_stats.GestureRecognizers.Add(tapStatsGesture);
            grdSliderControl.Children.Add(icon_stats, 3, 1);

            icon_reload = new Image { Margin = 2, Source = "slider_icon_reload.png" };
            TapGestureRecognizer tapReloadGesture = new TapGestureRecognizer();
            tapReloadGesture.Tapped += SliderReloadClicked1; ;
            icon_reload.GestureRecognizers.Add(tapReloadGesture);
            grdSliderControl.Children.Add(icon_reload, 0, 1);

            // Blank images have no source; they exist only to catch taps in otherwise empty cells
            // and report them as "Blank".
            blank1 = new Image();
            blank1.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank1, 0, 0);

            blank2 = new Image();
            blank2.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank2, 3, 0);

            icon_settings = new Image { Margin = 2, Source = "slider_icon_settings.png" };
            TapGestureRecognizer tapSettingsGesture = new TapGestureRecognizer();
            tapSettingsGesture.Tapped += SliderSettingsClicked;
            icon_settings.GestureRecognizers.Add(tapSettingsGesture);
            grdSliderControl.Children.Add(icon_settings, 0, 2);

            icon_info = new Image { Margin = 2, HorizontalOptions = LayoutOptions.End, Source = "slider_icon_info.png" };
            TapGestureRecognizer tapInfoGesture = new TapGestureRecognizer();
            tapInfoGesture.Tapped += SliderInfoClicked;
            icon_info.GestureRecognizers.Add(tapInfoGesture);
            grdSliderControl.Children.Add(icon_info, 2, 0);

            blank3 = new Image();
            blank3.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank3, 1, 1);

            blank4 = new Image();
            blank4.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank4, 2, 1);

            icon_cashier = new Image { Margin = 2, HorizontalOptions = LayoutOptions.Start, Source = "slider_icon_cashier.png" };
            TapGestureRecognizer tapCashierGesture = new TapGestureRecognizer();
            tapCashierGesture.Tapped += SliderCashierClicked;
            icon_cashier.GestureRecognizers.Add(tapCashierGesture);
            grdSliderControl.Children.Add(icon_cashier, 1, 0);

            icon_visualizer = new Image { Margin = 2, Source = "slider_icon_visualizer.png" };
            TapGestureRecognizer tapVisualizerGesture = new TapGestureRecognizer();
            tapVisualizerGesture.Tapped += SliderVisualizerClicked;
            icon_visualizer.GestureRecognizers.Add(tapVisualizerGesture);
            grdSliderControl.Children.Add(icon_visualizer, 3, 2);

            blank5 = new Image();
            blank5.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank5, 1, 2);

            blank6 = new Image();
            blank6.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank6, 2, 2);

            icon_hand_details = new Image { Margin = 2, HorizontalOptions = LayoutOptions.End, Source = "slider_icon_hand_details.png" };
            TapGestureRecognizer tapHandDetailsGesture = new TapGestureRecognizer();
            tapHandDetailsGesture.Tapped += SliderHandDetailClicked;
            icon_hand_details.GestureRecognizers.Add(tapHandDetailsGesture);
            grdSliderControl.Children.Add(icon_hand_details, 2, 3);

            // The enabled and disabled sit-out images share cell (1, 3) and start at opacity 1 and
            // 0; ShowHideMenuControl swaps the opacities instead of adding or removing views.
            icon_sitout = new Image { Margin = 2, HorizontalOptions = LayoutOptions.Start, Opacity = 1, Source = "slider_icon_sitout.png" };
            TapGestureRecognizer tapSitoutGesture = new TapGestureRecognizer();
            tapSitoutGesture.Tapped += SliderSitoutClicked;
            icon_sitout.GestureRecognizers.Add(tapSitoutGesture);
            grdSliderControl.Children.Add(icon_sitout, 1, 3);
            icon_sitout_disabled = new Image { Margin = 2, HorizontalOptions = LayoutOptions.Start, Opacity = 0, Source = "slider_icon_sitout_disabled.png" };
            TapGestureRecognizer tapSitoutGestureDisable = new TapGestureRecognizer();
            // Both sit-out images use the same handler, so "SITOUT" is raised whichever of the two
            // receives the tap.
            tapSitoutGestureDisable.Tapped += SliderSitoutClicked;
            icon_sitout_disabled.GestureRecognizers.Add(tapSitoutGestureDisable);
            grdSliderControl.Children.Add(icon_sitout_disabled, 1, 3);


            blank7 = new Image();
            blank7.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank7, 0, 3);

            blank8 = new Image();
            blank8.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank8, 3, 3);

            // Spans columns 1-2 and rows 1-2, the four centre cells, and is added last so it draws
            // above blank3 to blank6; being only 55x55 and centred, it leaves parts of those blank
            // cells uncovered.
            panel_btn = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 55, WidthRequest = 55, Source = "slider_panel_btn.png" };
            TapGestureRecognizer tapCloseGesture = new TapGestureRecognizer();
            tapCloseGesture.Tapped += OnGridTap;
            panel_btn.GestureRecognizers.Add(tapCloseGesture);
            grdSliderControl.Children.Add(panel_btn, 1, 1);
            Grid.SetRowSpan(panel_btn, 2);
            Grid.SetColumnSpan(panel_btn, 2);
        }
        /// <summary>
        /// Hides the menu in two stages: a 300 ms scale-down, then, after a 300 ms delay, a
        /// one-unit animation whose callback sets IsVisible to false; it does nothing if the menu
        /// is already invisible, and it does not touch _userTapped.
        /// </summary>
        private async void CloseSliderIfOpen(object s, EventArgs e)
        {
            if (grdSliderControl.IsVisible)
            {
                // Clears the dim overlay, which no other method in this class sets back.
                BackgroundColor = Color.Transparent;
                grdSliderControl.Animate("anim1", new Animation((d) => grdSliderControl.Scale = d, 1, 0, Easing.CubicOut), 60, 300);
                await Task.Delay(300).ContinueWith((v) => grdSliderControl.Animate("GRDVISIBLE", new Animation((d) => grdSliderControl.IsVisible = false, 1, 0, Easing.CubicOut), 1, 1));
            }
        }

        /// <summary>
        /// Opens the menu when invisible and closes it otherwise; the _userTapped guard means a
        /// second call does nothing until a close path clears the flag, and any exception is
        /// swallowed.
        /// </summary>
        private void SliderOpenClose(object sender, EventArgs e)
        {
            try
            {
                if (_userTapped)
                    return;
                _userTapped = true;

                if (!grdSliderControl.IsVisible)
                {
                    ShowHideMenuControl(true, IsSitout);
                }
                else
                {
                    ShowHideMenuControl(false, IsSitout);
                }
            }
            catch (Exception)
            {
            }
        }
        private void SliderStatsClicked(object s, EventArgs e)
        {

            OnNewSliderClicked("STATS");

        }
        private void SliderReloadClicked(object s, EventArgs e)
        {
            OnNewSliderClicked("CREDIT");
        }

        /// <summary>
        /// Attached to icon_stats; raises "STATS", just like SliderStatsClicked.
        /// </summary>
        private void SliderStatsClicked1(object s, EventArgs e)
        {

            OnNewSliderClicked("STATS");

        }
        /// <summary>
        /// Attached to icon_reload; the reload icon raises the "CREDIT" key.
        /// </summary>
        private void SliderReloadClicked1(object s, EventArgs e)
        {
            OnNewSliderClicked("CREDIT");
        }
        private void SliderHandDetailClicked(object s, EventArgs e)
        {
            OnNewSliderClicked("HANDHISTORY");
        }
        private void SliderSitoutClicked(object s, EventArgs e)
        {
            OnNewSliderClicked("SITOUT");
        }
        private void SliderCashierClicked(object s, EventArgs e)
        {
            OnNewSliderClicked("CASHIER");
        }
        private void SliderVisualizerClicked(object s, EventArgs e)
        {
            OnNewSliderClicked("VISUALIZER");
        }
        private void SliderSettingsClicked(object s, EventArgs e)
        {
            OnNewSliderClicked("SETTINGS");
        }
        private void SliderInfoClicked(object s, EventArgs e)
        {
            OnNewSliderClicked("INFO");
        }

        /// <summary>
        /// Applies the sit-out state first, then shows or hides the menu; rate 60 and length 300
        /// mean Xamarin steps the scale about every 60 ms over 300 ms.
        /// </summary>
        public async void ShowHideMenuControl(bool IsShow, bool isSitout)
        {
            try
            {
                IsSitout = isSitout;
                if (IsSitout)
                {
                    // Each animation's callback ignores its value and writes a fixed opacity, so
                    // with length 1 these act as immediate opacity sets run through the animation
                    // system; each branch uses its own animation names.
                    icon_sitout.Animate("PLAYERSETED", new Animation((v) => icon_sitout.Opacity = 0, 0, 1), 1, 1);
                    icon_sitout_disabled.Animate("PLAYERSITOUT", new Animation((v) => icon_sitout_disabled.Opacity = 1, 0, 1), 1, 1);
                }
                else
                {
                    icon_sitout.Animate("PLAYERSETED1", new Animation((v) => icon_sitout.Opacity = 1, 0, 1), 1, 1);
                    icon_sitout_disabled.Animate("PLAYERSITOUT1", new Animation((v) => icon_sitout_disabled.Opacity = 0, 0, 1), 1, 1);
                }
                if (IsShow)
                {
                    // IsVisible is set true before scaling up from 0, because CloseSliderIfOpen
                    // and CloseSliderWithoutAnimation leave the grid invisible.
                    grdSliderControl.IsVisible = true;
                    grdSliderControl.Animate("anim", new Animation((d) => grdSliderControl.Scale = d, 0, 1, Easing.CubicIn), 60, 300);
                }
                else
                {
                    // The hide path only scales to 0 and leaves IsVisible true; "SliderClose" is
                    // raised from the finished callback about 300 ms later, while _userTapped is
                    // cleared at once on the next line.
                    grdSliderControl.Animate("anim11", new Animation((d) => grdSliderControl.Scale = d, 1, 0, Easing.CubicOut), 60, 300, finished: new Action<double, bool>((a, b) => { OnNewSliderClicked("SliderClose"); }));
                    _userTapped = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTGameTableMenuControl ShowHideMenuControl " + ex.Message + " , " + ex.StackTrace + " ");
            }
        }
        /// <summary>
        /// Posts to the main thread, so the work runs later rather than during this call; watcher
        /// mode disables the hand-details icon and dims it to 0.7 opacity, otherwise both are
        /// restored.
        /// </summary>
        public async void IsTournamentWatcher(bool IsWatcher)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {

                    if (IsWatcher)
                    {
                        icon_hand_details.IsEnabled = false;
                        icon_hand_details.Opacity = 0.7;
                    }
                    else
                    {
                        icon_hand_details.IsEnabled = true;
                        icon_hand_details.Opacity = 1;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error CSTGameTableMenuControl IsTournamentWatcher " + ex.Message + " , " + ex.StackTrace + " ");
                }
            });


        }
        /// <summary>
        /// Same pattern as IsTournamentWatcher for the reload icon, but inactive disables it; the
        /// outer catch covers only the posting call, since the inner block runs later on the main
        /// thread.
        /// </summary>
        public async void IsActiveThreshold(bool IsActive)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (IsActive)
                        {
                            icon_reload.IsEnabled = true;
                            icon_reload.Opacity = 1;
                        }
                        else
                        {
                            icon_reload.IsEnabled = false;
                            icon_reload.Opacity = 0.7;
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error CSTGameTableMenuControl IsActiveThreshold[INNER] " + ex.Message + " , " + ex.StackTrace + " ");
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTGameTableMenuControl IsActiveThreshold " + ex.Message + " , " + ex.StackTrace + " ");
            }
        }

        /// <summary>
        /// Centre-button handler; closing passes IsSitout back in so the sit-out icon stays as it
        /// is.
        /// </summary>
        void OnGridTap(object sender, EventArgs args)
        {
            ShowHideMenuControl(false, IsSitout);
        }

        /// <summary>
        /// Hides the grid through a 5-unit animation that sets IsVisible false without scaling, and
        /// clears _userTapped so SliderOpenClose can open the menu again.
        /// </summary>
        public void CloseSliderWithoutAnimation()
        {
            try
            {
                grdSliderControl.Animate("SETVISISBILITY", new Animation((v) => grdSliderControl.IsVisible = false, 0, 1), 1, 5);
                _userTapped = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTGameTableMenuControl ShowSlider2 " + ex.Message + " , " + ex.StackTrace + " ");
            }
        }
        /// <summary>
        /// Shared by the eight blank cells; the "Blank" key does not say which cell was tapped.
        /// </summary>
        public void BlankImageTapped(object sender, EventArgs e)
        {
            OnNewSliderClicked("Blank");
        }

        #region IDisposable

        /// <summary>
        /// A handle object built over a zero pointer; the only work Dispose(true) does is dispose
        /// this handle.
        /// </summary>
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);
        /// <summary>
        /// The finalizer calls the public Dispose, so the same Dispose(true) path runs here as
        /// well.
        /// </summary>
        ~CSTGameTableMenuControl()
        {
            Dispose();
        }
        /// <summary>
        /// Standard dispose pattern: release through Dispose(true), then tell the GC to skip the
        /// finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        // The bulk of the clean-up code is implemented in Dispose(bool)
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes second and later calls return without doing anything.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                // Managed resources are released only when disposing is true; the flag is set on
                // every first call.
                handle.Dispose();
            }
            disposed = true;
        }
        private Boolean disposed = false;

        #endregion


    }
}
