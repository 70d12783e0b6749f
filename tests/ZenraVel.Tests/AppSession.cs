using System;
using System.IO;
using System.Linq;
using System.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ZenraVel.Tests
{
    // The app from its start on the device against a fresh GameServer, with fresh settings; lines are found by their text.
    public sealed class AppSession : IDisposable
    {
        public readonly GameServer.Server Server;
        public Phone.Phone Phone { get; private set; }

        AppSession(string dataFile = null)
        {
            // A new settings file for each session, so nothing saved carries into the next test.
            // Tests run one at a time because this variable and ModCommon's statics are shared by
            // the whole process.
            Environment.SetEnvironmentVariable("ZENRAVEL_SETTINGS", Path.Combine(Path.GetTempPath(), "zenravel-test-" + Guid.NewGuid() + ".json"));
            Server = GameServerHost.Start(dataFile);
            Phone = global::Phone.Phone.Start(() => new App());
        }

        // dataFile: the server's data file instead of data.json.
        public static AppSession Start(string dataFile = null) => new AppSession(dataFile);

        public static AppSession SignIn(string email, string password) => new AppSession().LogIn(email, password);

        public AppSession LogIn(string email, string password)
        {
            Phone.Type(Line("txtEmail"), email);
            Phone.Type(Line("txtPassword"), password);
            Tap("btnLogin");
            // A real-money player is greeted by the notifications popup, a player in a running tournament by AutoPopupTournament: close them.
            while (WaitFor("MainTabPage", "NotificationBaners popup", "AutoPopupTournament popup") != "MainTabPage")
                Phone.Back();
            return this;
        }

        // The app started anew on the device with the same server and settings (after it closed itself).
        public AppSession Restart()
        {
            Phone.Dispose();
            // Cleared here because the new App would otherwise start with the old instance's
            // notes.
            ZenraVel.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote.Clear(); // what the app held in memory ends with it
            Phone = global::Phone.Phone.Start(() => new App());
            return this;
        }

        // The number of the first screen line that contains the text.
        public int Line(string text)
        {
            var screen = Phone.Screen();
            // The header is skipped, so index i matches screen[i + 1]. For example, if screen[3]
            // is "12. Button ..." then i is 2 and the result is 12, the number before the first
            // '.'.
            int i = screen.Skip(1).ToList().FindIndex(l => l.Contains(text));
            if (i < 0) throw new InvalidOperationException($"no line with \"{text}\" on the screen:\n" + string.Join("\n", screen));
            return int.Parse(screen[i + 1].Split('.')[0]);
        }

        public void Tap(string text) => Phone.Tap(Line(text));

        // A table button (an action, a bet bar preset, a panel's): its line comes two above its text.
        public void Press(string text) => Phone.Tap(Line("Label \"" + text + "\"") - 2);

        public bool Shows(string text) => Phone.Screen().Any(l => l.Contains(text));

        // Cash Games, then the table by its name: its GameTable opens.
        public AppSession OpenTable(string table)
        {
            Tap("btncashgames");
            Tap(WaitFor("\"" + table + "\""));
            WaitFor("GameTable modal");
            WaitFor("Label \"" + table + "\"");
            return this;
        }

        // The seat's "seat here", then the buy-in form's button (btnMin, btnMax...).
        public void TakeSeat(int seat, string button)
        {
            Tap(WaitFor("imgSeatHere" + seat));
            WaitFor("CreditForm popup");
            Tap(button);
        }

        // The table's slide menu, then its sit out.
        public void SitOut()
        {
            Tap("slider_panel_btn.png");
            Tap("slider_icon_sitout.png");
        }

        // Waits until a screen line (the header included) contains one of the texts; gives the one it found.
        public string WaitFor(params string[] texts)
        {
            // Texts are tried in the order given, so the first text that shows wins, not the first
            // screen line. Polls every 50 ms for up to 10 s.
            var until = DateTime.UtcNow.AddSeconds(10);
            while (DateTime.UtcNow < until)
            {
                var screen = Phone.Screen();
                var found = texts.FirstOrDefault(t => screen.Any(l => l.Contains(t)));
                if (found != null) return found;
                Thread.Sleep(50);
            }
            throw new TimeoutException($"\"{string.Join("\" or \"", texts)}\" did not show:\n" + string.Join("\n", Phone.Screen()));
        }

        public void Dispose()
        {
            // The app's end is the process's end: its open tables close with it.
            foreach (var table in ZenraVel.UtilityClasses.ModCommon.ActiveGameList.Values) table.Dispose();
            ZenraVel.UtilityClasses.ModCommon.ActiveGameList.Clear();
            ZenraVel.UtilityClasses.ModCommon.IsGameTableOpen = false;
            ZenraVel.UtilityClasses.ModCommon.MaxTableOpenCount = 4;
            Phone.Dispose();
            // The server goes last, after the app's tables and phone that talk to it.
            Server.Dispose();
        }
    }
}
