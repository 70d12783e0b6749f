// Stand-in for the table server's action panels: blinds owed and posted, run it twice, the wait list of a full table.
// ACTIONPANEL\t<seat>\t<the client's GameActionPanel>\t<text> shows a panel; its buttons come back as their types.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        sealed partial class Seat
        {
            // The blinds owed, then posted: 1 a missed small blind (dead), 2 a missed big blind (live), 4 a newcomer's big blind (live).
            public int Owe, Posted;
        }

        sealed partial class GameTable
        {
            public int LastSb, LastBb, RitFrom;
            public HashSet<User> RitPending; // asked to run it twice, not answered yet
            public bool RunTwice;
            public readonly List<int> Board2 = new List<int>();
            public readonly List<User> WaitList = new List<User>();
        }

        static readonly string[] BlindPanels = { "", "POSTSBBLINDPANEL", "POSTMISBBLINDPANEL", "POSTMISSBLINDPANEL", "POSTBBBLINDPANEL" };
        static readonly string[] BlindButtons = { "", "POSTSB", "POSTMBBB", "POSTMSBB", "POSTBB" };

        void AddActionPanelCommands()
        {
            foreach (var b in BlindButtons.Skip(1)) commands[b] = PostBlind;
            commands["ACCEPT"] = commands["REJECT"] = RunTwiceAnswer;
            commands["JOINWAITLIST"] = commands["UNJOINWAITLIST"] = JoinWaitList;
        }

        void Panel(GameTable t, int n, string panel) { foreach (var c in ClientsOf(t, t.Seats[n])) Send(c, $"ACTIONPANEL\t{n}\t{panel}"); }

        // The users sitting out whom the blind passed (between its last seat and its seat now).
        IEnumerable<Seat> Passed(GameTable t, int from, int to) => Enumerable.Range(1, Math.Max(0, (to - from + t.MaxPlayers) % t.MaxPlayers - 1))
            .Select(i => t.Seats[(from + i - 1) % t.MaxPlayers + 1]).Where(s => s?.User != null && s.SitOut && s.Owe < 4);

        // At each cash hand's start: the blinds passed mark those sitting out; posted blinds go in (the big blind live, the small
        // one dead); who owes and is back is asked again.
        void HandStarting(GameTable t, int sb, int bb)
        {
            if (tourneyOf.ContainsKey(t)) return;
            if (t.LastBb > 0)
            {
                foreach (var s in Passed(t, t.LastSb, sb)) s.Owe |= 1;
                foreach (var s in Passed(t, t.LastBb, bb)) s.Owe |= 2;
            }
            (t.LastSb, t.LastBb, t.RitPending, t.RunTwice) = (sb, bb, null, false);
            t.Board2.Clear();
            for (int n = 1; n <= t.MaxPlayers; n++)
            {
                var s = t.Seats[n];
                if (s?.InHand == true && s.Posted > 0)
                {
                    if ((s.Posted & 6) > 0) Post(t, n, t.BigBlind - s.Bet);
                    double dead = (s.Posted & 1) > 0 ? Math.Min(s.Stack, t.SmallBlind) : 0;
                    (s.Stack, t.Pot, s.Posted) = (s.Stack - dead, t.Pot + dead, 0);
                }
                else if (s?.User != null && s.Owe > 0 && !s.SitOut) Panel(t, n, BlindPanels[s.Owe]);
            }
        }

        // A player who sits down while two others play owes a big blind to be dealt in.
        void Seated(GameTable t, int n)
        {
            t.WaitList.Remove(t.Seats[n].User);
            if (!tourneyOf.ContainsKey(t) && t.Seats.Count(s => s != null && s != t.Seats[n] && !s.SitOut && s.Owe == 0) >= 2)
            {
                t.Seats[n].Owe = 4;
                Panel(t, n, BlindPanels[4]);
            }
            WaitListPanels(t);
        }

        // POSTSB | POSTBB | POSTMSBB | POSTMBBB\t<email>: the player posts what he owes (its panel's button) and plays the next hand.
        void PostBlind(Client c, string[] f)
        {
            if (!tableOf.TryGetValue(c, out var t) || SeatOf(t, c.User) is int n && n == 0 || BlindButtons[t.Seats[n].Owe] != f[0]) return;
            var s = t.Seats[n];
            (s.Posted, s.Owe, s.SitOut) = (s.Owe, 0, false);
            Broadcast(t, v => SeatLine(t, n, v));
            StartHandSoon(t, 1000);
        }

        // An all-in before the river at a run-it-twice table: the players in it are asked (RITPANEL); a house player agrees, and
        // no answer within the panel's 10 s is a no.
        bool OfferRunTwice(GameTable t, List<Seat> live)
        {
            if (t.RitPending != null || t.Board.Count == 5 || live.Count(CanAct) > 1 || tourneyOf.ContainsKey(t)
                || !data.Tables.OfType<JObject>().Any(x => (int)x["TableId"] == t.Id && Flag(x, "IsRITTable"))) return false;
            (t.RitPending, t.RitFrom) = (live.Where(s => s.User != null).Select(s => s.User).ToHashSet(), t.Board.Count);
            if (t.RitPending.Count == 0) return false;
            foreach (var s in live.Where(s => s.User != null)) Panel(t, Array.IndexOf(t.Seats, s), "RITPANEL");
            Later(t, 10000, x => { if (!x.InHand) return; x.RitPending.Clear(); NextStreet(x); });
            return true;
        }

        // ACCEPT | REJECT\t<email>: a no runs the board once; when all said yes it runs twice.
        void RunTwiceAnswer(Client c, string[] f)
        {
            if (!tableOf.TryGetValue(c, out var t) || !t.InHand || t.RitPending?.Contains(c.User) != true) return;
            if (f[0] == "ACCEPT") t.RitPending.Remove(c.User); else t.RitPending.Clear();
            if (t.RitPending.Count > 0) return;
            t.RunTwice = f[0] == "ACCEPT";
            Broadcast(t, v => "MESSAGE\t0\t" + (t.RunTwice ? "The board runs twice" : "The board runs once"));
            Later(t, 500, NextStreet);
        }

        // The second board: the cards out before the all-in and its own; half of each pot goes by it (PayPots).
        void RunSecondBoard(GameTable t, List<Seat> live)
        {
            if (!t.RunTwice) return;
            var board1 = t.Board.ToList();
            t.Board2.AddRange(board1.Take(t.RitFrom).Concat(t.Deck.Take(5 - t.RitFrom)));
            t.Deck.RemoveRange(0, 5 - t.RitFrom);
            (t.RunTwice, t.ShowCards) = (false, true);
            t.Board.Clear();
            t.Board.AddRange(t.Board2); // the winner's text names the hand on this board
            double half = Math.Floor(t.Pot * 50) / 100;
            PayPots(t, live, half, " on the second board");
            t.Pot -= half;
            t.Board.Clear();
            t.Board.AddRange(board1);
        }

        // To each watcher without a seat: his wait list rank (WAITRANKPANEL), else the wait list (JOINWAITLISTPANEL) when the
        // table is full, else no panel.
        void WaitListPanels(GameTable t)
        {
            if (tourneyOf.ContainsKey(t)) return;
            t.WaitList.RemoveAll(u => Watching(t, u) == null);
            bool full = t.Seats.Skip(1).All(s => s != null);
            foreach (var c in t.Watchers.Where(w => w.User != null && SeatOf(t, w.User) == 0).ToList())
            {
                int rank = t.WaitList.IndexOf(c.User) + 1;
                Send(c, "ACTIONPANEL\t0\t" + (rank > 0 ? "WAITRANKPANEL\tWait list: " + rank : full ? "JOINWAITLISTPANEL" : "HIDEPANEL"));
            }
        }

        // JOINWAITLIST | UNJOINWAITLIST\t<email>: a watcher of a full table joins or leaves its wait list.
        void JoinWaitList(Client c, string[] f)
        {
            if (!tableOf.TryGetValue(c, out var t) || tourneyOf.ContainsKey(t) || SeatOf(t, c.User) > 0) return;
            t.WaitList.Remove(c.User);
            if (f[0] == "JOINWAITLIST" && t.Seats.Skip(1).All(s => s != null)) t.WaitList.Add(c.User);
            WaitListPanels(t);
        }

        Client Watching(GameTable t, User u) => t.Watchers.FirstOrDefault(w => w.User == u && !w.Closed);

        // A freed seat is kept for the first on the wait list, who is asked for his buy-in (ASKCREDIT).
        void SeatFreed(GameTable t, int n)
        {
            var first = t.WaitList.Select(u => Watching(t, u)).FirstOrDefault(w => w != null);
            if (first != null)
            {
                t.WaitList.Remove(first.User);
                ReserveSeat(first, new[] { "RESERVESEAT", first.User.UserEmail, n.ToString() });
            }
            WaitListPanels(t);
        }
    }
}
