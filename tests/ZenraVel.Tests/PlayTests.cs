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
                Assert.EndsWith("Label \"3\"", screen[screen.FindIndex(l => l.EndsWith("Label \"Bet\"")) + 1]);
                app.Press("Bet"); // Hugo calls: the pot is 10.00
                app.WaitFor("Label \"calls\""); // Hugo's seat shows his action
                for (int street = 0; street < 2; street++)
                {
                    app.WaitFor("Label \"Bet\"");
                    app.Press("Check");
                }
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
                var table = ZenraVel.UtilityClasses.ModCommon.ActiveGameList.Values.First();
                table.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute("SITOUT\talice@zenravel.test\n"); // the slide menu's sit out
                app.WaitFor("Label \"I am back\"");
                app.Press("I am back");
                app.WaitFor("Label \"Fold\"", "chkCHECKFOLD"); // dealt into the next hand
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("I am back"));
            }
        }

        [Fact]
        public void AnActionOutOfTurnOrUnderTheMinimumIsRefused()
        {
            using (var server = GameServerHost.Start())
            {
                var send = GameServerHost.SeatOverSocket(server, "alice@zenravel.test", 101, 1, 3, 40);
                if (send(null, new[] { "MOVEPLAYERACTION\t1", "MOVEPLAYERACTION\t3" }).StartsWith("MOVEPLAYERACTION\t1"))
                {
                    Assert.Equal("MESSAGE\t0\tIt is not your turn", send("RAISE\tME\t10", new[] { "MESSAGE\t0\tIt", "MESSAGE\t0\tHugo" }));
                    send(null, new[] { "MOVEPLAYERACTION\t3" });
                }
                Assert.Equal("MESSAGE\t0\tThe least you can raise is 4.00", send("RAISE\tME\t3", new[] { "MESSAGE\t0\tThe" }));
                Assert.StartsWith("CALLOUT\t3\traises to 4.00", send("RAISE\tME\t4", new[] { "CALLOUT\t3" }));
            }
        }

        [Fact]
        public void ASplitPotIsShared()
        {
            using (var server = GameServerHost.Start())
            {
                var send = GameServerHost.SeatOverSocket(server, "alice@zenravel.test", 101, 1, 3, 40);
                send(null, new[] { "MOVEPLAYERACTION" });
                // The board the deck deals next: a royal flush, which both players play.
                var tables = (System.Collections.IDictionary)server.GetType().GetField("gameTables", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(server);
                var table = tables[1];
                table.GetType().GetField("Deck").SetValue(table, new System.Collections.Generic.List<int> { 8, 9, 10, 11, 12 });
                string l;
                while ((l = send(null, new[] { "MOVEPLAYERACTION\t3", "WINNINGTEXT" })).StartsWith("MOVEPLAYERACTION"))
                    send(l.Contains("F,L") ? "CALL\tME" : "CHECK\tME", new[] { "CALLOUT\t3" });
                Assert.EndsWith("wins 2.00 with Straight Flush", l);
                Assert.EndsWith("wins 2.00 with Straight Flush", send(null, new[] { "WINNINGTEXT" }));
            }
        }

        [Fact]
        public void AShortAllInWinsOnlyTheMainPotTheSidePotGoesToTheBestOfTheOthers()
        {
            using (var server = GameServerHost.Start())
            {
                var alice = GameServerHost.SeatOverSocket(server, "alice@zenravel.test", 101, 1, 3, 40); // 40 chips
                var carol = GameServerHost.SeatOverSocket(server, "carol@zenravel.test", 103, 1, 5, 50);
                carol("POSTBB\tME", new[] { "SETDETAILS\t5" }); // the newcomer's big blind: dealt into the first hand
                alice(null, new[] { "MOVEPLAYERACTION\t1" }); // Hugo (150) acts first, then calls all
                var table = ((System.Collections.IDictionary)server.GetType().GetField("gameTables", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(server))[1];
                table.GetType().GetField("Deck").SetValue(table, new System.Collections.Generic.List<int> { 0, 18, 33, 48, 15 }); // 2c 7d 9h Js 4d
                var seats = (System.Array)table.GetType().GetField("Seats").GetValue(table);
                foreach (var (n, a, b) in new[] { (1, 10, 23), (3, 12, 25), (5, 11, 24) }) // Hugo QQ, Alice AA, Carol KK
                {
                    var cards = (System.Collections.Generic.List<int>)seats.GetValue(n).GetType().GetField("Cards").GetValue(seats.GetValue(n));
                    cards.Clear();
                    cards.AddRange(new[] { a, b });
                }
                alice(null, new[] { "MOVEPLAYERACTION\t3" });
                alice("ALLIN\tME", new[] { "CALLOUT\t3" });
                carol(null, new[] { "MOVEPLAYERACTION\t5" });
                carol("ALLIN\tME", new[] { "CALLOUT\t5" });
                Assert.StartsWith("WINNINGTEXT\t3\t120.00\tAlice wins 120.00 with One Pair", alice(null, new[] { "WINNINGTEXT" }));
                Assert.StartsWith("WINNINGTEXT\t5\t20.00\tCarol wins 20.00 with One Pair", alice(null, new[] { "WINNINGTEXT" }));
            }
        }
    }
}
