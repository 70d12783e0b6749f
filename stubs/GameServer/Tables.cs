// Stand-in for the poker company's table server: each data.json table's seats, stacks and players, the buy-in, the shuffled deck,
// the blinds, the deal and the streets, sent as the table commands the app's handlers read (field 0 is the seat).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        const int ReserveSeconds = 30;

        sealed partial class Seat
        {
            public User User; // null: a house player from the data file, who checks, else calls
            public string Name, Avatar;
            public double Stack, Bet, Reload, Put; // Put: all the seat put in this hand
            public readonly List<int> Cards = new List<int>();
            public bool InHand, Folded, Acted, SitOut, Shown;
        }

        sealed partial class GameTable
        {
            public int Id, MaxPlayers, HoleCards, Dealer, Turn, HandNo;
            public double SmallBlind, BigBlind, MinBuyIn, MaxBuyIn, Pot, CurrentBet, LastRaise;
            public bool IsPlayMoney, InHand, ShowCards;
            public Seat[] Seats; // 1..MaxPlayers
            public List<int> Deck = new List<int>();
            public readonly List<int> Board = new List<int>();
            public readonly List<Client> Watchers = new List<Client>();
            public readonly Dictionary<int, (User User, DateTime Until)> Reserved = new Dictionary<int, (User, DateTime)>();
            public Timer Timer;
        }

        readonly Dictionary<int, GameTable> gameTables = new Dictionary<int, GameTable>();
        readonly Dictionary<Client, GameTable> tableOf = new Dictionary<Client, GameTable>();
        readonly Random random = new Random();

        void AddTableCommands()
        {
            commands["JOINTBL"] = JoinTable;
            commands["RESERVESEAT"] = ReserveSeat;
            commands["SEATONTABLE"] = SeatOnTable;
            commands["CREDIT"] = Credit;
            commands["CLOSECREDITPOPUP"] = CloseCreditPopup;
        }

        GameTable TableById(int id)
        {
            if (gameTables.TryGetValue(id, out var t)) return t;
            var info = data.Tables.OfType<JObject>().FirstOrDefault(x => (int)x["TableId"] == id);
            if (info == null) return TourneyTableById(id);
            int game = (int)info["GameID"];
            t = new GameTable
            {
                Id = id, MaxPlayers = (int)info["MaxPlayers"], SmallBlind = (double)info["SmallBlind"], BigBlind = (double)info["BigBlind"],
                MinBuyIn = (double)info["MinBuyIn"], MaxBuyIn = (double)info["MaxBuyIn"], IsPlayMoney = (bool)info["IsPlayMoney"],
                HoleCards = new[] { 2, 3, 14 }.Contains(game) ? 4 : new[] { 18, 19, 21 }.Contains(game) ? 5 : game == 23 || game == 24 ? 6 : game == 25 || game == 26 ? 7 : 2
            };
            t.Seats = new Seat[t.MaxPlayers + 1];
            foreach (var h in data.HousePlayers.Where(h => h.TableId == id))
                t.Seats[h.Seat] = new Seat { Name = h.UserName, Avatar = h.ProfileImage, Stack = h.Stack, HouseUserId = h.UserId };
            return gameTables[id] = t;
        }

        double Balance(GameTable t, User u) => t.IsPlayMoney ? u.PlayBalance : u.RealBalance;

        void Pay(GameTable t, User u, double amount)
        {
            if (t.IsPlayMoney) u.PlayBalance += amount; else u.RealBalance += amount;
            foreach (var lobby in clients.Where(x => x.User == u && !tableOf.ContainsKey(x)).ToList()) CreditInfo(lobby, null);
        }

        int SeatOf(GameTable t, User u) => Array.FindIndex(t.Seats, s => s != null && s.User == u) is int i && i > 0 ? i : 0;

        // A seat's line as one viewer sees it: his own cards, the backs (-1) of the others' cards, -2 for none.
        string SeatLine(GameTable t, int n, User viewer)
        {
            var s = t.Seats[n];
            if (s == null) return "EMPTYSEAT\t" + n;
            string cards = !s.InHand || s.Folded || s.Cards.Count == 0 ? "-2"
                : s.User == viewer || t.ShowCards || s.Shown ? string.Join(" ", s.Cards) : string.Join(" ", s.Cards.Select(c => "-1"));
            return string.Join("\t", "SETDETAILS", n, s.User?.UserEmail ?? s.Name, s.Name, Money(s.Stack), Money(s.Bet), (n == t.Dealer).ToString().ToLowerInvariant(),
                s.Avatar, cards, s.SitOut.ToString().ToLowerInvariant(), s.User?.UserId ?? s.HouseUserId);
        }

        void Broadcast(GameTable t, Func<User, string> line)
        {
            t.Watchers.RemoveAll(c => c.Closed);
            foreach (var c in t.Watchers) Send(c, line(c.User));
        }

        void BroadcastTable(GameTable t)
        {
            for (int n = 1; n <= t.MaxPlayers; n++) { int seat = n; Broadcast(t, v => SeatLine(t, seat, v)); }
            Broadcast(t, v => "TABLECARDS\t0\t" + string.Join(" ", t.Board) + "\t" + string.Join(" ", t.Board2));
            Broadcast(t, v => "MAINPOT\t0\t" + Money(t.Pot));
        }

        // JOINTBL\t<email>\t<GameID>\t<tableid>\t<MoneyType>\t<StakeType>\t<Maxplayers>\t<IP>\t<UserId>: my seat (0: a watcher), the table's
        // seats, board and pot, and the turn offer that is open.
        void JoinTable(Client c, string[] f)
        {
            var u = FindUser(Field(f, 1));
            var t = int.TryParse(Field(f, 3), out int id) ? TableById(id) : null;
            if (u == null || Field(f, f.Length > 7 ? 8 : 6) != u.UserId.ToString(CultureInfo.InvariantCulture) || t == null)
            {
                Send(c, "MESSAGE\t0\tCan't join this table");
                return;
            }
            c.User = u;
            tableOf[c] = t;
            if (!t.Watchers.Contains(c)) t.Watchers.Add(c);
            Send(c, "SETMYASEATNUMBER\t" + SeatOf(t, u));
            for (int n = 1; n <= t.MaxPlayers; n++) Send(c, SeatLine(t, n, u));
            Send(c, "TABLECARDS\t0\t" + string.Join(" ", t.Board));
            Send(c, "MAINPOT\t0\t" + Money(t.Pot));
            if (t.InHand && t.Timer == t.TurnTimer) PromptPlayers(t, c);
            WaitListPanels(t);
        }

        // RESERVESEAT\t<email>\t<seat>: keeps a free seat for the player a while, or (his own seat) offers a reload; answers
        // ASKCREDIT\t<seat>\t<big blind>\t<balance>\t<min buy-in>\t<max buy-in>\t<chips at the table>\t<seconds to decide>.
        void ReserveSeat(Client c, string[] f)
        {
            if (!tableOf.TryGetValue(c, out var t) || !int.TryParse(Field(f, 2), out int n) || n < 1 || n > t.MaxPlayers) return;
            int mine = SeatOf(t, c.User);
            if (mine == 0 && tourneyOf.ContainsKey(t)) { Send(c, "MESSAGE\t0\tYou are watching this tournament table"); return; }
            bool taken = t.Seats[n] != null || (t.Reserved.TryGetValue(n, out var r) && r.User != c.User && r.Until > DateTime.UtcNow);
            if (mine != n && (mine > 0 || taken)) { Send(c, "MESSAGE\t0\t" + (mine > 0 ? "You are seated already" : "This seat is taken")); return; }
            if (mine == 0) t.Reserved[n] = (c.User, DateTime.UtcNow.AddSeconds(ReserveSeconds));
            double atTable = mine > 0 ? t.Seats[n].Stack + t.Seats[n].Reload : 0;
            Send(c, string.Join("\t", "ASKCREDIT", n, Money(t.BigBlind), Money(Balance(t, c.User)), Money(t.MinBuyIn), Money(t.MaxBuyIn), Money(atTable), ReserveSeconds));
        }

        // SEATONTABLE\t<email>\t<amount>\t<seat>
        void SeatOnTable(Client c, string[] f)
        {
            if (!tableOf.TryGetValue(c, out var t) || !int.TryParse(Field(f, 3), out int n) || n < 1 || n > t.MaxPlayers) return;
            double.TryParse(Field(f, 2), NumberStyles.Float, CultureInfo.InvariantCulture, out double amount);
            string refusal = t.Seats[n] != null || (t.Reserved.TryGetValue(n, out var r) && r.User != c.User && r.Until > DateTime.UtcNow) ? "This seat is taken"
                : SeatOf(t, c.User) > 0 ? "You are seated already"
                : amount < t.MinBuyIn ? "The buy-in is below the table's minimum"
                : amount > t.MaxBuyIn ? "The buy-in is over the table's maximum"
                : amount > Balance(t, c.User) ? "Not enough chips" : null;
            if (refusal != null) { Send(c, "MESSAGE\t0\t" + refusal); return; }
            t.Reserved.Remove(n);
            t.Seats[n] = new Seat { User = c.User, Name = c.User.UserName, Avatar = c.User.ProfileImage, Stack = amount };
            Pay(t, c.User, -amount);
            Send(c, "SETMYASEATNUMBER\t" + n);
            Broadcast(t, v => SeatLine(t, n, v));
            Seated(t, n);
            StartHandSoon(t, 1000);
        }

        // CREDIT\t<email>\t<amount>: more chips for the player's seat (after the hand if he is in one).
        void Credit(Client c, string[] f)
        {
            if (!tableOf.TryGetValue(c, out var t)) return;
            int n = SeatOf(t, c.User);
            double.TryParse(Field(f, 2), NumberStyles.Float, CultureInfo.InvariantCulture, out double amount);
            string refusal = n == 0 ? "You are not seated" : amount <= 0 || amount > Balance(t, c.User) ? "Not enough chips"
                : t.Seats[n].Stack + t.Seats[n].Reload + amount > t.MaxBuyIn ? "Cannot Buy-In any more chips." : null;
            if (refusal != null) { Send(c, "MESSAGE\t0\t" + refusal); return; }
            Pay(t, c.User, -amount);
            t.Seats[n].Reload += amount;
            if (!t.Seats[n].InHand || !t.InHand) ApplyReload(t, t.Seats[n]);
            Broadcast(t, v => SeatLine(t, n, v));
            StartHandSoon(t, 1000);
        }

        void ApplyReload(GameTable t, Seat s)
        {
            if (s.Reload > 0 && s.Owe == 0 && s.Stack + s.Reload >= MinStack(t)) s.SitOut = false;
            s.Stack += s.Reload;
            s.Reload = 0;
        }

        // CLOSECREDITPOPUP\t<email>\t<seat>: the player let the seat go.
        void CloseCreditPopup(Client c, string[] f)
        {
            if (tableOf.TryGetValue(c, out var t) && int.TryParse(Field(f, 2), out int n) && t.Reserved.TryGetValue(n, out var r) && r.User == c.User)
                t.Reserved.Remove(n);
        }

        // ---- the hand ----

        void Later(GameTable t, int ms, Action<GameTable> step)
        {
            t.Timer?.Dispose();
            t.Timer = new Timer(_ => { lock (sync) if (!stopped) step(t); }, null, ms, Timeout.Infinite);
        }

        void StartHandSoon(GameTable t, int ms)
        {
            if (!t.InHand && t.Seats.Count(s => s != null && !s.SitOut && s.Stack + s.Reload >= MinStack(t)) >= 2) Later(t, ms, StartHand);
        }

        int Next(GameTable t, int from, Func<Seat, bool> ok)
        {
            for (int i = 1; i <= t.MaxPlayers; i++)
            {
                int n = (from + i - 1) % t.MaxPlayers + 1;
                if (t.Seats[n] != null && ok(t.Seats[n])) return n;
            }
            return 0;
        }

        static bool Live(Seat s) => s.InHand && !s.Folded;
        static bool CanAct(Seat s) => Live(s) && s.Stack > 0;

        void Post(GameTable t, int n, double amount)
        {
            var s = t.Seats[n];
            amount = Math.Min(s.Stack, amount);
            s.Stack -= amount;
            s.Bet += amount;
            s.Put += amount;
        }

        // A shuffled deck, the button to the next player, the blinds, the hole cards; then the first to act.
        void StartHand(GameTable t)
        {
            if (t.InHand) return;
            foreach (var s in t.Seats.Where(s => s != null))
            {
                ApplyReload(t, s);
                if (s.Stack < MinStack(t)) s.SitOut = true;
                s.InHand = !s.SitOut && s.Owe == 0;
                s.Folded = s.Acted = s.Shown = false;
                s.Bet = s.Put = 0;
                s.Cards.Clear();
            }
            if (t.Seats.Count(s => s != null && s.InHand) < 2) // with fewer than two to deal, nobody owes a blind to come in
                foreach (var s in t.Seats.Where(s => s != null && !s.SitOut && s.Owe > 0)) (s.Owe, s.InHand) = (0, true);
            if (t.Seats.Count(s => s != null && s.InHand) < 2) { BroadcastTable(t); return; }
            t.InHand = true;
            t.ShowCards = false;
            t.HandNo++;
            t.Board.Clear();
            t.Pot = 0;
            t.Deck = Enumerable.Range(0, 52).OrderBy(x => random.Next()).ToList();
            t.Dealer = Next(t, t.Dealer, s => s.InHand);
            int sb = t.Seats.Count(s => s != null && s.InHand) == 2 ? t.Dealer : Next(t, t.Dealer, s => s.InHand), bb = Next(t, sb, s => s.InHand);
            Post(t, sb, t.SmallBlind);
            Post(t, bb, t.BigBlind);
            t.CurrentBet = t.LastRaise = t.BigBlind;
            HandStarting(t, sb, bb);
            foreach (var s in t.Seats.Where(s => s != null && s.InHand))
                for (int k = 0; k < t.HoleCards; k++) { s.Cards.Add(t.Deck[0]); t.Deck.RemoveAt(0); }
            BeginHandRecord(t, sb, bb);
            Broadcast(t, v => $"MESSAGE\t0\tHand #{t.HandNo}: {t.Seats[sb].Name} posts the small blind {Money(t.Seats[sb].Bet)}, {t.Seats[bb].Name} posts the big blind {Money(t.Seats[bb].Bet)}");
            BroadcastTable(t);
            t.Turn = Next(t, bb, CanAct);
            if (t.Turn == 0) Later(t, 1000, NextStreet); else Prompt(t);
        }

        // The house player acts at once; a player who lets his time run out checks, else folds.
        void Prompt(GameTable t)
        {
            var s = t.Seats[t.Turn];
            bool house = s.User == null;
            Later(t, house ? 500 : data.TurnSeconds * 1000, x => Act(x, x.Turn, s.Bet >= x.CurrentBet ? "checks" : house ? "calls" : "folds"));
            PromptPlayers(t);
        }

        void Act(GameTable t, int n, string action)
        {
            var s = t.Seats[n];
            if (action == "folds") s.Folded = true;
            if (action == "calls") Post(t, n, t.CurrentBet - s.Bet);
            s.Acted = true;
            RecordAction(t, n, action);
            Broadcast(t, v => $"MESSAGE\t0\t{s.Name} {action}");
            Broadcast(t, v => $"{(action == "folds" ? "HIDECARDSFOLD" : "CALLOUT")}\t{n}\t{action}");
            Broadcast(t, v => SeatLine(t, n, v));
            var live = t.Seats.Where(x => x != null && Live(x)).ToList();
            if (live.Count == 1) { EndHand(t, live); return; }
            if (live.Any(x => x.Stack > 0 && (!x.Acted || x.Bet < t.CurrentBet)))
            {
                t.Turn = Next(t, n, x => CanAct(x) && (!x.Acted || x.Bet < t.CurrentBet));
                Prompt(t);
                return;
            }
            NextStreet(t);
        }

        // The bets go to the pot and the next street comes; after the river, the showdown.
        void NextStreet(GameTable t)
        {
            foreach (var s in t.Seats.Where(s => s != null)) { t.Pot += s.Bet; s.Bet = 0; s.Acted = false; }
            t.CurrentBet = t.LastRaise = 0;
            var live = t.Seats.Where(x => x != null && Live(x)).ToList();
            if (OfferRunTwice(t, live)) return;
            if (t.Board.Count == 5) RunSecondBoard(t, live);
            if (t.Board.Count == 5) { t.ShowCards = true; EndHand(t, live); return; }
            for (int k = t.Board.Count == 0 ? 3 : 1; k > 0; k--) { t.Board.Add(t.Deck[0]); t.Deck.RemoveAt(0); }
            BroadcastTable(t);
            if (live.Count(CanAct) < 2) { Later(t, 1000, NextStreet); return; }
            t.Turn = Next(t, t.Dealer, CanAct);
            Prompt(t);
        }

        // The pots go to the live seats (PayPots); the next hand starts a little later (at a cash table with fewer than two to deal,
        // StartHand only clears the last hand's cards).
        void EndHand(GameTable t, List<Seat> live)
        {
            foreach (var s in t.Seats.Where(s => s != null)) { t.Pot += s.Bet; s.Bet = 0; }
            RecordHand(t, PayPots(t, live, t.Pot, ""));
            t.Pot = 0;
            t.InHand = false;
            BroadcastTable(t);
            TourneyHandEnded(t);
            if (tourneyOf.ContainsKey(t)) StartHandSoon(t, 3000);
            else Later(t, 3000, StartHand);
        }

        // Pays `amount` of the pot (all, or the second board's half) by what each seat put in this hand: from the least live stake
        // up, each pot goes to the best live hand(s) among the seats that put in that much (ties share, the odd cent to the first);
        // folded chips stay in the pots they fed, dead blinds and chips of seats gone in the main pot. One text per winner.
        List<Seat> PayPots(GameTable t, List<Seat> live, double amount, string note)
        {
            var seats = t.Seats.Where(s => s != null).ToList();
            var rank = live.ToDictionary(s => s, s => live.Count > 1 ? Best(s.Cards, t.Board) : 0);
            var won = new Dictionary<Seat, double>();
            double scale = amount / t.Pot, below = 0, left = amount, extra = t.Pot - seats.Sum(s => s.Put);
            foreach (double level in live.Select(s => s.Put).Distinct().OrderBy(x => x))
            {
                var inIt = live.Where(s => s.Put >= level).ToList();
                var best = inIt.Where(s => rank[s] == inIt.Max(x => rank[x])).ToList();
                double pot = level == live.Max(s => s.Put) ? left : Math.Round((seats.Sum(s => Math.Min(s.Put, level) - Math.Min(s.Put, below)) + extra) * scale, 2);
                double share = Math.Floor(pot * 100 / best.Count) / 100;
                foreach (var w in best) won[w] = won.GetValueOrDefault(w) + (w == best[0] ? pot - share * (best.Count - 1) : share);
                (below, left, extra) = (level, left - pot, 0);
            }
            foreach (var s in seats) s.Put *= 1 - scale;
            foreach (var (w, sum) in won)
            {
                w.Stack += sum;
                Broadcast(t, v => $"MESSAGE\t0\t{w.Name} wins {Money(sum)}{note}");
                SendWinner(t, w, sum);
            }
            return won.Keys.ToList();
        }

        // The best five-card hand: any five of hole and board, or (Omaha) two of the hole cards and three of the board.
        static long Best(List<int> hole, List<int> board) =>
            (hole.Count > 2 ? Combos(hole, 2).SelectMany(h => Combos(board, 3).Select(b => h.Concat(b).ToList())) : Combos(hole.Concat(board).ToList(), 5)).Max(Score);

        static IEnumerable<List<int>> Combos(List<int> cards, int k) => k == 0 ? new[] { new List<int>() }
            : Enumerable.Range(0, cards.Count - k + 1).SelectMany(i => Combos(cards.Skip(i + 1).ToList(), k - 1).Select(rest => rest.Prepend(cards[i]).ToList()));

        // Category (high card 0 .. straight flush 8), then the ranks by group size and height; the wheel counts its ace low.
        static long Score(List<int> five)
        {
            var ranks = five.Select(c => c % 13).OrderByDescending(r => r).ToList();
            var groups = ranks.GroupBy(r => r).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
            var order = groups.Select(g => g.Key).ToList();
            bool flush = five.Select(c => c / 13).Distinct().Count() == 1;
            bool wheel = ranks.SequenceEqual(new[] { 12, 3, 2, 1, 0 });
            bool straight = groups.Count == 5 && (ranks[0] - ranks[4] == 4 || wheel);
            if (wheel) order = new List<int> { 3, 2, 1, 0, -1 };
            int top = groups[0].Count(), second = groups.Count > 1 ? groups[1].Count() : 0;
            int category = straight && flush ? 8 : top == 4 ? 7 : top == 3 && second == 2 ? 6 : flush ? 5 : straight ? 4 : top == 3 ? 3 : top == 2 && second == 2 ? 2 : top == 2 ? 1 : 0;
            return order.Concat(Enumerable.Repeat(-1, 5 - order.Count)).Aggregate((long)category, (score, r) => score * 15 + r + 1);
        }
    }
}
