using System.Linq;
using System.Threading;
using Xunit;

namespace ZenraVel.Tests
{
    // The game table: join, take a seat with a buy-in, see the hand dealt; CreditForm's limits.
    public class GameTableTests
    {
        // Signs in and joins the table from the cash lobby.
        static AppSession Join(string email, string password, string table)
        {
            var app = AppSession.SignIn(email, password);
            app.Tap("btncashgames");
            app.Tap(app.WaitFor("\"" + table + "\""));
            app.WaitFor("GameTable modal");
            app.WaitFor("Label \"" + table + "\"");
            return app;
        }

        static void TakeSeat(AppSession app, int seat, string button)
        {
            app.WaitFor("imgSeatHere" + seat);
            app.Tap("imgSeatHere" + seat);
            app.WaitFor("CreditForm popup");
            app.Tap(button);
        }

        [Fact]
        public void JoinShowsTheSeatedPlayerAndABuyInSeatsMeAndLowersTheBalance()
        {
            using (var app = Join("alice@zenravel.test", "alice123", "Amber"))
            {
                app.WaitFor("Label \"Hugo\"");
                Assert.Equal(8, app.Phone.Screen().Count(l => l.Contains("[SeatHere]")));
                app.Tap("imgSeatHere3");
                app.WaitFor("lblStakes \"40/200\"");
                app.Phone.Slide(app.Line("BlindsRangeSlider"), 100);
                app.Tap("ImgSeatOnTable");
                app.WaitFor("Label \"Alice\"");
                app.WaitFor("Label \"98.00\""); // 100 less the big blind of the first hand
                app.Phone.Back();
                app.WaitFor("Label lblBalance \"2,400.00\"");
            }
        }

        [Fact]
        public void ADealtHandShowsMyCardsTheOthersBacksTheDealerChipAndTheFlop()
        {
            using (var app = Join("alice@zenravel.test", "alice123", "Amber"))
            {
                TakeSeat(app, 3, "btnMin"); // the seat's SETDETAILS closes the form
                app.WaitFor("Image [backcard1]");
                var screen = app.Phone.Screen().ToList();
                int me = screen.FindIndex(l => l.Contains("imgPlayer3")), hugo = screen.FindIndex(l => l.Contains("imgPlayer1"));
                Assert.Matches(@"Image \[d_\w\w\.png\]", screen[me - 2]);
                Assert.Matches(@"Image \[d_\w\w\.png\]", screen[me - 1]);
                Assert.Contains("[backcard1]", screen[hugo - 1]);
                Assert.Contains("[DealerChip]", screen[hugo + 3]);
                app.WaitFor("CSTImageFrame [d_"); // my time runs out: I check, and the flop comes
                Assert.Equal(3, app.Phone.Screen().Count(l => l.Contains("CSTImageFrame [d_")));
            }
        }

        [Fact]
        public void ABuyInBelowTheTableMinimumIsRefused()
        {
            using (var app = Join("bob@zenravel.test", "bob123", "Elm"))
            {
                TakeSeat(app, 1, "btnMax");
                app.WaitFor("Toast \"Cannot Buy-In any more chips.\"");
                app.Tap("ImgSeatOnTable"); // 350 of a 400 minimum: the server keeps the seat free
                app.WaitFor("GameTable modal");
                Thread.Sleep(500);
                Assert.Contains(app.Phone.Screen(), l => l.Contains("imgSeatHere1"));
            }
        }

        [Fact]
        public void AReloadNeedsRoomUnderTheTableMaximumAndChipsLeft()
        {
            using (var app = Join("carol@zenravel.test", "carol123", "Birch"))
            {
                TakeSeat(app, 1, "btnMax"); // 500, the table's maximum
                app.WaitFor("Label \"500.00\"");
                app.Tap("imgPlayer1"); // my own seat: the reload form
                app.Tap(app.WaitFor("ImgConfirm"));
                app.WaitFor("Toast \"Cannot Buy-In any more chips.\"");
                app.Phone.Back();
                app.Phone.Back();
                app.Tap("\"Cedar\"");
                app.Phone.Type(app.Line(app.WaitFor("NativeEntry Password")), "cedar");
                app.Tap("SubmitImage ImgOK");
                app.WaitFor("GameTable modal");
                TakeSeat(app, 1, "btnMax"); // all of the 300 left
                app.WaitFor("Label \"300.00\"");
                app.Tap("imgPlayer1");
                app.Tap(app.WaitFor("ImgConfirm"));
                app.WaitFor("Toast \"Not enough Chips.\"");
            }
        }
    }
}
