/*
 * Tournament tests sign in, open the tournament list and usually a tournament's details page. They
 * check the lobby's tabs and filter, registration paid in cash or by ticket, the refusals for a
 * low balance and for a private password, the bounty popup, and joining started events.
 * OpenTourney holds the shared path up to the details page. The scheduled-start test instead
 * launches with an edited copy of the server's data file, so its tournament begins shortly after
 * launch.
 */
using System.Linq;
using Xunit;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Tests
{
    // Tournaments: the lobby tab, the details page, registering and its refusals, unregistering, bounty info, running tournaments.
    public class TournamentTests
    {
        /// <summary>
        /// Signs in and opens the named tournament's details page by its quoted text. The caller
        /// owns and disposes the returned session.
        /// </summary>
        static AppSession OpenTourney(string email, string password, string name)
        {
            var app = AppSession.SignIn(email, password);
            app.Tap("\"Tournaments\"");
            app.WaitFor("\"" + name + "\"");
            app.Tap("\"" + name + "\"");
            app.WaitFor("TournamentGameDetails modal");
            return app;
        }

        [Fact]
        public void TheTournamentTabListsTheTournamentsByGameTypeAndFilterAndOpensOne()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123"))
            {
                app.Tap("btnTournies");
                app.WaitFor("\"Sunday Starter\"");
                app.Tap("BtnOmaha_Over");
                Assert.True(app.Shows("\"Omaha Sprint\"") && app.Shows("\"Freeroll Friday\"") && !app.Shows("\"Sunday Starter\""));
                // The game-type tab and the filter combine. Sit & Go on the Omaha tab leaves no
                // match and shows the empty-list image, while the All games tab under the same
                // filter shows only the sit-and-go.
                app.Tap("BtnFilter");
                app.Tap("\"Sit & Go\"");
                Assert.True(app.Shows("ImgNoDataFound") && !app.Shows("\"Omaha Sprint\""));
                app.Tap("BtnAllGames_Over");
                Assert.True(app.Shows("\"Heads-up Sit & Go\"") && !app.Shows("\"Sunday Starter\""));
                app.Tap("BtnFilter");
                // Resetting the filter to All brings back the full list, so the running event can
                // be opened.
                app.Tap("\"All\"");
                app.Tap("\"Nightly Hold'em\"");
                app.WaitFor("\"Status: Running\"");
                // A running tournament's page shows its table id and level in place of the
                // register button.
                Assert.True(app.Shows("\"50301\"") && app.Shows("\"Level 1\"") && app.Shows("\"Table ID : 50301\"") && !app.Shows("BtnRegister"));
            }
        }

        [Fact]
        public void RegisteringWithCashTakesTheFeeAndUnregisteringGivesItBack()
        {
            using (var app = OpenTourney("alice@zenravel.test", "alice123", "Sunday Starter"))
            {
                app.Tap("BtnRegister");
                app.WaitFor("\"Do you wish to pay 10-1 for this event?\"");
                app.Tap("BtnOk");
                app.WaitFor("\"You are registered\"");
                // 2,500.00 less 2,489.00 is 11, the 10 plus 1 of the fee prompt. Unregistering
                // must restore the full 2,500.00.
                app.WaitFor("lblBalance \"2,489.00\"");
                Assert.True(app.Shows("\"Alice\"") && app.Shows("\"Players: 2/90\""));
                app.Tap("BtnUnregister");
                app.Tap("lblBtnConfirm");
                app.WaitFor("lblBalance \"2,500.00\"");
                app.WaitFor("BtnRegister");
                Assert.False(app.Shows("\"Alice\""));
            }
        }

        [Fact]
        public void ARegistrationBeyondTheBalanceIsRefusedAndDepositOpensTheCashier()
        {
            using (var app = OpenTourney("carol@zenravel.test", "carol123", "High Roller"))
            {
                app.Tap("BtnRegister");
                // The refusal comes twice, first a dialog and then, after OK, a toast. The page
                // then offers Deposit, which must open the cashier.
                app.WaitFor("\"Not enough balance to register.\"");
                app.Tap("BtnOk");
                app.WaitFor("Toast \"Not Enough Balance to register\"");
                app.Tap("BtnDeposit");
                app.WaitFor("CashierHomePage modal");
            }
        }

        [Fact]
        public void ATicketPaysTheRegistrationAndComesBackOnUnregistering()
        {
            using (var app = OpenTourney("alice@zenravel.test", "alice123", "Bounty Hunter"))
            {
                app.Tap("BtnRegister");
                app.WaitFor("\"Congratulations!!! You already have a ticket for this tournament.\"");
                // The ticket row is found by position: the last numbered Grid line above
                // LblTicketName is tapped, then the picker's first entry is chosen.
                int ticket = app.Line("LblTicketName");
                app.Phone.Tap(app.Phone.Screen().Where(l => l.Contains(". Grid *")).Select(l => int.Parse(l.Split('.')[0])).Last(n => n < ticket));
                app.Phone.Pick(app.Line("TicketPicker"), 0);
                app.Tap("BtnOk");
                app.WaitFor("\"You are registered\"");
                // Paying by ticket must leave the cash balance at 2,500.00.
                Assert.True(app.Shows("lblBalance \"2,500.00\""));
                app.Tap("BtnUnregister");
                app.Tap("lblBtnConfirm");
                app.WaitFor("BtnRegister");
                app.Tap("BtnRegister");
                // After unregistering, registering again must offer the same ticket, which shows
                // it was returned.
                app.WaitFor("\"T-7001 | Bounty Hunter ticket\"");
            }
        }

        [Fact]
        public void APrivateTournamentShowsOnlyAfterItsPassword()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123"))
            {
                app.Tap("\"Tournaments\"");
                app.WaitFor("\"Private Club Cup\"");
                app.Tap("\"Private Club Cup\"");
                app.WaitFor("PasswordProtectedPanel popup");
                // Cancelling the password panel must return to the tournament lobby without
                // opening the event. Entering the password then opens the details page.
                app.Tap("ImgCancel");
                app.WaitFor("MainTabPage > NewTourneyLobby");
                app.Tap("\"Private Club Cup\"");
                app.WaitFor("PasswordProtectedPanel popup");
                app.Phone.Type(app.Line("NativeEntry Password"), "club");
                app.Tap("ImgOK");
                app.WaitFor("\"Status: Registering\"");
            }
        }

        [Fact]
        public void BountyInfoShowsTheBountyTournamentsValues()
        {
            using (var app = OpenTourney("alice@zenravel.test", "alice123", "Bounty Hunter"))
            {
                app.Tap("BtnBountyInfo");
                app.WaitFor("BountyTournamentInfo popup");
                app.WaitFor("\"KNOCKOUT\"");
                Assert.True(app.Shows("\"Bounty Pool\"") && app.Shows("\"20.00\"") && app.Shows("\"Knock a player out to win the bounty on his head.\""));
                app.Tap("lblOK");
                app.WaitFor("TournamentGameDetails modal");
            }
        }

        [Fact]
        public void AStartedSitAndGoOffersItsTableAndJoinOpensItUpToTheTableLimit()
        {
            using (var app = OpenTourney("alice@zenravel.test", "alice123", "Heads-up Sit & Go"))
            {
                // Caps open tables at one through Phone.Invoke before registering. Joining this
                // event's table must still succeed under that cap.
                app.Phone.Invoke(() => ModCommon.MaxTableOpenCount = 1);
                app.Tap("BtnRegister");
                app.Tap("BtnOk");
                app.WaitFor("AutoPopupTournament popup");
                app.Tap("ImgJoin");
                // Join with nothing selected must only show a toast. Selecting the event shows its
                // tick, and Join then opens its table.
                app.WaitFor("Toast \"Please select tournament to join!\"");
                app.Tap("\"Heads-up Sit & Go\"");
                app.WaitFor("[Tourney_TickOn]");
                app.Tap("ImgJoin");
                app.WaitFor("GameTable modal");
            }
        }

        // Sunday Starter, due in a few seconds (Carol registered): Alice registers, it starts at its time, and both sit at its table.
        [Fact]
        public void AScheduledTournamentStartsAtItsTimeAndSeatsItsPlayers()
        {
            // Copies the server data with the first tournament's StartTime set 15 seconds ahead in
            // sortable format. The copy goes to a temp file that the app is started with, so
            // data.json itself is left unchanged.
            var data = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data.json")));
            var start = System.DateTime.UtcNow.AddSeconds(15);
            data["Tournaments"][0]["StartTime"] = start.ToString("s");
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, data.ToString());
            // Start with the edited file followed by LogIn, rather than SignIn, so the session
            // runs on that data.
            using (var app = AppSession.Start(file).LogIn("alice@zenravel.test", "alice123"))
            {
                app.Tap("\"Tournaments\"");
                app.Tap(app.WaitFor("\"Sunday Starter\""));
                app.Tap(app.WaitFor("BtnRegister"));
                app.Tap("BtnOk");
                app.WaitFor("\"You are registered\"");
                // Waits up to 20000 for the start time to pass. The result isn't asserted; the
                // popup wait that follows checks that the tournament started.
                app.Phone.Until(() => System.DateTime.UtcNow > start, 20000);
                app.WaitFor("AutoPopupTournament popup");
                app.Tap("\"Sunday Starter\"");
                app.WaitFor("[Tourney_TickOn]");
                app.Tap("ImgJoin");
                // The other registered player's name at the table shows that both players were
                // seated.
                app.WaitFor("Label \"Carol\"");
                Assert.True(app.Shows("GameTable modal") && app.Shows("Label \"Alice\""));
            }
        }
    }
}
