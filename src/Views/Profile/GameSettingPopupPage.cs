/*
 * Builds the game-settings popup in code and keeps its eight rows in step with the stored
 * settings, each row a picker of preset actions beside a numeric range entry. Values are read and
 * written by property name on SettingsImplementationChanges through reflection, with names such as
 * PreFlopBtn1 or PostRange4. Each appearance reloads the rows. Save checks all eight ranges before
 * writing any of them, and Reset deletes the sixteen stored keys and reloads.
 */
using System;
using System.Globalization;
using System.Linq;
using Plugin.Settings;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.LanguageHelpers;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.ActionButton;

namespace ZenraVel.Views.Profile
{
    // Game settings: the bet bar's four pre-flop and four post-flop preset buttons and their ranges (BB, % of pot).
    public partial class GameSettingPopupPage
    {
        /// <summary>
        /// Stored button settings are these exact strings, and a picker's index is the stored
        /// string's position in this list, so reordering the list changes what the pickers show.
        /// </summary>
        static readonly string[] PreFlopActions = { "Big Blind", "Min", "Disable" };
        static readonly string[] PostFlopActions = { "1/2 Pot", "2/3 Pot", "3/4 Pot", "% of Pot", "Min", "Disable" };
        /// <summary>
        /// Index i holds row i+1; AddButtons fills all four slots in the constructor, before
        /// ShowSettings or the save handler read them.
        /// </summary>
        readonly Picker[] PreFlopBtn = new Picker[4], PostFlopBtn = new Picker[4];
        readonly Entry[] PreRange = new Entry[4], PostRange = new Entry[4];
        public bool IsPageOpen = false;

        public GameSettingPopupPage()
        {
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            var close = new Image { Source = AnimationCLS.Icon_PopupPageClose, WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.End };
            var reset = new Image { Source = "IconReset", WidthRequest = 30, HeightRequest = 30, HorizontalOptions = LayoutOptions.End };
            close.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnBtnClosePopup(null, null)) });
            reset.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnResetButton) });
            var page = new StackLayout { Padding = new Thickness(15), BackgroundColor = Color.FromHex("#191919") };
            page.Children.Add(close);
            page.Children.Add(new Label { Text = "lblGameSett".Translate(), FontSize = 20, TextColor = Color.White, HorizontalOptions = LayoutOptions.Center });
            page.Children.Add(reset);
            AddButtons(page, "Pre-Flop", PreFlopBtn, PreRange, PreFlopActions);
            AddButtons(page, "Post-Flop", PostFlopBtn, PostRange, PostFlopActions);
            var back = new SubmitImage { RegularSource = "BtnBlank", LabelText = "LblBack".Translate(), WidthRequest = 164, HeightRequest = 40 };
            var save = new SubmitImage { RegularSource = "BtnBlank", LabelText = "lblSaveButton".Translate(), WidthRequest = 164, HeightRequest = 40 };
            back.Completed += (s, e) => OnBtnClosePopup(s, e);
            save.Completed += Handle_TouchCompleted;
            page.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { back, save } });
            Content = new ScrollView { Content = page };
        }

        /// <summary>
        /// Appends a title and four rows, storing row i's picker and entry into the caller's arrays
        /// at index i. For example, under "Pre-Flop" the picker for i = 2 is titled "Pre-Flop 3".
        /// </summary>
        static void AddButtons(StackLayout page, string title, Picker[] buttons, Entry[] ranges, string[] actions)
        {
            page.Children.Add(new Label { Text = title, FontSize = 16, TextColor = Color.FromHex("#F7C639") });
            for (int i = 0; i < 4; i++)
            {
                buttons[i] = new Picker { Title = title + " " + (i + 1), ItemsSource = actions, TextColor = Color.White, WidthRequest = 150 };
                ranges[i] = new Entry { Keyboard = Keyboard.Numeric, TextColor = Color.White, WidthRequest = 80 };
                page.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { Text = (i + 1) + ".", TextColor = Color.White }, buttons[i], ranges[i] } });
            }
        }

        /// <summary>
        /// Reads a static string property by name. If no property has that name, GetProperty
        /// returns null and the call throws; a property that is not a string fails the cast.
        /// </summary>
        static string Setting(string name) => (string)typeof(SettingsImplementationChanges).GetProperty(name).GetValue(null);
        static void Setting(string name, string value) => typeof(SettingsImplementationChanges).GetProperty(name).SetValue(null, value);

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloading here drops any edits left unsaved when the popup was last closed without
            // saving.
            ShowSettings();
        }

        void ShowSettings()
        {
            for (int i = 0; i < 4; i++)
            {
                // "Min" gives index 1 in the pre-flop list and 4 in the post-flop list. A stored
                // value that is not in the list gives -1, which leaves the picker with nothing
                // selected.
                PreFlopBtn[i].SelectedIndex = Array.IndexOf(PreFlopActions, Setting("PreFlopBtn" + (i + 1)));
                PreRange[i].Text = Setting("PreRange" + (i + 1));
                PostFlopBtn[i].SelectedIndex = Array.IndexOf(PostFlopActions, Setting("PostFlopBtn" + (i + 1)));
                PostRange[i].Text = Setting("PostRange" + (i + 1));
            }
        }

        // Back to the bet bar's first presets.
        void OnResetButton()
        {
            // Yields the sixteen names PreFlopBtn1..4, PreRange1..4, PostFlopBtn1..4 and
            // PostRange1..4, the same names ShowSettings reads, so the reload shows what those
            // properties return once the keys are gone.
            foreach (var name in new[] { "PreFlopBtn", "PreRange", "PostFlopBtn", "PostRange" }.SelectMany(n => Enumerable.Range(1, 4).Select(i => n + i)))
                CrossSettings.Current.Remove(name);
            ShowSettings();
            CustomToast.ShortMessage("Game settings Reset successfully!!!");
        }

        void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            // All ranges are checked before any write, so one bad entry leaves every stored
            // setting unchanged. Under invariant culture with NumberStyles.Float, " 3 ", "2.5" and
            // "1e2" (100) pass, while "2,5", empty or null text, "0" and "-5" are rejected.
            try
            {
                // A range is a number of big blinds or a percentage of the pot, above 0.
                if (PreRange.Concat(PostRange).Any(r => !double.TryParse(r.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) || value <= 0))
                {
                    CustomToast.ShortMessage("Please enter a range above 0 for every button");
                    return;
                }
                // Choices are stored as their text and ranges are trimmed, so " 3 " is saved as
                // "3". A failure partway leaves the earlier rows written and lands in the catch,
                // which only logs and keeps the popup open.
                for (int i = 0; i < 4; i++)
                {
                    Setting("PreFlopBtn" + (i + 1), (string)PreFlopBtn[i].SelectedItem);
                    Setting("PreRange" + (i + 1), PreRange[i].Text.Trim());
                    Setting("PostFlopBtn" + (i + 1), (string)PostFlopBtn[i].SelectedItem);
                    Setting("PostRange" + (i + 1), PostRange[i].Text.Trim());
                }
                CustomToast.ShortMessage("Game settings saved successfully!!!");
                OnBtnClosePopup(sender, args);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Game Settings-Handle_TouchCompleted " + ex.Message);
            }
        }

        /// <summary>
        /// Pops whichever popup is on top and does nothing on an empty stack. The pop is not
        /// awaited, so the caller continues before the page has gone.
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs e)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }
    }
}
