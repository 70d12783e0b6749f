/*
 * Table tests open a table from the lobby and often seat a second player over a socket through
 * GameServerHost.SeatOverSocket. The app is driven by taps and screen waits. The socket player is
 * driven through the function that call returns: given a line it sends it, and given prefixes it
 * waits for a matching message and returns it. Chat, leaving in and out of a hand, switching
 * between two open tables, the slide menu's settings and table info, an unreachable web server and
 * a dropped lobby connection are covered.
 */
using System;
using System.Linq;
using Xunit;

namespace ZenraVel.Tests
{
    // At the table: chat, leaving, switching tables, the slide menu, a dropped connection.
    public class TableMenuTests
    {
        [Fact]
        public void ChatGoesToEveryoneAtTheTableAndComesBack()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                var carol = GameServerHost.SeatOverSocket(app.Server, "carol@zenravel.test", 103, 1, 2, 40);
                app.WaitFor("Label \"Carol\"");
                app.Tap("chat.png");
                app.Phone.Type(app.Line("TxtMessage"), "hello carol" + new string('!', 60));
                app.Tap("iconsend.png");
                // 71 characters are typed (11 of text plus 60 marks), but the other player
                // receives only the first 65: the 11 letters and 54 marks, after a tab-separated
                // CHAT header and the sender's email.
                Assert.Equal("CHAT\t0\talice@zenravel.test>hello carol" + new string('!', 54), carol(null, new[] { "CHAT" })); // cut at 65 characters
                carol("SENDCHAT\thi alice", null);
                app.WaitFor("\"hi alice\"");
                app.Tap("Dealer Chat");
                app.WaitFor("\"Carol : hi alice\"");
                app.Phone.Back();
                app.WaitFor("callout_tail");
                var screen = app.Phone.Screen().ToList();
                // The bubble is located by position: the line just before callout_tail holds the
                // message, and the nearest imgPlayer line above it names the seat, which must be
                // seat 2.
                int i = screen.FindIndex(l => l.Contains("callout_tail"));
                Assert.Contains("\"hi alice\"", screen[i - 1]); // the bubble at Carol's seat
                Assert.Contains("imgPlayer2", screen.Take(i).Last(l => l.Contains("imgPlayer")));
            }
        }

        // Carol sits out and leaves in her turn: I win the hand, and with nobody to play the next one my cards go, so leaving
        // speaks of no hand.
        [Fact]
        public void APlayerLeavingShowsATimedNoticeAtTheTable()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Dune"))
            {
                var carol = GameServerHost.SeatOverSocket(app.Server, "carol@zenravel.test", 103, 4, 1, 40);
                app.TakeSeat(2, "btnMin");
                // Waiting for the MOVEPLAYERACTION message makes sure the hand is under way before
                // the socket player sits out and leaves.
                carol(null, new[] { "MOVEPLAYERACTION\t1" });
                carol("SITOUT\tME", null);
                carol("EXITTABLE\tME", null);
                app.WaitFor("\"Carol left the table.\"");
                app.WaitFor("Label \"Muck\""); // I won, uncontested
                // The leaving notice and the [d_ lines must both clear on their own before the
                // exit prompt is checked.
                Assert.True(app.Phone.Until(() => !app.Phone.Screen().Any(l => l.Contains("left the table"))));
                Assert.True(app.Phone.Until(() => !app.Shows("[d_")));
                app.Tap("IconCross_TableTab");
                // The plain exit prompt, rather than the mid-hand warning, shows that no hand is
                // in progress.
                app.WaitFor("TableExitMessage \"Are you sure want to leave the table.");
            }
        }

        // I leave in Carol's turn: the hand ends there and Carol wins it; once she has left too, the replayer still finds it.
        [Fact]
        public void LeavingTheTableEmptiesTheSeatAndReturnsTheChips()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Dune"))
            {
                var carol = GameServerHost.SeatOverSocket(app.Server, "carol@zenravel.test", 103, 4, 1, 40);
                app.TakeSeat(2, "btnMin");
                app.WaitFor("chkCHECKFOLD"); // Carol, the small blind, acts first
                app.Tap("IconCross_TableTab");
                // Leaving while a hand is live brings up the mid-hand warning, and ImgExit
                // confirms the exit.
                app.WaitFor("You are in the middle of a hand");
                app.Tap("ImgExit");
                app.WaitFor("MainTabPage");
                // The socket side must receive the hand's result, which shows the hand ended when
                // the player left.
                Assert.StartsWith("WINNINGTEXT\t1", carol(null, new[] { "WINNINGTEXT" }));
                carol("EXITTABLE\tME", null);
                app.WaitFor("Label lblBalance \"2,498.00\""); // my buy-in less the big blind
                app.Tap("\"Amber\"");
                // The hand history is reached from another table's slide menu. A search with its
                // default settings must list 1001, the hand just played.
                app.Tap(app.WaitFor("slider_panel_btn.png"));
                app.Tap(app.WaitFor("slider_icon_visualizer.png"));
                app.Tap(app.WaitFor("btnSearch")); // all my hands
                app.WaitFor("\"1001\"");
            }
        }
        [Fact]
        public void TheTabBarSwitchesBetweenTwoOpenTables()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                app.Tap("IconMainLobby_TableTab");
                app.Tap(app.WaitFor("\"Birch\""));
                app.WaitFor("Label \"Birch\"");
                // The pause lets the tab bar settle. With two tables open, it must show two tab
                // entries, counted by their bell animation or BoxView lines.
                System.Threading.Thread.Sleep(300);
                Assert.Equal(2, app.Phone.Screen().Count(l => l.Contains("toptablebell3.json") || l.Contains("BoxView")));
                // Screen lines start with a number and a dot. The first BoxView line after the top
                // line is taken as the other tab, and tapping its number must bring Amber back.
                app.Phone.Tap(app.Phone.Screen().Skip(1).Where(l => l.Contains("BoxView")).Select(l => int.Parse(l.Split('.')[0])).First());
                app.WaitFor("Label \"Amber\"");
            }
        }

        [Fact]
        public void TheSlideMenuOpensTheSettings()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                app.Tap("slider_panel_btn.png");
                app.Tap("slider_icon_settings.png");
                app.WaitFor("SettingPopup popup");
            }
        }

        /// <summary>
        /// Opens Amber's info popup from the slide menu and returns the session without disposing
        /// it; the caller's using block owns it.
        /// </summary>
        static AppSession OpenTableInfo()
        {
            var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber");
            app.Tap("slider_panel_btn.png");
            app.Tap("slider_icon_info.png");
            app.WaitFor("GameTableInfoPopup popup");
            return app;
        }

        [Fact]
        public void TableInfoThroughTheMenuShowsTheServersDetails()
        {
            using (var app = OpenTableInfo())
            {
                Assert.Contains(app.Phone.Screen(), l => l.Contains("Label \"5%\""));
                app.Tap("ImgConfirm");
                app.WaitFor("TableInfoViewPopup popup");
                // The amount line must directly follow the first-place line, which places both on
                // the same row of the list.
                Assert.Equal(app.Line("\"1. Hugo\"") + 1, app.Line("\"150.00\""));
            }
        }

        [Fact]
        public void TableInfoShowsTheAlertWhenTheServerCantBeReached()
        {
            using (var app = OpenTableInfo())
            {
                // With the web side down, confirming must raise the connection alert. Dismissing
                // the alert returns to the table rather than the info view.
                app.Server.SetWebDown();
                app.Tap("ImgConfirm");
                app.WaitFor("Alert \"Unable to connect to server!\"");
                app.Tap("AlertButton");
                app.WaitFor("GameTable modal");
            }
        }

        [Fact]
        public void ADroppedTableConnectionShowsTheOverlayAndRejoins()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                // Taking the lobby connection down must bring up the table's reconnect overlay.
                // Restoring it must clear the overlay, with the seated player still shown.
                app.Server.SetLobbyDown(true);
                app.WaitFor("Trying to reconnect please wait!");
                Assert.False(app.Phone.Until(() => app.Shows("NoInternetPopup popup"), 2500)); // the lobby's popup stays off the table
                app.Server.SetLobbyDown(false);
                Assert.True(app.Phone.Until(() => !app.Phone.Screen().Any(l => l.Contains("Trying to reconnect"))));
                Assert.Contains(app.Phone.Screen(), l => l.Contains("Label \"Hugo\""));
            }
        }
    }
}
