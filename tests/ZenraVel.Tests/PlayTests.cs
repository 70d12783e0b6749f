using System.Linq;
using Xunit;

namespace ZenraVel.Tests
{
    // Playing the hand at the table: the action buttons, the bet bar, the fold confirmation, the server's turn and amount checks.
    public class PlayTests
    {
        // Alice sits at Amber (Hugo, a house player who checks or calls, holds seat 1) and the first hand is dealt.
        static AppSession SeatAlice()
        {
            var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber");
            app.TakeSeat(3, "btnMin");
            return app;
        }

        // Calls or checks the pre-flop round; then it is my turn on the flop, where nobody has bet.
        static void ToFlopBet(AppSession app)
        {
            // Pre-flop the screen shows either "Call" when Alice faces a bet or "Raise" without
            // "Call" when she may check, and WaitFor returns whichever matched, so the press
            // follows it.
            app.Press(app.WaitFor("Label \"Call\"", "Label \"Raise\"") == "Label \"Call\"" ? "Call" : "Check");
            app.WaitFor("Label \"Bet\"");
        }

        [Fact]
        public void AHandPlayedToTheEndPaysTheWinnerByRank()
        {
            using (var app = SeatAlice())
            {
                ToFlopBet(app);
                app.Press("3/4 Pt"); // 3/4 of the pot of 4.00
                var screen = app.Phone.Screen().ToList();
                // The bet bar's amount is on the line right after the "Bet" label: 3/4 of the 4.00
                // pot gives 3.
                Assert.EndsWith("Label \"3\"", screen[screen.FindIndex(l => l.EndsWith("Label \"Bet\"")) + 1]);
                app.Press("Bet"); // Hugo calls: the pot is 10.00
                app.WaitFor("Label \"calls\""); // Hugo's seat shows his action
                // Turn and river: two more streets, each checked, so the hand reaches the
                // showdown.
                for (int street = 0; street < 2; street++)
                {
                    app.WaitFor("Label \"Bet\"");
                    app.Press("Check");
                }
                // Either one winner takes the whole 10.00 pot, or it is split at 5.00 each.
                app.WaitFor("wins 10.00 with", "wins 5.00 with");
            }
        }

        [Fact]
        public void APrePlayChoiceIsSentWhenMyTurnComes()
        {
            using (var app = SeatAlice())
            {
                app.Tap(app.WaitFor("chkCHECKFOLD")); // the first hand: Hugo, the small blind, acts first
                var watch = System.Diagnostics.Stopwatch.StartNew();
                app.WaitFor("Label \"Bet\""); // the flop came: my check went at once, my turn's 5 seconds did not run out
                // The 4-second bound leaves a margin under the 5-second turn timer, so passing
                // shows the check was sent without waiting for the timer.
                Assert.True(watch.Elapsed.TotalSeconds < 4);
            }
        }

        [Fact]
        public void FoldingWhenACheckIsPossibleAsksFirst()
        {
            using (var app = SeatAlice())
            {
                ToFlopBet(app);
                app.Press("Fold");
                app.WaitFor("FoldCheckPopup popup");
                // Cancelling must leave the turn open, which is why "Bet" is waited for before
                // folding again.
                app.Tap("ImgCancel");
                app.WaitFor("Label \"Bet\"");
                app.Press("Fold");
                app.WaitFor("FoldCheckPopup popup");
                app.Tap("ImgConfirm");
                app.WaitFor("Hugo wins");
            }
        }

        [Fact]
        public void SittingOutShowsIAmBackWhichBringsMeBackIntoTheHands()
        {
            using (var app = SeatAlice())
            {
                app.WaitFor("Label \"Fold\"", "chkCHECKFOLD");
                app.SitOut();
                app.WaitFor("Label \"I am back\"");
                app.Press("I am back");
                app.WaitFor("Label \"Fold\"", "chkCHECKFOLD"); // dealt into the next hand
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("I am back"));
            }
        }
    }
}
