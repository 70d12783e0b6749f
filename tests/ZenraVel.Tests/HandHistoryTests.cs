using System.Linq;
using Xunit;

namespace ZenraVel.Tests
{
    // The hand history at the table (the last hand's rounds, the list of hands) and the hand replayer (search, replay).
    public class HandHistoryTests
    {
        static void OpenMenu(AppSession app, string icon)
        {
            // Each tap first waits for its target to appear.
            app.Tap(app.WaitFor("slider_panel_btn.png"));
            app.Tap(app.WaitFor(icon));
        }

        // Alice sits at Amber with Hugo (a house player who checks or calls) and checks or calls one hand to its end.
        static AppSession PlayAHand(bool openHistoryFirst = false)
        {
            var app = AppSession.SignIn("alice@zenravel.test", "alice123");
            app.OpenTable("Amber");
            app.TakeSeat(3, "btnMin");
            if (openHistoryFirst)
            {
                OpenMenu(app, "slider_icon_hand_details.png");
                // While the first hand is in play, no hand has finished, so the list is empty.
                app.WaitFor("\"No Hands Played\""); // the first hand is still in play
                app.Tap("RoundedBoxView");
            }
            // The first action depends on what is shown: Call when there is a bet to call, Check
            // otherwise.
            app.Press(app.WaitFor("Label \"Call\"", "Label \"Raise\"") == "Label \"Call\"" ? "Call" : "Check");
            // The flop, turn and river each open with Bet offered, and each is checked.
            for (int street = 0; street < 3; street++)
            {
                app.WaitFor("Label \"Bet\"");
                app.Press("Check");
            }
            app.WaitFor("wins");
            return app;
        }

        [Fact]
        public void TheLastHandAndTheHandListShowTheHandPlayed()
        {
            using (var app = PlayAHand(true))
            {
                OpenMenu(app, "slider_icon_hand_details.png");
                app.WaitFor("Hand Id : 1001");
                // Picks the quoted texts ending in op, rn, er or wn. The rounds must come in
                // exactly this order, with no other match.
                Assert.Equal(new[] { "Preflop", "Flop", "Turn", "River", "Showdown" }, app.Phone.Screen().Where(l => l.Contains("op\"") || l.Contains("rn\"") || l.Contains("er\"") || l.Contains("wn\"")).Select(l => l.Split('"')[1]));
                app.WaitFor("[HH_WINS.png]");
                app.Tap("OnClickHandHistoryImage");
                app.Tap(app.WaitFor("\"Hands ID: 1001\""));
                app.WaitFor("\"Showdown\"");
                app.Tap("OnClickReturnImage");
                app.WaitFor("Hand Id : 1001");
            }
        }

        // The turbo sit-and-go's blinds double each hand: a showdown comes soon; its hand names the tournament and the winning hand.
        [Fact]
        public void ATournamentHandShowsItsTourIdAndTheWinningHandsName()
        {
            using (var app = TourneyTableTests.OpenTourneyTable("Turbo Shootout"))
            {
                TourneyTableTests.WaitLong(app, " with ");
                OpenMenu(app, "slider_icon_hand_details.png");
                app.WaitFor("\"Tour ID:510\"");
                var screen = app.Phone.Screen().ToList();
                // The line after Showdown must be a hand's name: capitalised words, not card
                // images.
                Assert.Matches("Label \"[A-Z][a-z]+( [a-zA-Z]+)*\"", screen[screen.FindIndex(l => l.Contains("Label \"Showdown\"")) + 1]); // a hand's name, not the board
            }
        }

        [Fact]
        public void ASearchedHandIsReplayedToItsEnd()
        {
            using (var app = PlayAHand())
            {
                // The winner's first word, taken from the first quoted text that holds " wins ".
                string winner = app.Phone.Screen().First(l => l.Contains(" wins ")).Split('"')[1].Split(' ')[0]; // the table's winner text
                bool aliceWon = app.Phone.Screen().Any(l => l.Contains("\"Alice wins "));
                // The cards are sorted because the table and the replayer lay them out in
                // different orders.
                var board = app.Phone.Screen().Where(l => l.Contains("CSTImageFrame")).Select(l => l.Split('[', ']')[1]).OrderBy(c => c).ToList(); // the table lays its cards out right to left
                OpenMenu(app, "slider_icon_visualizer.png");
                // Picks the filter that leaves this hand out, so the first search must find
                // nothing.
                app.Tap(app.WaitFor(!aliceWon ? "[VisualizerMyWonHands.png]" : "[VisualizerMyLostHands.png]"));
                app.Tap("btnSearch");
                app.WaitFor("Toast \"No hands found\"");
                app.Tap("[VisualizerAllHands.png]");
                app.Tap("btnSearch");
                app.Tap(app.WaitFor("\"1001\""));
                app.WaitFor("\"Hand Number : 1001\"");
                app.Tap("[VisualizerPlay]");
                app.WaitFor(" wins 4"); // a split pot names both winners
                Assert.Contains(winner, app.Phone.Screen().First(l => l.Contains("Hand Number : 1001 ")));
                Assert.Equal(board, app.Phone.Screen().Where(l => l.Contains("CSTImageFrame")).Select(l => l.Split('[', ']')[1]).OrderBy(c => c));
                app.Tap("[VisualizerBackward]");
                app.WaitFor("\"Hand Number : 1001\"");
                app.Tap("[Icon_PopupPageClose]");
                // Closing the replayer goes back to the table.
                app.WaitFor("GameTable modal");
            }
        }
    }
}
