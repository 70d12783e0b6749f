using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace ZenraVel.Tests
{
    // The app from its start on the device against a fresh GameServer, with fresh settings; lines are found by their text.
    public sealed class AppSession : IDisposable
    {
        public readonly GameServer.Server Server;
        public readonly Phone.Phone Phone;

        AppSession()
        {
            Environment.SetEnvironmentVariable("ZENRAVEL_SETTINGS", Path.Combine(Path.GetTempPath(), "zenravel-test-" + Guid.NewGuid() + ".json"));
            Server = GameServerHost.Start();
            Phone = global::Phone.Phone.Start(() => new App());
        }

        public static AppSession Start() => new AppSession();

        public static AppSession SignIn(string email, string password)
        {
            var session = new AppSession();
            session.Phone.Type(session.Line("txtEmail"), email);
            session.Phone.Type(session.Line("txtPassword"), password);
            session.Tap("btnLogin");
            // A real-money player is greeted by the notifications popup: close it.
            if (session.WaitFor("MainTabPage", "NotificationBaners popup") == "NotificationBaners popup")
                session.Phone.Back();
            session.WaitFor("MainTabPage");
            return session;
        }

        // The number of the first screen line that contains the text.
        public int Line(string text)
        {
            var screen = Phone.Screen();
            int i = screen.Skip(1).ToList().FindIndex(l => l.Contains(text));
            if (i < 0) throw new InvalidOperationException($"no line with \"{text}\" on the screen:\n" + string.Join("\n", screen));
            return int.Parse(screen[i + 1].Split('.')[0]);
        }

        public void Tap(string text) => Phone.Tap(Line(text));

        // Waits until a screen line (the header included) contains one of the texts; gives the one it found.
        public string WaitFor(params string[] texts)
        {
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
            Phone.Dispose();
            Server.Dispose();
        }
    }
}
