// Stand-in for the poker company's tournament table server: a running tournament's tables, its levels, rebuy, add-on and deal
// offers, eliminations and the payout into the balance, and the at-the-table tournament information.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        const int OfferSeconds = 30;
        readonly Dictionary<GameTable, JObject> tourneyOf = new Dictionary<GameTable, JObject>();
        readonly Dictionary<(GameTable, User), (string Kind, DateTime Until)> offers = new Dictionary<(GameTable, User), (string, DateTime)>();
        readonly HashSet<(GameTable, User)> deposited = new HashSet<(GameTable, User)>();
        readonly Dictionary<JObject, HashSet<User>> dealYes = new Dictionary<JObject, HashSet<User>>();
        readonly Dictionary<JObject, (List<(Seat Seat, double Share)> Shares, DateTime At)> deals = new Dictionary<JObject, (List<(Seat, double)>, DateTime)>();

        void AddTourneyTableCommands()
        {
            api["GetTourneyInfoData"] = TourneyInfoData;
            commands["REBUYBREAK1"] = (c, f) => TakeOffer(c, "Rebuy", 1);
            commands["REBUYBREAK2"] = (c, f) => TakeOffer(c, "Rebuy", 2);
            commands["ADDON"] = (c, f) => TakeOffer(c, "Add on", 1);
            commands["DEPOSIT"] = Deposit;
            commands["ICMACCEPT"] = (c, f) => DealAnswer(c, true);
            commands["ICMDECLINED"] = (c, f) => DealAnswer(c, false);
        }

        // A tournament table (TourID * 100 + n) of a running tournament: its players with their chips, the level's blinds.
        GameTable TourneyTableById(int id)
        {
            var tour = data.Tournaments.OfType<JObject>().FirstOrDefault(x => (int)x["TourID"] == id / 100 && Text(x, "Status") == "Running");
            var ids = tour == null ? new List<int>() : Registered(tour).Select(r => (int)r).Where((r, i) => TourneyTableId(tour, i) == id).ToList();
            if (ids.Count == 0) return null;
            var t = new GameTable { Id = id, MaxPlayers = Math.Min(9, (int)tour["MaxPlayers"]), HoleCards = (int)tour["GameID"] == 1 ? 2 : 4, MinBuyIn = -1, MaxBuyIn = -1 }; // no seat to buy here
            t.Seats = new Seat[t.MaxPlayers + 1];
            foreach (var u in ids.Select(r => data.Users.First(x => x.UserId == r)).Where(u => Chips(tour, u) > 0))
                t.Seats[ids.IndexOf(u.UserId) + 1] = new Seat { User = u, Name = u.UserName, Avatar = u.ProfileImage, Stack = Chips(tour, u) };
            tourneyOf[t] = tour;
            SetBlinds(t, tour);
            StartHandSoon(t, 1000);
            return gameTables[id] = t;
        }

        // A tournament table as the data file's tables stand: its game 8 (Texas) or 10 (Omaha).
        JObject TourneyTableInfo(GameTable t) => new JObject { ["TableId"] = t.Id, ["GameID"] = (int)tourneyOf[t]["GameID"] == 1 ? 8 : 10 };
        static double Chips(JObject tour, User u) => (double?)tour["Chips"]?[u.UserId.ToString(CultureInfo.InvariantCulture)] ?? 0;
        static int Level(JObject tour) => 1 + (int)TNum(tour, "Hands") / (int)(tour["LevelHands"] ?? 10);
        static double SmallBlindAt(JObject tour, int level) => (tour["SmallBlind"] == null ? 10 : (double)tour["SmallBlind"]) * Math.Pow(2, level - 1);

        void SetBlinds(GameTable t, JObject tour)
        {
            tour["Level"] = Level(tour);
            t.SmallBlind = SmallBlindAt(tour, Level(tour));
            t.BigBlind = 2 * t.SmallBlind;
        }

        // A stack below the big blind plays all-in at a tournament; only an empty one sits out; on the add-on break no hand starts.
        double MinStack(GameTable t) => !tourneyOf.ContainsKey(t) ? t.BigBlind : OnBreak(t) ? double.MaxValue : 0.01;
        bool OnBreak(GameTable t) => offers.Any(o => o.Key.Item1 == t && o.Value.Kind == "Add on" && o.Value.Until > DateTime.UtcNow);

        // After each hand: the chips are kept, the level may go up (the add-on at the first break), stacks at or below the start are
        // offered a rebuy, empty stacks without an offer are out (in the order they fell) and paid; two or three left are offered a deal.
        void TourneyHandEnded(GameTable t, bool hand = true)
        {
            if (!tourneyOf.TryGetValue(t, out var tour) || Text(tour, "Status") != "Running") return;
            int level = Level(tour);
            if (hand) tour["Hands"] = TNum(tour, "Hands") + 1;
            foreach (var s in t.Seats.Where(s => s != null)) tour["Chips"][s.User.UserId.ToString(CultureInfo.InvariantCulture)] = s.Stack + s.Reload;
            SetBlinds(t, tour);
            foreach (var s in t.Seats.Where(s => s != null).ToList())
            {
                var key = (t, s.User);
                bool had = offers.TryGetValue(key, out var o), open = had && o.Until > DateTime.UtcNow;
                if (had && !open) offers.Remove(key);
                int rebuys = (int)(tour["Rebuys"]?[s.User.UserId.ToString(CultureInfo.InvariantCulture)] ?? 0);
                if (!had && level == 1 && s.Stack + s.Reload <= StartChips(tour) && rebuys < TNum(tour, "ReBuys")) Offer(t, tour, s.User, "Rebuy");
                else if (!had && Level(tour) == 2 && level == 1 && TNum(tour, "AddOns") > 0) Offer(t, tour, s.User, "Add on");
                else if (!open && s.Stack + s.Reload <= 0) Eliminate(t, tour, s);
            }
            var left = tour["Chips"].Children<JProperty>().Where(p => (double)p.Value > 0).ToList();
            var last = t.Seats.FirstOrDefault(s => s != null && s.Stack + s.Reload > 0);
            if (left.Count == 1 && last != null && !offers.Keys.Any(k => k.Item1 == t && offers[k].Until > DateTime.UtcNow))
                Eliminate(t, tour, last);
            else if (left.Count is 2 or 3 && Flag(tour, "IsDeal") && !dealYes.ContainsKey(tour)) OfferDeal(t, tour);
            if (OnBreak(t) && level == 1) Broadcast(t, v => "MESSAGE\t0\tWait for ADDON time to finish");
            else if (t.Seats.Count(s => s != null && s.Stack + s.Reload > 0) < 2 && offers.Any(o => o.Key.Item1 == t && o.Value.Kind == "Rebuy" && o.Value.Until > DateTime.UtcNow))
                Broadcast(t, v => "MESSAGE\t0\tWait for REBUY time to finish"); // a busted player's rebuy holds the table
            if (offers.Keys.Any(k => k.Item1 == t) && (OnBreak(t) || t.Seats.Count(s => s != null && s.Stack + s.Reload > 0) < 2))
                Later(t, OfferSeconds * 1000 + 100, x => { TourneyHandEnded(x, false); StartHandSoon(x, 1000); });
        }

        // TOURNEYREBUY\t0\t<Rebuy|Add on>\t<seconds>\t<eligible balance>\t<cost>\t<chips>\t<rebuys left>\t<rebuy over>
        void Offer(GameTable t, JObject tour, User u, string kind, int seconds = OfferSeconds)
        {
            offers[(t, u)] = (kind, DateTime.UtcNow.AddSeconds(seconds));
            double cost = kind == "Rebuy" ? TNum(tour, "RebuyCost") : TNum(tour, "AddOnCost");
            int left = (int)TNum(tour, "ReBuys") - (int)(tour["Rebuys"]?[u.UserId.ToString(CultureInfo.InvariantCulture)] ?? 0);
            foreach (var c in t.Watchers.Where(c => c.User == u && !c.Closed))
                Send(c, string.Join("\t", "TOURNEYREBUY", 0, kind, seconds, Money(u.RealBalance), Money(cost), Money(StartChips(tour)), left, left <= 0 && kind == "Rebuy"));
        }

        // REBUYBREAK1/2 (one or two rebuys) and ADDON: paid from the balance, the chips go on the stack (after the hand if in one).
        void TakeOffer(Client c, string kind, int times)
        {
            if (!tableOf.TryGetValue(c, out var t) || !tourneyOf.TryGetValue(t, out var tour)) return;
            int n = SeatOf(t, c.User);
            string uid = c.User.UserId.ToString(CultureInfo.InvariantCulture);
            int rebuys = (int)(tour["Rebuys"]?[uid] ?? 0);
            double cost = times * (kind == "Rebuy" ? TNum(tour, "RebuyCost") : TNum(tour, "AddOnCost"));
            string refusal = n == 0 || !offers.TryGetValue((t, c.User), out var o) || o.Kind != kind || o.Until < DateTime.UtcNow ? "The " + kind.ToLowerInvariant() + " offer is over"
                : kind == "Rebuy" && rebuys + times > TNum(tour, "ReBuys") ? "No rebuys left"
                : c.User.RealBalance < cost ? "Not enough balance for the " + kind.ToLowerInvariant() : null;
            if (refusal != null) { Send(c, "MESSAGE\t0\t" + refusal); return; }
            offers.Remove((t, c.User));
            if (kind == "Rebuy") ((JObject)(tour["Rebuys"] ??= new JObject()))[uid] = rebuys + times;
            tour["Pool"] = TNum(tour, "Pool") + cost;
            Pay(t, c.User, -cost);
            t.Seats[n].Reload += times * StartChips(tour);
            if (!t.InHand) { ApplyReload(t, t.Seats[n]); t.Seats[n].SitOut = false; }
            Broadcast(t, v => $"MESSAGE\t0\t{c.User.UserName} takes the {kind.ToLowerInvariant()}: {Money(times * StartChips(tour))} chips");
            Broadcast(t, v => SeatLine(t, n, v));
            StartHandSoon(t, 1000);
        }

        // DEPOSIT: the player goes to add funds; the open add-on waits for him a minute more, once.
        void Deposit(Client c, string[] f)
        {
            if (tableOf.TryGetValue(c, out var t) && tourneyOf.TryGetValue(t, out var tour) && offers.TryGetValue((t, c.User), out var o) && o.Kind == "Add on"
                && o.Until > DateTime.UtcNow && deposited.Add((t, c.User)))
            {
                Offer(t, tour, c.User, "Add on", 60);
            }
        }

        // Out in the place after the players still in; the place's share of the pool is paid into the balance.
        // TOURNEYWINNER\t0\t<TourName>\t<prize>\t<place>\t<place as 1st, 2nd...>
        void Eliminate(GameTable t, JObject tour, Seat s)
        {
            string uid = s.User.UserId.ToString(CultureInfo.InvariantCulture);
            int place = tour["Chips"].Children<JProperty>().Count(p => (double)p.Value > 0 && p.Name != uid) + 1;
            var payouts = tour["Payouts"]?.Select(p => (double)p).ToList() ?? new List<double> { 50, 30, 20 };
            double prize = place <= payouts.Count ? Math.Round(PrizePool(tour) * payouts[place - 1] / 100, 2) : 0;
            Finish(t, tour, s, place, prize);
        }

        void Finish(GameTable t, JObject tour, Seat s, int place, double prize)
        {
            string uid = s.User.UserId.ToString(CultureInfo.InvariantCulture);
            tour["Chips"][uid] = 0;
            ((JObject)(tour["Places"] ??= new JObject()))[uid] = place;
            Pay(t, s.User, prize);
            tour["PaidOut"] = TNum(tour, "PaidOut") + prize;
            string rank = place + (place % 100 is >= 11 and <= 13 ? "th" : (place % 10) switch { 1 => "st", 2 => "nd", 3 => "rd", _ => "th" });
            foreach (var c in t.Watchers.Where(c => c.User == s.User && !c.Closed)) Send(c, string.Join("\t", "TOURNEYWINNER", 0, tour["TourName"], Money(prize), place, rank));
            int n = Array.IndexOf(t.Seats, s);
            t.Seats[n] = null;
            Broadcast(t, v => SeatLine(t, n, v));
            if (!tour["Chips"].Children<JProperty>().Any(p => (double)p.Value > 0)) tour["Status"] = "Finished";
        }

        // TOURNEYDEAL\t0\t<sr]name-payout|...>\t<seconds>\t<elapsed>\t<ready>: what the pool has left shared by chips.
        void OfferDeal(GameTable t, JObject tour)
        {
            dealYes[tour] = new HashSet<User>();
            var players = t.Seats.Where(s => s != null && s.Stack > 0).OrderByDescending(s => s.Stack).ToList();
            deals[tour] = (players.Select(s => (s, DealShare(t, tour, s))).ToList(), DateTime.UtcNow);
            foreach (var s in players) offers[(t, s.User)] = ("Deal", DateTime.UtcNow.AddSeconds(OfferSeconds));
            foreach (var w in t.Watchers.Where(w => !w.Closed && SeatOf(t, w.User) > 0)) Send(w, DealLine(tour, 0)); // not to who only watches
        }

        string DealLine(JObject tour, int elapsed) => string.Join("\t", "TOURNEYDEAL", 0,
            string.Join("|", deals[tour].Shares.Select((x, i) => $"{i + 1}]{x.Seat.User.UserEmail}-{Money(x.Share)}")), OfferSeconds, elapsed, dealYes[tour].Count);

        double DealShare(GameTable t, JObject tour, Seat s)
        {
            double rest = PrizePool(tour) - TNum(tour, "PaidOut");
            return Math.Round(rest * s.Stack / t.Seats.Where(x => x != null).Sum(x => x.Stack), 2);
        }

        // ICMACCEPT / ICMDECLINED: a decline ends the offer on every phone (no time left); each yes updates the ready count of those still
        // to answer; once every player at the table who is connected said yes, the hand in play stops, each is paid the share offered and
        // the tournament ends.
        void DealAnswer(Client c, bool yes)
        {
            if (!tableOf.TryGetValue(c, out var t) || !tourneyOf.TryGetValue(t, out var tour) || !offers.TryGetValue((t, c.User), out var o) || o.Kind != "Deal" || o.Until < DateTime.UtcNow) return;
            offers.Remove((t, c.User));
            if (!yes) { t.Seats.Where(s => s != null).ToList().ForEach(s => offers.Remove((t, s.User))); Broadcast(t, v => DealLine(tour, OfferSeconds)); Broadcast(t, v => $"MESSAGE\t0\t{c.User.UserName} declines the deal"); return; }
            dealYes[tour].Add(c.User);
            if (t.Watchers.Any(w => !w.Closed && SeatOf(t, w.User) > 0 && !dealYes[tour].Contains(w.User)))
            {
                foreach (var w in t.Watchers.Where(w => !w.Closed && offers.TryGetValue((t, w.User), out var x) && x.Kind == "Deal"))
                    Send(w, DealLine(tour, (int)(DateTime.UtcNow - deals[tour].At).TotalSeconds));
                return;
            }
            t.Timer?.Dispose();
            t.InHand = false;
            var shares = deals[tour].Shares.Where(x => t.Seats.Contains(x.Seat)).ToList();
            for (int i = shares.Count - 1; i >= 0; i--)
                Finish(t, tour, shares[i].Seat, i + 1, shares[i].Share);
        }

        // The table's TourneyInfo rows.
        JObject TourneyInfoData(JObject a)
        {
            var tour = Tourney(Str(a, "TourId"));
            if (tour == null) return new JObject();
            var stacks = tour["Chips"]?.Children<JProperty>().Select(p => (double)p.Value).Where(x => x > 0).ToList() ?? new List<double> { StartChips(tour) };
            int level = Level(tour), paid = Math.Min(stacks.Count, tour["Payouts"]?.Count() ?? 3);
            return new JObject
            {
                ["Gametype"] = (int)tour["GameID"] == 1 ? "Texas Hold'em" : "Omaha", ["Limit"] = (int)tour["GameID"] == 1 ? "No Limit" : "Pot Limit", ["MoveTime"] = data.TurnSeconds + " sec",
                ["BonusTime"] = "0 sec", ["CurrentLevel"] = $"{level} ({Money(SmallBlindAt(tour, level))}/{Money(2 * SmallBlindAt(tour, level))})",
                ["NextLevel"] = $"{level + 1} ({Money(SmallBlindAt(tour, level + 1))}/{Money(2 * SmallBlindAt(tour, level + 1))})", ["CurrentPlacesPaid"] = paid.ToString(CultureInfo.InvariantCulture),
                ["TotalPrize"] = Money(PrizePool(tour)), ["LargestStack"] = Money(stacks.DefaultIfEmpty(0).Max()), ["AverageStack"] = Money(stacks.DefaultIfEmpty(0).Average())
            };
        }
    }
}
