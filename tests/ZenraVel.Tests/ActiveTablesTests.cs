using Xunit;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Tests
{
    // The active tables page (reopen, close) and a table whose server can't be reached.
    public class ActiveTablesTests
    {
        [Fact]
        public void TheActiveListReopensATableAndItsCloseClosesIt()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                app.Tap("IconMainLobby_TableTab");
                app.Tap("ActiveTablePage \"Active\"");
                // The table opened above is now on the Active page.
                app.WaitFor("Label \"1/9\"");
                app.Tap("Label \"Amber\"");
                app.WaitFor("GameTable modal");
                app.Tap("IconMainLobby_TableTab");
                app.Tap(". BoxView"); // the close box over the table's close icon
                app.WaitFor("\"No active tables\"");
                // Closing from the list also takes the table out of the app's own list, not only
                // off the screen.
                Assert.Empty(ModCommon.ActiveGameList);
            }
        }

        // A running tournament's table row opens the table to Bob, who has no seat there: he watches, the tournament is on the Watcher
        // tab, whose row reopens the table; leaving the table takes it off.
        [Fact]
        public void AWatchedTournamentIsOnTheWatcherTabUntilItsTableIsLeft()
        {
            using (var app = AppSession.SignIn("bob@zenravel.test", "bob123"))
            {
                app.Tap("\"Tournaments\"");
                app.Tap(app.WaitFor("\"Nightly Hold'em\""));
                app.Tap(app.WaitFor("IconrightArrow"));
                app.WaitFor("GameTable modal");
                app.Tap("IconMainLobby_TableTab");
                app.Phone.Back();
                app.Tap("ActiveTablePage \"Active\"");
                app.Tap("lblWatcherTab");
                app.Tap(app.WaitFor("Label \"Nightly Hold'em\""));
                app.WaitFor("GameTable modal");
                // Leaving the table, not just hiding it, is what takes the tournament off the
                // Watcher tab.
                app.Tap("IconCross_TableTab");
                app.Tap("ImgExit");
                app.WaitFor("\"No active tables\"");
            }
        }

        [Fact]
        public void AnUnreachableServerShowsCloseGameTableViewWhoseOkClosesTheTable()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
                // With the lobby down, both the table's reconnect and the lobby fail.
                app.Server.SetLobbyDown(true);
                Assert.True(app.Phone.Until(() => app.Shows("Could not connect to server!!"), 40000)); // the reconnect timer's five tries, 5 s apart, all fail
                app.Tap("ImgExit");
                app.WaitFor("NoInternetPopup popup"); // the lobby, in front again, shows its own
                Assert.Empty(ModCommon.ActiveGameList);
                app.Server.SetLobbyDown(false);
                Assert.True(app.Phone.Until(() => app.Phone.Screen()[0].StartsWith("MainTabPage")));
            }
        }
    }
}
