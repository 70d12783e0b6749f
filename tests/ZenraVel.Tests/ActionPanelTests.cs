using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ZenraVel.Tests
{
    // The table's action panels the server shows: post the blinds owed, run it twice, the wait list of a full table.
    public class ActionPanelTests
    {
        // Carol at Amber's seat 5, who folds on each turn.
        static void CarolFolds(GameServer.Server server)
        {
            // Carol sits by her own socket, so the server sees a second player at the table.
            var carol = GameServerHost.SeatOverSocket(server, "carol@zenravel.test", 103, 1, 5, 50);
            var turn = new[] { "MOVEPLAYERACTION\t5" };
            // Runs in the background so the test goes on. The first call only waits for her turn;
            // each later one folds and waits again until the call gives null. Any exception just
            // ends the loop, so it never fails the test.
            Task.Run(() => { try { for (var l = carol(null, turn); l != null; l = carol("FOLD\tME", turn)) { } } catch (Exception) { } });
        }

        [Fact]
        public void ANewcomerWhileOthersPlayPostsTheBigBlindToBeDealtIn()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                CarolFolds(app.Server);
                // Carol's hand is already running, so Alice's seat comes with the panel to post
                // the big blind.
                app.TakeSeat(3, "btnMin");
                app.Press(app.WaitFor("Post BB"));
                app.WaitFor("Label \"38.00\""); // dealt into the next hand with the big blind posted
            }
        }

        [Fact]
        public void AnAllInRunTwiceShowsTwoBoardsAndPaysHalfThePotByEach()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Ivy"))
            {
                app.TakeSeat(2, "btnMin");
                app.WaitFor("Label \"Raise\"");
                app.Press("All In"); // the bet bar: the raise is all my chips
                app.Press("Raise");
                app.WaitFor("Wants run it twice");
                app.Press("Yes");
                // Ten card frames, five for each board. The count is polled because the second
                // board is dealt after the first.
                Assert.True(app.Phone.Until(() => app.Phone.Screen().Count(l => l.Contains("CSTImageFrame [d_")) == 10)); // two boards
                app.WaitFor("wins 40.00 with", "wins 20.00 with"); // the first board's half of the pot of 80
            }
        }

        [Fact]
        public void AWatcherOfAFullTableJoinsItsWaitListAndIsOfferedTheFreedSeat()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123"))
            {
                var carol = GameServerHost.SeatOverSocket(app.Server, "carol@zenravel.test", 103, 9, 2, 50); // Ivy, two seats, is full
                app.OpenTable("Ivy");
                app.Press(app.WaitFor("Join waitList"));
                app.WaitFor("Wait list: 1");
                carol("STANDUP\tME", new[] { "CLEARSTANDUPNSITOUT" });
                // The freed seat is offered to the first on the wait list straight away, as the
                // buy-in form.
                app.WaitFor("CreditForm popup");
                app.Tap("btnMin");
                app.WaitFor("Label \"Alice\"");
            }
        }

        [Fact]
        public void BlindsMissedWhileSittingOutArePostedBeforeTheNextHand()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                app.TakeSeat(3, "btnMin");
                // Either the fold button or the check-fold box, whichever this turn shows.
                app.WaitFor("Label \"Fold\"", "chkCHECKFOLD"); // hand 1: Hugo and Alice
                app.SitOut();
                app.WaitFor("Label \"I am back\"");
                CarolFolds(app.Server);
                app.Tap("chat.png");
                app.Tap("Dealer Chat");
                // This waits longer than WaitFor's 10 s because two whole hands have to be played
                // without Alice.
                Assert.True(app.Phone.Until(() => app.Shows("Hand #3:"), 40000)); // Hugo and Carol played on: both blinds passed Alice
                app.Phone.Back();
                app.Press("I am back");
                app.WaitFor("Post missed blind");
                app.Press("Post blind");
                app.WaitFor("Label \"Fold\"", "chkCHECKFOLD"); // the server took the panel's post: dealt into the next hand
            }
        }
    }
}
