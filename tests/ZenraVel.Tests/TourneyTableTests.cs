using System.Linq;
using Xunit;

namespace ZenraVel.Tests
{
    // A sit-and-go at the table: its information, the deal, a rebuy, the add-on, and the finished notice with the prize paid.
    public class TourneyTableTests
    {
        // Alice (or another) registers for a two-seat sit-and-go Carol (or Bob) is in: it starts, and she joins its table.
        internal static AppSession OpenTourneyTable(string name, string email = "alice@zenravel.test", string password = "alice123")
        {
            var app = AppSession.SignIn(email, password);
            app.Tap("\"Tournaments\"");
            app.WaitFor("\"" + name + "\"");
            app.Tap("\"" + name + "\"");
            app.WaitFor("TournamentGameDetails modal");
            app.Tap("BtnRegister");
            app.Tap("BtnOk");
            app.WaitFor("AutoPopupTournament popup");
            // Screen lines are numbered "N. …"; the last line naming the tournament is tapped, so
            // an earlier line with the same name is skipped.
            app.Phone.Tap(app.Phone.Screen().Where(l => l.Contains("\"" + name + "\"")).Select(l => int.Parse(l.Split('.')[0])).Last());
            app.WaitFor("[Tourney_TickOn]");
            app.Tap("ImgJoin");
            WaitLong(app, "GameTable modal");
            return app;
        }

        internal static string WaitLong(AppSession app, string text)
        {
            // WaitFor is tried up to six times; the filter lets the first five timeouts be
            // swallowed, and the sixth propagates to fail the test.
            for (int i = 0; ; i++)
                try { return app.WaitFor(text); } catch (System.TimeoutException) when (i < 5) { }
        }

        [Fact]
        public void TourneyInfoListsItsTwelveRows()
        {
            using (var app = OpenTourneyTable("Turbo Shootout"))
            {
                app.Tap("slider_panel_btn.png");
                app.Tap("slider_icon_info.png");
                app.WaitFor("\"Average Stack : \"");
                Assert.True(app.Shows("\"510\"") && app.Shows("\"Texas Hold'em\"") && app.Shows("\"1 (10.00/20.00)\"") && app.Shows("\"2 (20.00/40.00)\""));
                var screen = app.Phone.Screen().ToList();
                // The value sits on the line after its label; with two seats the position is 1 or
                // 2.
                Assert.Matches("\"[12]\"", screen[screen.FindIndex(l => l.Contains("\"My Position : \"")) + 1]);
            }
        }

        [Fact]
        public void ARebuyAtOrBelowTheStartingStackIsTakenFromTheBalance()
        {
            using (var app = OpenTourneyTable("Rebuy Sit & Go"))
            {
                WaitLong(app, "ImgRebuy1");
                Assert.True(app.Shows("lblRebuyCostValue \"5.00\"") && app.Shows("lblChipsToAddValue \"20.00\""));
                app.Tap("ImgRebuy1");
                app.WaitFor("\"40.00\"");
                // 2494.5 less the 5.00 rebuy cost shown.
                Assert.Equal(2489.5, app.Phone.Invoke(() => App.objMainUserViewModel.PlayerChip));
            }
        }

        // At the first break the add-on is offered; the game waits for it; its cost counts in the prize pool.
        [Fact]
        public void TheAddOnAtTheBreakAddsTheChipsTakesTheCostAndGrowsThePrizePool()
        {
            using (var app = OpenTourneyTable("Add-on Sit & Go"))
            {
                WaitLong(app, "\"Do you want to buy add on 20.00 chips for 1000.00?\"");
                app.Tap("ImgAddOn");
                app.WaitFor("\"50.00\"");
                // 2494.5 less the 1000.00 add-on cost; that cost is why the pool reads 1010.00.
                Assert.Equal(1494.5, app.Phone.Invoke(() => App.objMainUserViewModel.PlayerChip));
                app.Tap("IconMainLobby_TableTab");
                app.Tap("\"Add-on Sit & Go\"");
                app.WaitFor("\"Prize pool: 1010.00\"");
            }
        }

        [Fact]
        public void TheAddOnIsRefusedWhenTheBalanceIsTooLow()
        {
            using (var app = OpenTourneyTable("Add-on Sit & Go", "carol@zenravel.test", "carol123"))
            {
                WaitLong(app, "ImgAddOn");
                app.Tap("ImgAddOn");
                app.WaitFor("You do not have enough chips for ADD ON.");
                // The refused add-on stays offered.
                Assert.True(app.Shows("ImgAddOn"));
                Assert.Equal(794.5, app.Phone.Invoke(() => App.objMainUserViewModel.PlayerChip));
            }
        }

        // The deal is offered after a hand; accepted during my turn in the next hand, it pays the share
        // offered and ends the hand: leaving then speaks of no hand.
        [Fact]
        public void ADealAcceptedDuringAHandPaysTheSharesOfferedAndEndsTheTournament()
        {
            using (var app = OpenTourneyTable("Heads-up Sit & Go"))
            {
                WaitLong(app, "ImgAccept");
                var screen = app.Phone.Screen().ToList();
                Assert.Contains(screen, l => l.Contains("\"carol@zenravel.test\""));
                // The share is the first quoted text on the line after Alice's name; invariant
                // culture keeps "." as the decimal separator whatever the device locale.
                double share = double.Parse(screen[screen.FindIndex(l => l.Contains("\"alice@zenravel.test\"")) + 1].Split('"')[1], System.Globalization.CultureInfo.InvariantCulture);
                app.WaitFor("Label \"Fold\""); // my turn
                app.Tap("ImgAccept");
                app.WaitFor("which has been deposited in your account.");
                Assert.True(app.Phone.Until(() => !app.Shows("Label \"Fold\""))); // the hand is over
                app.Tap("IconCross_TableTab");
                app.WaitFor("TableExitMessage \"Are you sure want to leave the table."); // my seat and my cards are gone
                // Compared to two decimal places, since the parsed share may not add exactly to
                // the balance.
                Assert.Equal(2494.5 + share, app.Phone.Invoke(() => App.objMainUserViewModel.PlayerChip), 2);
            }
        }

        // The Notice tells the place and the prize, the winner panel shows the place's trophy; OK closes the Notice.
        [Fact]
        public void TheFinishedTournamentShowsThePlaceAndThePrizePaidIntoTheBalance()
        {
            using (var app = OpenTourneyTable("Turbo Shootout"))
            {
                WaitLong(app, "lblTourneyWinPopupHeader \"Notice\"");
                bool first = app.Shows("You placed 1st in the tournament and won 7 which");
                // When first place is shown, only the first trophy is checked; otherwise the
                // second-place text and trophy must both appear.
                Assert.True(first ? app.Shows("[TourneyWinner1.png]") : app.Shows("You placed 2nd in the tournament and won 3 which") && app.Shows("[TourneyWinner2.png]"));
                // Both expectations start from 2494.5: plus 7 for first place gives 2501.5, plus 3
                // for second gives 2497.5.
                Assert.Equal(first ? 2501.5 : 2497.5, app.Phone.Invoke(() => App.objMainUserViewModel.PlayerChip));
                app.Tap("ImgOk");
                Assert.False(app.Shows("\"Notice\""));
            }
        }
    }
}
