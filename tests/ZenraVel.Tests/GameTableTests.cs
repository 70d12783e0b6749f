/*
 * Exercises the game table through a signed-in AppSession: opening a table, taking a seat with a
 * buy-in through the credit form, standing up, reloading chips, the table logo, and a hand being
 * dealt. Most tests reach a table with OpenTable. They seat either through TakeSeat or by tapping
 * a seat, sliding BlindsRangeSlider, and tapping ImgSeatOnTable. Chip counts and balances are then
 * read back as label text. One test seats the player from a second connection through
 * GameServerHost.SeatOverSocket, so the table is opened in the middle of that player's turn. The
 * credit form's limits are checked per account and table by the toast each case must raise.
 */
using System.Linq;
using Xunit;

namespace ZenraVel.Tests
{
    // The game table: join, take a seat with a buy-in, stand up and sit again, see the hand dealt, open it during my turn; CreditForm's limits.
    public class GameTableTests
    {
        [Fact]
        public void JoinShowsTheSeatedPlayerAndABuyInSeatsMeAndLowersTheBalance()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                app.WaitFor("Label \"Hugo\"");
                // Eight free-seat markers must show while the other player's seat is taken.
                Assert.Equal(8, app.Phone.Screen().Count(l => l.Contains("[SeatHere]")));
                app.Tap("imgSeatHere3");
                app.WaitFor("lblStakes \"40/200\"");
                // Sliding to 100 makes a buy-in of 100. The seat then shows 98, because 100 - 2 =
                // 98 after the big blind.
                app.Phone.Slide(app.Line("BlindsRangeSlider"), 100);
                app.Tap("ImgSeatOnTable");
                app.WaitFor("Label \"Alice\"");
                app.WaitFor("Label \"98.00\""); // 100 less the big blind of the first hand
                // Back leaves the table so the lobby's balance label can be read. The chips placed
                // at the seat are no longer counted in the balance.
                app.Phone.Back();
                // This fits a balance of 2,500 before the buy-in: 2,500 - 100 = 2,400. The reload
                // test's 2,360 agrees with the same starting figure.
                app.WaitFor("Label lblBalance \"2,400.00\"");
            }
        }

        [Fact]
        public void AfterStandingUpABuyInSeatsMeAgain()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                app.TakeSeat(3, "btnMin");
                app.WaitFor("imgPlayer3");
                // Standing up goes through the sit-out state: the Standup label is only waited for
                // after SitOut.
                app.SitOut();
                app.WaitFor("Label \"Standup\"");
                app.Press("Standup");
                app.TakeSeat(3, "btnMin"); // a buy-in, not a reload of the seat I left
                app.WaitFor("imgPlayer3");
            }
        }

        [Fact]
        public void TheTableLogoOpensTheSponsorPageOnlyWhileSponsorLinksAreOn()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                app.Tap("[TableLogo]");
                app.WaitFor("Label lblHeader \"Sponser\"");
                app.Phone.Back();
                // The flag is a static setting the logo tap depends on. Turning it off between two
                // taps changes the second tap's result without reopening the table.
                ZenraVel.UtilityClasses.SettingsImplementationChanges.IsEnableSponsorLink = false;
                app.Tap("[TableLogo]");
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("Sponser"));
            }
        }

        [Fact]
        public void ADealtHandShowsMyCardsTheOthersBacksTheDealerChipAndTheFlop()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                app.TakeSeat(3, "btnMin"); // the seat's SETDETAILS closes the form
                app.WaitFor("Image [backcard1]");
                var screen = app.Phone.Screen().ToList();
                // Seats are located by their index in the screen list, and the checks below read
                // fixed offsets from them. The own two face cards sit just above the own seat
                // image, a card back sits just above seat 1's image, and the dealer chip is three
                // lines below it.
                int me = screen.FindIndex(l => l.Contains("imgPlayer3")), hugo = screen.FindIndex(l => l.Contains("imgPlayer1"));
                Assert.Matches(@"Image \[d_\w\w\.png\]", screen[me - 2]);
                Assert.Matches(@"Image \[d_\w\w\.png\]", screen[me - 1]);
                Assert.Contains("[backcard1]", screen[hugo - 1]);
                Assert.Contains("[DealerChip]", screen[hugo + 3]);
                app.WaitFor("CSTImageFrame [d_"); // my time runs out: I check, and the flop comes
                // Exactly three board cards must show: the flop, and not yet the turn.
                Assert.Equal(3, app.Phone.Screen().Count(l => l.Contains("CSTImageFrame [d_")));
            }
        }

        [Fact]
        public void OpeningTheTableDuringMyTurnShowsMyButtons()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123"))
            {
                var alice = GameServerHost.SeatOverSocket(app.Server, "alice@zenravel.test", 101, 1, 3, 40); // seated from another phone
                app.Tap("btncashgames");
                string amber = app.WaitFor("\"Amber\"");
                // A null line sends nothing. It only reads the socket until the server announces
                // seat 3's action, so the table is opened during that turn.
                alice(null, new[] { "MOVEPLAYERACTION\t3" });
                // amber holds the lobby line found earlier, so this tap opens the table that was
                // listed.
                app.Tap(amber);
                app.WaitFor("Label \"Fold\"");
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("CSTImageFrame [d_")); // still my turn before the flop
            }
        }

        [Fact]
        public void AReloadAddsChipsToMySeat()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Dune"))
            {
                app.Tap(app.WaitFor("imgSeatHere2"));
                app.Phone.Slide(app.Line(app.WaitFor("BlindsRangeSlider")), 100);
                app.Tap("ImgSeatOnTable");
                // The own seat's image opens the reload form rather than the buy-in form.
                // Confirming its 40 gives 100 + 40 = 140 at the seat.
                app.Tap(app.WaitFor("imgPlayer2")); // my own seat: the reload form, 40 to start with
                app.Tap(app.WaitFor("ImgConfirm"));
                app.WaitFor("Label \"140.00\"");
                app.Phone.Back();
                // The whole 140 at the seat has left the balance, which is 40 below the 2,400 left
                // by a 100 buy-in alone.
                app.WaitFor("Label lblBalance \"2,360.00\"");
            }
        }

        [Fact]
        public void AReloadOfAStackAtTheMinimumBuyInIsTaken()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Dune"))
            {
                // A stack already at the minimum can still be reloaded: 40 + 40 = 80.
                app.TakeSeat(2, "btnMin"); // 40, Dune's minimum
                app.Tap(app.WaitFor("imgPlayer2"));
                app.Tap(app.WaitFor("ImgConfirm")); // 40 more
                app.WaitFor("Label \"80.00\"");
            }
        }

        [Theory]
        [InlineData("bob@zenravel.test", "bob123", "Elm", "Cannot Buy-In any more chips.")] // 350 of a 400 minimum
        [InlineData("carol@zenravel.test", "carol123", "Birch", "Cannot Buy-In any more chips.")] // a reload at the 500 maximum
        [InlineData("carol@zenravel.test", "carol123", "Fir", "Not enough Chips.")] // a reload with all 800 at the table
        public void CreditFormLimitsGiveTheirToasts(string email, string password, string table, string toast)
        {
            using (var app = AppSession.SignIn(email, password).OpenTable(table))
            {
                // btnMax asks for the form's largest buy-in in every case.
                app.TakeSeat(1, "btnMax");
                // Elm's case fails at the buy-in itself. Only the other tables go on to open the
                // reload form on their own seat.
                if (table != "Elm")
                {
                    app.Tap(app.WaitFor("imgPlayer1"));
                    app.Tap(app.WaitFor("ImgConfirm"));
                }
                app.WaitFor("Toast \"" + toast + "\"");
            }
        }
    }
}
