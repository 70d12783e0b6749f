/*
 * Opens the settings popup from the side menu and drives each settings screen. Saved choices are
 * checked three ways: by the toast, by the static values in SettingsImplementationChanges and
 * Theme.AppSettings, and by what the screen shows on reopening a row or at a table. Open signs in,
 * opens the popup, and optionally opens one row. The file's Tap helper reaches a row or button
 * through the cell or image line just above its text. Item reads the view model bound behind a
 * label, so state that is not shown as text, such as an opacity flag, can be asserted. The sound
 * tests read CrossSimpleAudioPlayer.Played, a list cleared and read under a lock.
 */
using System.Linq;
using Plugin.SimpleAudioPlayer;
using Xamarin.Forms;
using Xunit;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Profile;

namespace ZenraVel.Tests
{
    // The settings (side menu > Settings): each screen's choices saved, read back on reopening, and obeyed where they are read.
    public class SettingsTests
    {
        /// <summary>
        /// A null row leaves the popup on its menu. Otherwise the row is opened through its
        /// ViewCell.
        /// </summary>
        static AppSession Open(string row)
        {
            var app = AppSession.SignIn("alice@zenravel.test", "alice123");
            OpenSettings(app);
            if (row != null)
                Tap(app, "ViewCell", row);
            return app;
        }

        static void OpenSettings(AppSession app)
        {
            app.Tap("ContentPage \"Menu\"");
            app.Tap("[icon_setting]");
            // Waiting for the popup keeps the caller's next taps from running before it is on
            // screen.
            app.WaitFor("SettingPopup popup");
        }

        // Taps the last line of the kind before the text's line: a list row's cell, a button's SubmitImage.
        static void Tap(AppSession app, string kind, string text)
        {
            int line = app.Line(text);
            app.Phone.Tap(app.Phone.Screen().Where(l => l.Contains(kind)).Select(l => int.Parse(l.Split('.')[0])).Last(n => n < line));
        }

        /// <summary>
        /// Takes the first Label whose text matches exactly and casts its BindingContext to T.
        /// First throws if no label matches.
        /// </summary>
        static T Item<T>(AppSession app, string text) => (T)app.Phone.Elements().OfType<Label>().First(l => l.Text == text).BindingContext;

        [Fact]
        public void MenuListsTheScreensAndSwitchAccountOpensTwice()
        {
            using (var app = Open(null))
            {
                foreach (var row in new[] { "General Settings", "Sound Settings", "Theme Settings", "Game Settings", "Chat Settings", "Language", "Change Password", "Bind E-mail" })
                    Assert.Contains(app.Phone.Screen(), l => l.Contains("\"" + row + "\""));
                // Opened twice and cancelled each time, so the confirmation must come back after a
                // No.
                for (int i = 0; i < 2; i++)
                {
                    Tap(app, "ViewCell", "\"Switch Account\"");
                    app.WaitFor("\"Do you really want to switch user?\"");
                    app.Tap("SubmitImage ImgNo");
                }
                app.Tap("ImgClosePopup");
                Assert.StartsWith("MainTabPage", app.Phone.Screen()[0]);
            }
        }

        [Fact]
        public void SoundOffIsSavedItsSpeakerStillPlaysItAndResetThenSaveTurnsAllOn()
        {
            using (var app = Open("\"Sound Settings\""))
            {
                Tap(app, "ViewCell", "\"Fold\"");
                app.Tap("lblSaveButton");
                app.WaitFor("Toast \"Sound settings saved successfully!!!\"");
                // Turning Fold off must also clear IsMuteAll, while the other sounds, such as bet,
                // stay on.
                Assert.False(SettingsImplementationChanges.IsPlayerFold || SettingsImplementationChanges.IsMuteAll);
                Assert.True(SettingsImplementationChanges.IsPlayerBet);
                Tap(app, "ViewCell", "\"Sound Settings\"");
                // On reopening, the Fold item shows it is off through an ImageOpacity2 of 0.
                Assert.Equal(0, Item<ProfilePageViewModel.AllSoundType>(app, "Fold").ImageOpacity2);
                // The line three below Fold's text is its speaker. Tapping it must still play
                // FOLD.mp3 while that sound is off.
                app.Phone.Tap(app.Line("\"Fold\"") + 3);
                Assert.Equal("FOLD.mp3", CrossSimpleAudioPlayer.Played.Last());
                app.Tap("[IconReset]");
                app.Tap("lblSaveButton");
                app.WaitFor("Toast \"Sound settings saved successfully!!!\"");
                // Reset followed by Save turns Fold back on and sets IsMuteAll again.
                Assert.True(SettingsImplementationChanges.IsPlayerFold && SettingsImplementationChanges.IsMuteAll);
            }
        }

