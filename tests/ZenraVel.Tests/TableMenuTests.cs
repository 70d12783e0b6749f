using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Xunit;

namespace ZenraVel.Tests
{
    // At the table: chat, leaving, switching tables.
    public class TableMenuTests
    {
        static AppSession Join(string table)
        {
            System.Console.SetError(new StreamWriter("/tmp/tm-err.log") { AutoFlush = true });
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
            using (var bob = new TcpClient("127.0.0.1", app.Server.TcpPort))
            {
                var reader = new StreamReader(bob.GetStream());
                var writer = new StreamWriter(bob.GetStream()) { AutoFlush = true };
                writer.Write("JOINTBL\tbob@zenravel.test\t1\t1\t1\t1\t9\t127.0.0.1\t102\n");
                app.Tap("chat.png");
                app.Phone.Type(app.Line("TxtMessage"), "hello bob " + new string('x', 70));
                app.Tap("iconsend.png");
                string line;
                while (!(line = reader.ReadLine()).StartsWith("CHAT")) { }
                Assert.Equal("CHAT\t0\talice@zenravel.test>hello bob " + new string('x', 55), line);
                writer.Write("SENDCHAT\thi alice\n");
                app.WaitFor("\"hi alice\"");
                app.Tap("Dealer Chat");
                app.WaitFor("\"bob@zenravel.test : hi alice\"");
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
                app.Tap("\"Exit\"");
                app.WaitFor("MainTabPage");
                string balance = app.WaitFor("Label lblBalance \"2,5", "Label lblBalance \"2,4");
                Assert.DoesNotContain(app.Phone.Screen(), l => l.Contains("lblBalance \"2,400.00\""));
            }
        }
    }
}
