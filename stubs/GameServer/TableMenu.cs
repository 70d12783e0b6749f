// Stand-in for the table server's chat relay and leaving a table.
using System;
using System.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        void AddTableMenuCommands()
        {
            commands["SENDCHAT"] = SendChat;
            commands["EXITTABLE"] = ExitTable;
        }

        // SENDCHAT\t<text>: everyone at the table gets CHAT\t<seat>\t<email>><text>.
        void SendChat(Client c, string[] f)
        {
            string text = Field(f, 1);
            if (!tableOf.TryGetValue(c, out var t) || text.Length == 0) return;
            int n = SeatOf(t, c.User);
            Broadcast(t, v => $"CHAT\t{n}\t{c.User.UserEmail}>{text}");
        }

        // EXITTABLE: the player leaves; a hand he is in is folded (FoldLeaving), and his chips go back to his balance; the others get a 3 s notice.
        void ExitTable(Client c, string[] f)
        {
            if (!tableOf.TryGetValue(c, out var t)) return;
            tableOf.Remove(c);
            t.Watchers.Remove(c);
            int n = SeatOf(t, c.User);
            if (n == 0 || tourneyOf.ContainsKey(t)) return; // a tournament seat stays, its chips in the tournament
            var s = t.Seats[n];
            FoldLeaving(t, n);
            t.Pot += s.Bet;
            t.Seats[n] = null;
            Pay(t, c.User, s.Stack + s.Reload);
            Broadcast(t, v => SeatLine(t, n, v));
            Broadcast(t, v => $"TABLENOTIFICATION\t{n}\t{s.Name} left the table.\t3000");
            SeatFreed(t, n);
        }

        // A player leaving his seat (EXITTABLE, STANDUP) folds the hand he is in: on his turn as any fold; out of turn, a hand left with
        // one live seat ends there, and that seat wins.
        void FoldLeaving(GameTable t, int n)
        {
            var s = t.Seats[n];
            if (!t.InHand || !Live(s)) return;
            if (t.Turn == n) { t.Timer?.Dispose(); Act(t, n, "folds"); return; }
            s.Folded = true;
            RecordAction(t, n, "folds");
            var live = t.Seats.Where(x => x != null && Live(x)).ToList();
            if (live.Count == 1) { t.Timer?.Dispose(); EndHand(t, live); }
        }
    }
}
