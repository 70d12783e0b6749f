/*
 * Drives the signed-in app through an AppSession and checks the text lines of its screen after
 * menu taps, sign-in, and lost connections. Each test opens its own session in a using block, so
 * the session is disposed even when an assertion fails. Most tests sign in with the same account,
 * and two start signed out so they can reach the login form. Links the app opens are not read from
 * the screen but from the last entry of MainLoop.OpenedUris. Tests that change process-wide state
 * set it before the step that reads it: the version variable and the test server's lobby
 * reachability. The variable is put back in a finally block.
 */
using System;
using System.Linq;
using System.Threading;
using Xamarin.Forms.Internals;
using Xunit;

namespace ZenraVel.Tests
{
    // Career report, feedback, and the common popups: close app, update at sign-in, connection lost.
    public class CommonTests
    {
        /// <summary>
        /// Callers pass the label with its quotes, for example "\"Career\"", because label text
        /// appears quoted in the screen lines.
        /// </summary>
        static void OpenMenu(AppSession app, string entry)
        {
            app.Tap("ContentPage \"Menu\"");
            app.Tap(entry);
        }

        [Fact]
        public void CareerTypeChosenListsItsSessionsAndTheTournamentSectionFolds()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123"))
            {
                // On opening, the report is on a game type whose session S-3117 shows. Choosing
                // Omaha must swap the list to S-3150 and its -24.75 result.
                OpenMenu(app, "\"Career\"");
                app.WaitFor("\"S-3117\"");
                // Before any choice, neither the Omaha session nor the SNG entry of the folded
                // tournament section may show. The taps below must change that.
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("S-3150") || l.Contains("\"SNG\""));
                app.Tap("\"Omaha\"");
                app.WaitFor("\"S-3150\"");
                Assert.Contains(app.Phone.Screen(), l => l.Contains("\"-24.75\""));
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("S-3117"));
                // The first Tournament tap unfolds the section so SNG can be tapped. The second
                // Tournament tap folds it again, so SNG must be gone.
                app.Tap("\"Tournament\"");
                app.Tap("\"SNG\"");
                app.WaitFor("\"T-502\"");
                app.Tap("\"Tournament\"");
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("\"SNG\""));
            }
        }

        [Fact]
        public void FeedbackOpenedShowsItsTypeAndMessage()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123"))
            {
                OpenMenu(app, "\"Feedback\"");
                app.WaitFor("\"Payment\"");
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("\"Game\"")); // carol's
                app.Tap("\"Payment\"");
                // Tapping a feedback entry opens a popup holding its full message, which is
                // checked as one screen line.
                app.WaitFor("DetailedFeedbackMessage popup");
                Assert.Contains(app.Phone.Screen(), l => l.Contains("\"My deposit took two hours to show.\""));
            }
        }

        [Fact]
        public void ContactOpensTheRealMoneyMailAndTwitter()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123"))
            {
                OpenMenu(app, "\"Contact us\"");
                // Waiting for the version label makes sure the contact page has loaded before its
                // links are tapped.
                app.WaitFor("Label lblVersionNumber \"V 2.7.7.0\"");
                app.Tap("lblPokerEmail");
                // Last() picks the link this tap added, since every opened link is appended to
                // MainLoop.OpenedUris.
                Assert.Equal("mailto:care@company.example", MainLoop.OpenedUris.Last().ToString());
                app.Tap("\"Twitter\"");
                Assert.Equal("https://twitter.com/examplepage", MainLoop.OpenedUris.Last().ToString());
            }
        }

        [Fact]
        public void OutOfDateVersionShowsTheUpdatePopupAtSignIn()
        {
            // Set before AppSession.Start, so the app runs with an older version number from the
            // start. Sign-in then brings up the update popup.
            Environment.SetEnvironmentVariable("ZENRAVEL_APP_VERSION", "2.6.0.0");
            try
            {
                using (var app = AppSession.Start())
                {
                    app.Phone.Type(app.Line("txtEmail"), "bob@zenravel.test");
                    app.Phone.Type(app.Line("txtPassword"), "bob123");
                    app.Tap("btnLogin");
                    app.WaitFor("UpdateAppVersion popup");
                    Assert.Contains(app.Phone.Screen(), l => l.Contains("\"ZenraVel has a new version,Please update it!\""));
                    app.Tap("SubmitImage ImgUpdate");
                    // Until polls because closing is not immediate. Only once the app has closed
                    // must the last opened link be the download package.
                    Assert.True(app.Phone.Until(() => app.Phone.Closed));
                    Assert.EndsWith("/app/download/Lorromex.apk", MainLoop.OpenedUris.Last().ToString());
                }
            }
            finally
            {
                // Cleared in finally so that later tests in the same process start without the
                // older version, even if an assertion above failed.
                Environment.SetEnvironmentVariable("ZENRAVEL_APP_VERSION", null);
            }
        }

        [Fact]
        public void DroppedLobbyConnectionShowsNoInternetPopupUntilTheLobbyIsBack()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123"))
            {
                // Cuts the lobby off on the test server while the app is signed in, so the app
                // loses its connection and shows the popup.
                app.Server.SetLobbyDown(true);
                app.WaitFor("NoInternetPopup popup");
                Thread.Sleep(2500); // a reconnect fails meanwhile
                // The first screen line names what is in front. The popup must still be in front
                // after the failed reconnect, not replaced by the main page.
                Assert.StartsWith("NoInternetPopup popup", app.Phone.Screen()[0]);
                app.Server.SetLobbyDown(false);
                // Once the lobby is back, the popup must give way to the main page by itself, with
                // no tap.
                Assert.True(app.Phone.Until(() => app.Phone.Screen()[0].StartsWith("MainTabPage")));
            }
        }

        [Fact]
        public void ALobbyOutOfReachAtSignInShowsNoInternetPopupUntilItIsBack()
        {
            using (var app = AppSession.Start())
            {
                // The lobby is cut off before the login tap, so the loss happens during sign-in.
                // Bringing it back must still finish the sign-in onto the main page.
                app.Server.SetLobbyDown(true);
                app.Phone.Type(app.Line("txtEmail"), "bob@zenravel.test");
                app.Phone.Type(app.Line("txtPassword"), "bob123");
                app.Tap("btnLogin");
                app.WaitFor("NoInternetPopup popup");
                app.Server.SetLobbyDown(false);
                Assert.True(app.Phone.Until(() => app.Phone.Screen()[0].StartsWith("MainTabPage")));
            }
        }

        [Fact]
        public void BackOnTheMainPageAsksBeforeClosingTheApp()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123"))
            {
                // Back on the main page asks for confirmation instead of closing. No must leave
                // the main page in front and the app open. A second Back followed by Yes closes
                // it.
                app.Phone.Back();
                app.WaitFor("CloseApplicationPopup popup");
                app.Tap("SubmitImage ImgNo");
                Assert.StartsWith("MainTabPage", app.Phone.Screen()[0]);
                Assert.False(app.Phone.Closed);
                app.Phone.Back();
                app.Tap("SubmitImage ImgYes");
                Assert.True(app.Phone.Until(() => app.Phone.Closed));
            }
        }
    }
}