        [Fact]
        public void TheTablePlaysOnlyTheSoundsLeftOn()
        {
            using (var app = Open("\"Sound Settings\""))
            {
                Tap(app, "ViewCell", "\"Fold\"");
                app.Tap("lblSaveButton");
                // Cleared after the save, so only sounds played at the table are counted. The list
                // is locked here as in the read below.
                lock (CrossSimpleAudioPlayer.Played) CrossSimpleAudioPlayer.Played.Clear();
                app.Tap("ImgClosePopup");
                app.Tap("HomeLobby \"Home\"");
                app.OpenTable("Amber");
                app.TakeSeat(3, "btnMin");
                app.WaitFor("Label \"Raise\""); // my turn (Hugo called my big blind): fold, and confirm it
                app.Press("Fold");
                app.Tap(app.WaitFor("ImgConfirm"));
                app.WaitFor("Hugo wins");
                // The your-turn and end-turn sounds must have played, while the fold sound that
                // was turned off must not have.
                lock (CrossSimpleAudioPlayer.Played)
                    Assert.True(CrossSimpleAudioPlayer.Played.Contains("YOURTURN.mp3") && CrossSimpleAudioPlayer.Played.Contains("ENDTURN.mp3") && !CrossSimpleAudioPlayer.Played.Contains("FOLD.mp3"));
            }
        }

        [Fact]
        public void ThemeChoiceTicksAndReachesTheTableAndBackCardResetGoesToTheFirstEverywhere()
        {
            using (var app = Open("\"Theme Settings\""))
            {
                app.Tap("\"Table 3\"");
                app.Tap("\"Deck 4\"");
                app.Tap("\"Back 3\"");
                // Only one table theme may show as selected after choosing one.
                Assert.Single(app.Phone.Screen(), l => l.Contains("[SelectedTableTheme]"));
                // The line after the Back Cards heading is its reset. It must set the back index
                // to 0 and select Back 1, whose card name becomes backcard1.
                app.Phone.Tap(app.Line("\"Back Cards\"") + 1);
                Assert.Equal(0, Theme.AppSettings.UserBackCardIndex);
                Assert.True(Item<Models.ThemeModel>(app, "Back 1").ImageOpacity2 && SettingsImplementationChanges.BACKCARDNAME == "backcard1");
                // Back 2, chosen after the reset, is the back the table must show. The table must
                // also show the chosen table theme and cards whose image starts with f_.
                app.Tap("\"Back 2\"");
                app.Tap("[Icon_PopupPageClose]");
                app.Tap("ImgClosePopup");
                app.Tap("HomeLobby \"Home\"");
                app.OpenTable("Amber");
                app.WaitFor("[GameTable3]");
                app.TakeSeat(3, "btnMin");
                app.WaitFor("Image [backcard2]");
                app.WaitFor("Image [f_");
            }
        }

        [Fact]
        public void DisablePopupsSavedKeepsTheNotificationsPopupAwayAtTheNextSignIn()
        {
            using (var app = Open("\"General Settings\""))
            {
                app.Tap("\"Disable popups\"");
                Tap(app, "SubmitImage", "\"Save\"");
                app.WaitFor("Toast \"General settings saved successfully!!!\"");
                // A full restart and a manual sign-in, so the saved setting is read at the next
                // sign-in.
                app.Restart();
                app.Phone.Type(app.Line("txtEmail"), "alice@zenravel.test");
                app.Phone.Type(app.Line("txtPassword"), "alice123");
                app.Tap("btnLogin");
                app.WaitFor("AutoPopupTournament popup"); // her running tournament
                app.Phone.Back();
                app.WaitFor("MainTabPage");
                // Once the tournament popup is dismissed, no notification banners may show.
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("NotificationBaners"));
            }
        }

        [Fact]
        public void ChatColourFontSizeAndEmoticonsAreSavedAndShownOnReopening()
        {
            using (var app = Open("\"Chat Settings\""))
            {
                app.Tap("DealerChatPicker");
                app.Tap("BoxView Red");
                app.Tap("FontSizePicker");
                app.Phone.Slide(app.Line("Slider ChatFontSize"), 18);
                app.Tap("\"Disable emoticons\"");
                app.Tap("lblSaveButton");
                app.WaitFor("Toast \"Chat settings saved successfully!!!\"");
                // Tapping the red box must store #E74C3C as the dealer chat colour.
                Assert.Equal(Color.FromHex("#E74C3C"), SettingsImplementationChanges.DColor);
                Assert.True(SettingsImplementationChanges.ChatFontSize == 18 && SettingsImplementationChanges.IsDisableEmoticons);
                Tap(app, "ViewCell", "\"Chat Settings\"");
                // The font size of 18 must show again on reopening the screen.
                Assert.Contains(app.Phone.Screen(), l => l.Contains("Label \"18\""));
            }
        }

