/*
 * Drives the app through an AppSession against a local test server: each test starts or signs in,
 * taps controls by the text of their screen lines, and waits for lines to appear in the dump that
 * Phone.Screen returns. Each test uses a fresh session that is disposed when its using block ends.
 */
using System.Linq;
using Xunit;

namespace ZenraVel.Tests
{
    // The app's start: sign-in, the home screen, the play-money menu and logout.
    public class StartTests
    {
        [Fact]
        public void SignInRefusesAWrongPasswordThenReachesTheHomeScreen()
        {
            // Start leaves the app on the login page, unlike SignIn, so a refused attempt can be
            // made first.
            using (var app = AppSession.Start())
            {
                app.Phone.Type(app.Line("txtEmail"), "alice@zenravel.test");
                app.Phone.Type(app.Line("txtPassword"), "nope");
                app.Tap("btnLogin");
                app.WaitFor("Toast \"Invalid email or password\"");
                // After the refusal, the first screen line must still be the login page. Retyping
                // only the password relies on the email field keeping its text.
                Assert.StartsWith("LoginPage", app.Phone.Screen()[0]);
                app.Phone.Type(app.Line("txtPassword"), "alice123");
                app.Tap("btnLogin");
                // Sign-in raises two popups in turn, the banners and then the tournament one. Each
                // is closed with Back before the lobby shows.
                app.WaitFor("NotificationBaners popup");
                app.Phone.Back();
                app.WaitFor("AutoPopupTournament popup"); // her running tournament
                app.Phone.Back();
                app.WaitFor("MainTabPage > HomeLobby");
                app.WaitFor("Label lblBalance \"2,500.00\"");
                Assert.Contains(app.Phone.Screen(), l => l.Contains("Image btncashgames"));
                app.Tap("Image [gift]");
                // The gift page's address is built from the port the test server listens on, so
                // this checks that the web view points at that server.
                app.WaitFor("WV_AppGift = http://127.0.0.1:" + app.Server.HttpPort + "/app/rewards.asp");
                Assert.Contains(app.Phone.Screen(), l => l.Contains("lblNotifiHeader \"Rewards\""));
                Assert.Equal(3, ZenraVel.UtilityClasses.SettingsImplementationChanges.GiftVersionCode); // the server's rewards version
            }
        }

        [Fact]
        public void ReloadChipsRaisesThePlayMoneyBalance()
        {
            using (var app = AppSession.SignIn("bob@zenravel.test", "bob123"))
            {
                app.WaitFor("Label lblBalance \"350.00\"");
                app.Tap("ContentPage \"Menu\"");
                app.Tap("icon_dashboard");
                // Starting from 350.00, the menu's dashboard item must reload play money to
                // 10,000.00.
                app.WaitFor("Label lblBalance \"10,000.00\"");
            }
        }

        [Fact]
        public void TheCashGamesButtonSwitchesToTheCashTab()
        {
            using (var app = AppSession.SignIn("bob@zenravel.test", "bob123"))
            {
                app.Tap("btncashgames");
                app.WaitFor("MainTabPage > NewGameLobby \"Cash Games\"");
                app.WaitFor("\"Elm\"");
            }
        }

        [Fact]
        public void LogoutFromTheMenuEndsTheApp()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123"))
            {
                app.Tap("ContentPage \"Menu\"");
                app.Tap("\"Logout\"");
                app.WaitFor("SwitchAccountPopup");
                Assert.Contains(app.Phone.Screen(), l => l.Contains("\"Do you really want to Logout?\""));
                app.Tap("SubmitImage ImgYes");
                // Confirming the logout must close the app entirely, so Until has to see Closed
                // become true.
                Assert.True(app.Phone.Until(() => app.Phone.Closed));
            }
        }
    }
}
