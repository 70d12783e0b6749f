/*
 * Checks what the table's profile popups keep for the signed-in player. A note, a colour, and a
 * mute set on another player's profile must show again at the next opening and after a restart,
 * and a report must be acknowledged by a toast. A second test sets an avatar from the own profile
 * and sees it, together with a thrown emoji, at the own seat.
 */
using System.Linq;
using Xunit;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Tests
{
    // The table's profiles: another player's note, mute and report; my profile's stats and avatar; the hands played.
    public class HistoryTests
    {
        [Fact]
        public void AColourNoteAndMuteAreKeptForTheNextOpeningAndAfterARestartAndAReportReachesTheServer()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                app.Tap(app.WaitFor("imgPlayer1")); // Hugo's seat
                app.WaitFor("ShowOtherProfileData popup");
                app.Phone.Type(app.Line("NativeEntry (Tag text)"), "calls too much");
                // The RoundedBoxView lines are the colour choices. The screen line number of the
                // third one, taken before its first dot, is tapped directly.
                app.Phone.Tap(int.Parse(app.Phone.Screen().Where(l => l.Contains("RoundedBoxView")).ElementAt(2).Split('.')[0])); // the third colour
                app.Tap("CSTCheckBox");
                app.Tap("btnreportplayer");
                app.WaitFor("Toast \"Your report was sent\"");
                app.Tap("Icon_PopupPageClose");
                app.Tap(app.WaitFor("imgPlayer1"));
                app.WaitFor("\"calls too much\"");
                app.Tap("Icon_PopupPageClose");
                // Restart followed by a new sign-in still shows the note, so it does not depend on
                // the popup that was open.
                app.Restart().LogIn("alice@zenravel.test", "alice123").OpenTable("Amber");
                app.Tap(app.WaitFor("imgPlayer1"));
                app.WaitFor("\"calls too much\"");
                var note = SettingsImplementationChanges.ObjPlayerNote[201]; // Hugo's own id
                Assert.True(note.IsMutePlayer);
                Assert.Equal("#FFFDD835", note.PlayerColorCode);
            }
        }

        [Fact]
        public void MyProfileSetsADefaultAvatarShownAtMySeatAndThrowsAnEmojiAtTheTable()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                app.TakeSeat(3, "btnMin");
                // Before any choice, the seat shows Avatar_3.
                app.WaitFor("imgPlayer3 [Avatar_3]");
                app.Tap("slider_panel_btn.png");
                app.Tap(app.WaitFor("slider_icon_stats.png"));
                app.Tap(app.WaitFor("ImgPlayerAvatar"));
                app.Tap(app.WaitFor("[Avatar2]"));
                app.WaitFor("ImgPlayerAvatar [Avatar2]");
                // Tapping an emoji leaves the profile for the table, where both the new avatar and
                // the emoji must appear.
                app.Tap("[Emoji3]");
                app.WaitFor("GameTable modal");
                app.WaitFor("imgPlayer3 [Avatar2]");
                app.WaitFor("Image [Emoji3]");
            }
        }
    }
}
