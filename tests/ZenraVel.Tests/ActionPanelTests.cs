using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ZenraVel.Tests
{
    // The table's action panels the server shows: post the blinds owed, run it twice, the wait list of a full table.
    public class ActionPanelTests
    {
        // A player over the table server's line protocol, seated with 50; gives the first line that starts with one of the words.
        static Func<string, string[], string> Seat(GameServer.Server server, string email, int id, int table, int seat)
        {
            var tcp = new System.Net.Sockets.TcpClient("127.0.0.1", server.TcpPort) { ReceiveTimeout = 20000 };
            var reader = new System.IO.StreamReader(tcp.GetStream());
            var writer = new System.IO.StreamWriter(tcp.GetStream()) { AutoFlush = true };
            Func<string, string[], string> send = (line, until) =>
            {
                if (line != null) writer.WriteLine(line.Replace("ME", email));
                for (string l; (l = reader.ReadLine()) != null;)
                    if (until.Any(l.StartsWith)) return l;
                return null;
            };
            send($"JOINTBL\tME\t1\t{table}\t\t\t9\t\t{id}", new[] { "MAINPOT" });
            send($"SEATONTABLE\tME\t50\t{seat}", new[] { "SETMYASEATNUMBER" });
            return send;
        }

        // Carol at Amber's seat 5, who folds on each turn.
        static void CarolFolds(GameServer.Server server)
        {
            var carol = Seat(server, "carol@zenravel.test", 103, 1, 5);
            var turn = new[] { "MOVEPLAYERACTION\t5" };
            Task.Run(() => { try { for (var l = carol(null, turn); l != null; l = carol("FOLD\tME", turn)) { } } catch (Exception) { } });
        }

        static AppSession OpenTable(string table)
        {
            var app = AppSession.SignIn("alice@zenravel.test", "alice123");
            app.Tap("btncashgames");
            app.Tap(app.WaitFor("\"" + table + "\""));
            app.WaitFor("GameTable modal");
            return app;
        }

        static void Press(AppSession app, string text) => app.Phone.Tap(app.Line("Label \"" + text + "\"") - 2);

        [Fact]
        public void ANewcomerWhileOthersPlayPostsTheBigBlindToBeDealtIn()
        {
            using (var app = OpenTable("Amber"))
            {
                CarolFolds(app.Server);
                app.Tap(app.WaitFor("imgSeatHere3"));
                app.WaitFor("CreditForm popup");
                app.Tap("btnMin");
                Press(app, app.WaitFor("Post BB"));
                app.WaitFor("Label \"38.00\""); // dealt into the next hand with the big blind posted
            }
        }

        [Fact]
        public void AnAllInRunTwiceShowsTwoBoardsAndPaysHalfThePotByEach()
        {
            using (var app = OpenTable("Ivy"))
            {
                app.Tap(app.WaitFor("imgSeatHere2"));
                app.WaitFor("CreditForm popup");
                app.Tap("btnMin");
                app.WaitFor("Label \"Raise\"");
                Press(app, "All In"); // the bet bar: the raise is all my chips
                Press(app, "Raise");
                app.WaitFor("Wants run it twice");
                Press(app, "Yes");
                Assert.True(app.Phone.Until(() => app.Phone.Screen().Count(l => l.Contains("CSTImageFrame [d_")) == 10)); // two boards
                app.WaitFor("wins 40.00 with", "wins 20.00 with"); // the first board's half of the pot of 80
            }
        }

        [Fact]
        public void AWatcherOfAFullTableJoinsItsWaitListAndIsOfferedTheFreedSeat()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123"))
            {
                var carol = Seat(app.Server, "carol@zenravel.test", 103, 9, 2); // Ivy, two seats, is full
                app.Tap("btncashgames");
                app.Tap(app.WaitFor("\"Ivy\""));
                Press(app, app.WaitFor("Join waitList"));
                app.WaitFor("Wait list: 1");
                carol("STANDUP\tME", new[] { "CLEARSTANDUPNSITOUT" });
                app.WaitFor("CreditForm popup");
                app.Tap("btnMin");
                app.WaitFor("Label \"Alice\"");
            }
        }

        [Fact]
        public void BlindsMissedWhileSittingOutArePostedBeforeTheNextHand()
        {
            using (var server = GameServerHost.Start())
            {
                var alice = Seat(server, "alice@zenravel.test", 101, 1, 3);
                alice("SITOUT\tME", new[] { "SETDETAILS\t3" });
                CarolFolds(server);
                for (int hand = 0; hand < 3; hand++) alice(null, new[] { "MESSAGE\t0\tHand #" }); // Hugo and Carol play on
                Assert.Equal("ACTIONPANEL\t3\tPOSTMISSBLINDPANEL", alice("BACK\tME", new[] { "ACTIONPANEL" }));
                alice("POSTMSBB\tME", new[] { "MESSAGE\t0\tHand #" });
                Assert.Contains("\t47.00\t2.00\t", alice(null, new[] { "SETDETAILS\t3" })); // the big blind is live
                Assert.Equal("MAINPOT\t0\t1.00", alice(null, new[] { "MAINPOT" })); // the small blind is dead
            }
        }
    }
}
