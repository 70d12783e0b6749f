using System;
using System.Linq;
using Xunit;

namespace ZenraVel.Tests
{
    // The table's profiles: another player's note and mute, my profile's stats and avatar; the hands played.
    public class HistoryTests
    {
        static AppSession Join(string email, string password, string table)
        {
            var app = AppSession.SignIn(email, password);
            app.Tap("btncashgames");
            app.Tap(app.WaitFor("\"" + table + "\""));
            app.WaitFor("GameTable modal");
            return app;
        }

        [Fact]
        public void Dump()
        {
            using (var app = Join("alice@zenravel.test", "alice123", "Amber"))
            {
                app.WaitFor("Label \"Hugo\"");
                app.Tap("imgPlayer1");
                app.WaitFor("ShowOtherProfileData popup");
                System.Threading.Thread.Sleep(500);
                Console.Error.WriteLine(string.Join("\n", app.Phone.Screen()));
            }
        }
    }
}
