using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Xunit;

namespace ZenraVel.Tests
{
    // At the table: chat, leaving, switching tables, the slide menu, a dropped connection.
    public class TableMenuTests
    {
        static AppSession Join(string table)
        {
            var app = AppSession.SignIn("alice@zenravel.test", "alice123");
            app.Tap("btncashgames");
            app.Tap(app.WaitFor("\"" + table + "\""));
            app.WaitFor("Label \"" + table + "\"");
            return app;
        }

        [Fact]
        public void ChatGoesToEveryoneAtTheTableAndComesBack()
        {
            using (var app = Join("Amber"))
            using (var carol = new TcpClient("127.0.0.1", app.Server.TcpPort))
            {
                var reader = new StreamReader(carol.GetStream());
                var writer = new StreamWriter(carol.GetStream()) { AutoFlush = true };
                writer.Write("JOINTBL\tcarol@zenravel.test\t1\t1\t1\t1\t9\t127.0.0.1\t103\nSEATONTABLE\tcarol@zenravel.test\t40\t2\n");
                carol.ReceiveTimeout = 10000;
                string line;
                while (!(line = reader.ReadLine()).StartsWith("SETMYASEATNUMBER")) { }
                app.WaitFor("Label \"Carol\"");
                app.Tap("chat.png");
                app.Phone.Type(app.Line("TxtMessage"), "hello carol");
                app.Tap("iconsend.png");
                while (!(line = reader.ReadLine()).StartsWith("CHAT")) { }
                Assert.Equal("CHAT\t0\talice@zenravel.test>hello carol", line);
                writer.Write("SENDCHAT\thi alice\n");
                app.WaitFor("\"hi alice\"");
                app.Tap("Dealer Chat");
                app.WaitFor("\"Carol : hi alice\"");
            }
        }

        [Fact]
        public void LeavingTheTableEmptiesTheSeatAndReturnsTheChips()
        {
            using (var app = Join("Amber"))
            {
                app.Tap("imgSeatHere3");
                app.WaitFor("CreditForm popup");
                app.Tap("btnMin");
                app.WaitFor("Label \"Alice\"");
                app.Tap("IconCross_TableTab");
                app.WaitFor("You are in the middle of a hand", "Are you sure want to leave the table.");
                app.Tap("ImgExit");
                app.WaitFor("MainTabPage");
                app.WaitFor("Label lblBalance \"2,5", "Label lblBalance \"2,4");
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("lblBalance \"2,400.00\""));
            }
        }
        [Fact]
        public void TheTabBarSwitchesBetweenTwoOpenTables()
        {
            using (var app = Join("Amber"))
            {
                app.Tap("IconMainLobby_TableTab");
                app.Tap(app.WaitFor("\"Birch\""));
                app.WaitFor("Label \"Birch\"");
                System.Threading.Thread.Sleep(300);
                Assert.Equal(2, app.Phone.Screen().Count(l => l.Contains("toptablebell3.json") || l.Contains("BoxView")));
                app.Phone.Tap(app.Phone.Screen().Skip(1).Where(l => l.Contains("BoxView")).Select(l => int.Parse(l.Split('.')[0])).First());
                app.WaitFor("Label \"Amber\"");
            }
        }

        [Fact]
        public void TheSlideMenuOpensTheSettings()
        {
            using (var app = Join("Amber"))
            {
                app.Tap("slider_panel_btn.png");
                app.Tap("slider_icon_settings.png");
                app.WaitFor("SettingPopup popup");
            }
        }
        [Fact]
        public void ADroppedTableConnectionShowsTheOverlayAndRejoins()
        {
            using (var app = Join("Amber"))
            {
                app.Server.SetLobbyDown(true);
                app.WaitFor("NoInternetPopup popup");
                app.Server.SetLobbyDown(false);
                app.WaitFor("Trying to reconnect please wait!");
                Assert.True(app.Phone.Until(() => !app.Phone.Screen().Any(l => l.Contains("Trying to reconnect"))));
                Assert.Contains(app.Phone.Screen(), l => l.Contains("Label \"Hugo\""));
            }
        }
    }
}
