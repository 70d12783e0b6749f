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
                app.WaitFor("Label \"1/9\"");
                app.Tap("Label \"Amber\"");
                app.WaitFor("GameTable modal");
                app.Tap("IconMainLobby_TableTab");
                app.Tap(". BoxView"); // the close box over the table's close icon
                app.WaitFor("\"No active tables\"");
                Assert.Empty(ModCommon.ActiveGameList);
            }
        }

        [Fact]
        public void AnUnreachableServerShowsCloseGameTableViewWhoseOkClosesTheTable()
        {
            using (var app = AppSession.SignIn("alice@zenravel.test", "alice123").OpenTable("Amber"))
            {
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