        [Fact]
        public void GameButtonsAreSavedOnlyWithRangesAboveZero()
        {
            using (var app = Open("\"Game Settings\""))
            {
                app.Phone.Pick(app.Line("Picker \"Big Blind\""), 1);
                app.Phone.Type(app.Line("Entry \"50\""), "0");
                // Saving with a range of 0 is refused with a toast. The range is then set to 40
                // and saved again.
                Tap(app, "SubmitImage", "\"Save\"");
                app.WaitFor("Toast \"Please enter a range above 0 for every button\"");
                Assert.Equal("Big Blind", SettingsImplementationChanges.PreFlopBtn1);
                app.Phone.Type(app.Line("Entry \"0\""), "40");
                Tap(app, "SubmitImage", "\"Save\"");
                app.WaitFor("Toast \"Game settings saved successfully!!!\"");
                // The saved button and range are read back from SettingsImplementationChanges, and
                // again from the picker on reopening.
                Assert.Equal(new[] { "Min", "40" }, new[] { SettingsImplementationChanges.PreFlopBtn1, SettingsImplementationChanges.PostRange1 });
                Tap(app, "ViewCell", "\"Game Settings\"");
                Assert.Contains(app.Phone.Screen(), l => l.Contains("Picker \"Min\""));
            }
        }

        [Fact]
        public void PasswordChangesOnlyWithTheOldOneAndAnEmailInUseIsRefused()
        {
            using (var app = Open("\"Change Password\""))
            {
                app.Phone.Type(app.Line("EnterOldPassP"), "wrong");
                app.Phone.Type(app.Line("EnterNewPassP"), "secret1");
                app.Phone.Type(app.Line("ConfirmNewPassP"), "secret2");
                app.Tap("lblSaveButton");
                // Checks run in order: mismatched new passwords are reported first. The wrong old
                // password is only reported once the new ones match.
                app.WaitFor("Toast \"The new passwords do not match\"");
                app.Phone.Type(app.Line("ConfirmNewPassP"), "secret1");
                app.Tap("lblSaveButton");
                app.WaitFor("Toast \"Old password is incorrect\"");
                app.Phone.Type(app.Line("EnterOldPassP"), "alice123");
                app.Tap("lblSaveButton");
                app.WaitFor("Toast \"Password changed successfully\"");
                Tap(app, "ViewCell", "\"Bind E-mail\"");
                app.Phone.Type(app.Line("EmailAddressP"), "bob@zenravel.test");
                app.Tap("lblSaveButton");
                // An email that another account already uses is refused, and a free one is then
                // accepted.
                app.WaitFor("Toast \"This email is already in use\"");
                app.Phone.Type(app.Line("EmailAddressP"), "alice.home@mail.test");
                app.Tap("lblSaveButton");
                app.WaitFor("Toast \"Email bound successfully\"");
                // Signing in with the new password after a restart shows the change was kept.
                app.Restart().LogIn("alice@zenravel.test", "secret1");
            }
        }

        [Fact]
        public void HindiChosenAtSignInShowsAtOnceInTheCashierTooAndEnglishChosenInSettingsAfterTheRestart()
        {
            using (var app = AppSession.Start())
            {
                app.Tap("lblLanguage");
                app.Tap("\"हिंदी\"");
                app.Tap("lblConfirm");
                // A language chosen on the sign-in screen applies at once, with no restart. The
                // sign-in label and, later, the cashier's note label show it.
                app.WaitFor("Label lblLanguage \"भाषा\"");
                app.LogIn("alice@zenravel.test", "alice123");
                app.Tap("ContentPage \"Menu\"");
                app.Tap("\"Cashier\"");
                app.Tap(app.WaitFor("\"Deposit note\""));
                app.WaitFor("Label lblDepoNote \"नोट\"");
                app.Phone.Back();
                app.Phone.Back();
                OpenSettings(app);
                // The Language row is reached by its text in the language now in use.
                Tap(app, "ViewCell", "\"भाषा\"");
                app.Tap("\"English\"");
                app.Tap("lblSaveButton");
                app.WaitFor("ConfirmLanguageSetting popup");
                app.Tap("ImgYes");
                // Confirming the language change closes the app. The restarted app must then show
                // its rows in English.
                Assert.True(app.Phone.Until(() => app.Phone.Closed));
                app.Restart().LogIn("alice@zenravel.test", "alice123");
                OpenSettings(app);
                Assert.Contains(app.Phone.Screen(), l => l.Contains("\"Chat Settings\""));
            }
        }
    }
}
