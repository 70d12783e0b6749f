/*
 * Each test signs alice in, opens Cash Games through OpenCashLobby and drives the lobby by tapping
 * screen lines found by their text, then reads the list's rows and toasts to see what the lobby
 * did. Row order is checked by comparing the line numbers AppSession.Line gives, since a row
 * higher in the list has a smaller number. The using block disposes the session at each test's
 * end, which closes any tables the test opened and stops its server.
 */
using System;
using System.Linq;
using Plugin.Settings;
using Xunit;

namespace ZenraVel.Tests
{
    // The cash lobby: browse the tables, sort and filter them, and the join's checks.
    public class CashLobbyTests
    {
        /// <summary>
        /// Waiting for Amber's row makes sure the list has loaded before a test reads it; the
        /// caller owns the session and disposes it.
        /// </summary>
        static AppSession OpenCashLobby()
        {
            var app = AppSession.SignIn("alice@zenravel.test", "alice123");
            app.Tap("btncashgames");
            app.WaitFor("\"Amber\"");
            return app;
        }

        [Fact]
        public void AGameTypeTabTheFiltersResetHideEmptyTablesAndAPullDownChangeTheRows()
        {
            using (var app = OpenCashLobby())
            {
                // Tapping the tab's Off icon turns it On: of Amber, Birch and Cedar, only Birch is
                // still listed.
                app.Tap("GameLobbyBtnPLOOff");
                app.WaitFor("GameLobbyBtnPLOOn");
                Assert.True(app.Shows("\"Birch\"") && !app.Shows("\"Amber\"") && !app.Shows("\"Cedar\""));
                app.Tap("GameLobbyBtnFilter"); // the filter panel: the icon legend, each icon beside its label
                app.WaitFor("\"ICON LEGEND\"");
                // The legend puts each icon on the line right after its label, so the label's line
                // number plus one is the icon's.
                Assert.Equal(app.Line("Label \"Bounty\"") + 1, app.Line("Icon_Bounty"));
                app.Tap("\"Reset\""); // every game type again
                app.WaitFor("\"Cedar\"");
                app.Tap("\"Hide Empty Tables\"");
                // Birch has nobody seated, so it goes, while Amber stays with one of its nine
                // seats taken.
                Assert.True(app.Phone.Until(() => !app.Shows("\"Birch\"")));
                Assert.True(app.Shows("\"Amber\"") && app.Shows("\"1/9\""));
                // A socket player seated at Birch makes it non-empty, but the list only shows that
                // after the pull-down reloads it, when Birch is back with 1/6.
                GameServerHost.SeatOverSocket(app.Server, "carol@zenravel.test", 103, 2, 1, 200); // Birch
                app.Phone.Slide(app.Line("ListView"), 200);
                app.WaitFor("\"Birch\"");
                Assert.True(app.Shows("\"1/6\""));
            }
        }

        [Fact]
        public void TheBlindsSortOrdersByTheBlindsAndTheBuyInSortByTheBuyIn()
        {
            using (var app = OpenCashLobby())
            {
                // Gives a table's line number on the screen, so a smaller number means a row
                // higher in the sorted list.
                Func<string, int> at = name => app.Line("\"" + name + "\"");
                app.Tap("\"Blinds\"");
                Assert.True(at("Dune") < at("Grove") && at("Grove") < at("Birch") && at("Cedar") < at("Fir"));
                app.Tap("\"Buy-In\"");
                Assert.True(at("Fir") < at("Cedar") && at("Cedar") < at("Hazel"));
            }
        }

        [Fact]
        public void APrivateTableRefusesAWrongPasswordAndJoinsWithTheRightOne()
        {
            using (var app = OpenCashLobby())
            {
                app.Tap("\"Cedar\"");
                app.WaitFor("PasswordProtectedPanel popup");
                app.Phone.Type(app.Line("NativeEntry Password"), "birch");
                app.Tap("SubmitImage ImgOK");
                app.WaitFor("Toast \"Invalid Password !!!\"");
                Assert.StartsWith("PasswordProtectedPanel", app.Phone.Screen()[0]);
                app.Phone.Type(app.Line("NativeEntry Password"), "cedar");
                app.Tap("SubmitImage ImgOK");
                app.WaitFor("GameTable modal");
                Assert.Contains(app.Phone.Screen(), l => l.Contains("Label \"Cedar\""));
            }
        }

        [Fact]
        public void AFifthTableIsRefusedWhileAnOpenOneStillReopens()
        {
            using (var app = OpenCashLobby())
            {
                // Back leaves each table open behind the lobby, so four tables stay open, the
                // count MaxTableOpenCount allows.
                foreach (string name in new[] { "Amber", "Birch", "Dune", "Fir" })
                {
                    app.Tap("\"" + name + "\"");
                    app.WaitFor("GameTable modal");
                    app.Phone.Back();
                    app.WaitFor("> NewGameLobby");
                }
                // A fifth table is refused, but tapping Birch, which is already open, still brings
                // its table to the front.
                app.Tap("\"Hazel\"");
                app.WaitFor("Toast \"You can play 4 tables at a time!!!\"");
                app.Tap("\"Birch\"");
                app.WaitFor("GameTable modal");
            }
        }

        [Fact]
        public void AClosedTableAndATableOutsideThePlayersLocationRefuseTheJoin()
        {
            using (var app = OpenCashLobby())
            {
                // Hazel is refused because it is closed; Grove first asks for location access.
                app.Tap("\"Hazel\"");
                app.WaitFor("Toast \"Table not available\"");
                app.Tap("\"Grove\"");
                app.WaitFor("Allow ZenraVel to access this device's location?");
                app.Tap("AlertButton \"Deny\"");
                // After Deny, the next tap on Grove shows Permission Denied, and access is allowed
                // again before the location is set.
                app.Tap("\"Grove\"");
                app.WaitFor("\"Permission Denied\"");
                app.Tap("SubmitImage ImgPermissionCancel");
                app.Tap("AlertButton \"Allow\"");
                // The app reads the device's location from this setting, and at this point Grove
                // refuses the player.
                CrossSettings.Current.AddOrUpdateValue("DeviceLocation", "48.85,2.35");
                app.Tap("\"Grove\"");
                app.WaitFor("Toast \"Table not available for player location\"");
            }
        }
    }
}
