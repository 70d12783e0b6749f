// Stand-in for the poker company's tournament server: the data file's tournaments, their registrations, fees and tickets, and their start.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        void AddTournamentMethods()
        {
            api["GetTourneyLobby"] = a => new JObject { ["Tourneys"] = new JArray(data.Tournaments.OfType<JObject>().Select(t => TourneyRow(t, ApiUser(a)))) };
            api["GetTournamentInfo"] = TournamentInfo;
            api["GetTournamentRegStatus"] = TournamentRegStatus;
            api["GetRunningTourneyData"] = RunningTourneyData;
            api["GetTourTicketList"] = a => new JObject { ["Tickets"] = new JArray(Tickets(ApiUser(a), Tourney(Str(a, "TourId"))).Select(k => new JObject { ["TicketNo"] = k["TicketNo"] })) };
            commands["REGISTERPLAYER"] = RegisterPlayer;
            commands["UNREGISTERPLAYER"] = UnregisterPlayer;
            startTimer = new System.Threading.Timer(_ => StartScheduled(), null, 1000, 1000);
        }

        System.Threading.Timer startTimer;

        // A scheduled tournament starts at its start time (UTC) as a full sit-and-go does.
        void StartScheduled()
        {
            lock (sync)
                foreach (var t in data.Tournaments.OfType<JObject>().Where(t => !stopped && Text(t, "Status") == "Registering" && (System.DateTime?)t["StartTime"] <= System.DateTime.UtcNow).ToList())
                    StartTourney(t);
        }

        User ApiUser(JObject a) => data.Users.FirstOrDefault(u => u.UserId.ToString(CultureInfo.InvariantCulture) == Str(a, "UserId"));
        JObject Tourney(string id) => data.Tournaments.OfType<JObject>().FirstOrDefault(t => t["TourID"].ToString() == id);
        static double TNum(JObject t, string key) => t[key] == null ? 0 : (double)t[key];
        static string Text(JObject t, string key) => (string)t[key] ?? "";
        static JArray Registered(JObject t) => (JArray)t["Registered"];
        static bool IsIn(JObject t, User u) => u != null && Registered(t).Any(r => (int)r == u.UserId);
        static double Fee(JObject t) => TNum(t, "BuyIn") + TNum(t, "Fee");
        static double PrizePool(JObject t) => System.Math.Max(TNum(t, "Guarantee"), TNum(t, "BuyIn") * Registered(t).Count + TNum(t, "Pool")); // the rebuys and add-ons too
        static JObject Paid(JObject t) => (JObject)(t["Paid"] ?? (t["Paid"] = new JObject()));
        IEnumerable<JObject> Tickets(User u, JObject t) =>
            data.Tickets.OfType<JObject>().Where(k => u != null && t != null && (int)k["UserId"] == u.UserId && (int)k["TourID"] == (int)t["TourID"]);

        // A lobby row: what the list shows, and what the registration reads (BuyIn "fee-rake" or FREEROLL, the other ways to pay).
        JObject TourneyRow(JObject t, User u)
        {
            var row = new JObject
            {
                ["Tournamentid"] = t["TourID"], ["TourName"] = t["TourName"], ["Password"] = Text(t, "Password"), ["GameID"] = t["GameID"],
                ["ShowGameType"] = (int)t["GameID"] == 1 ? "GameType_NLH" : "GameType_PLO", ["ColorCode"] = Text(t, "ColorCode"), ["Status"] = t["Status"],
                ["StartAndTime"] = t["StartTime"], ["WinningAmt"] = Money(PrizePool(t)), ["BuyInPts"] = Fee(t) > 0 ? t["BuyIn"] + "+" + t["Fee"] : "Freeroll",
                ["Players"] = Registered(t).Count + "/" + t["MaxPlayers"], ["ReBuys"] = (int)TNum(t, "ReBuys"), ["AddOns"] = (int)TNum(t, "AddOns"),
                ["IsPassword"] = Text(t, "Password") != "", ["IsRegistered"] = IsIn(t, u), ["BuyIn"] = Fee(t) > 0 ? t["BuyIn"] + "-" + t["Fee"] : "FREEROLL",
                ["TourneyChips"] = TNum(t, "TourneyChips"), ["VipPoints"] = TNum(t, "VipPoints"), ["IsFreeRoll"] = Fee(t) > 0 ? "N" : "Y",
                ["AcceptTicket"] = Flag(t, "AcceptTicket") ? "Y" : "N", ["IsAllowRegWithTournyChip"] = TNum(t, "TourneyChips") > 0, ["IsAllowRegWithVIPPoints"] = TNum(t, "VipPoints") > 0
            };
            foreach (var flag in new[] { "IsSTT", "IsLateReg", "IsTourbo", "IsFast", "IsReEntry", "IsBounty", "IsDoubleUp" })
                row[flag] = Flag(t, flag);
            return row;
        }

        // The row with its players by chips (rank, payout of that place, bounty) and, once it runs, its tables of nine.
        JObject TournamentInfo(JObject a)
        {
            var t = Tourney(Str(a, "TourId"));
            if (t == null) return new JObject { ["ResultFlag"] = 0, ["Message"] = "No such tournament" };
            var u = ApiUser(a);
            bool running = Text(t, "Status") == "Running";
            var payouts = t["Payouts"]?.Select(p => (double)p).ToList() ?? new List<double> { 50, 30, 20 };
            var players = Registered(t).Select((r, i) => (User: data.Users.FirstOrDefault(x => x.UserId == (int)r), Chips: (double?)t["Chips"]?[r.ToString()] ?? StartChips(t), Table: running ? TourneyTableId(t, i) : 0))
                .Where(p => p.User != null).OrderByDescending(p => p.Chips).ToList();
            var row = TourneyRow(t, u);
            row["PlayersList"] = new JArray(players.Select((p, i) => new JObject
            {
                ["Players"] = p.User.UserName, ["Chips"] = p.Chips, ["Sr"] = i + 1, ["ShowTableId"] = running ? p.Table.ToString(CultureInfo.InvariantCulture) : "-",
                ["TicketPayout"] = Money(i < payouts.Count ? PrizePool(t) * payouts[i] / 100 : 0), ["IsBounty"] = Flag(t, "IsBounty"),
                ["Bounty"] = Money(TNum(t, "BountyFee")), ["ProfileImageURL"] = p.User.ProfileImage
            }));
            row["Tables"] = new JArray(players.Where(p => running).GroupBy(p => p.Table).OrderBy(g => g.Key).Select(g => new JObject
            {
                ["TableID"] = g.Key, ["Cnt"] = g.Count(), ["TTChips"] = Money(g.Sum(p => p.Chips)), ["CurrentLevel"] = "Level " + (int)System.Math.Max(1, TNum(t, "Level")),
                ["IsPlayerSeated"] = g.Any(p => p.User == u)
            }));
            return row;
        }

        static double StartChips(JObject t) => t["StartChips"] == null ? 1500 : (double)t["StartChips"];

        // REGALWD "Y" while the player may register; MinLimit is what it takes; a freeroll without tickets registers WithOutTicket.
        JObject TournamentRegStatus(JObject a)
        {
            var t = Tourney(Str(a, "TourId"));
            var u = ApiUser(a);
            if (t == null || u == null) return new JObject { ["REGALWD"] = "N", ["MinLimit"] = 0 };
            bool allowed = Text(t, "Status") == "Registering" && !IsIn(t, u) && Registered(t).Count < (int)t["MaxPlayers"];
            return new JObject
            {
                ["REGALWD"] = allowed ? "Y" : "N", ["MinLimit"] = Fee(t), ["WithOutTicket"] = Fee(t) == 0 && !Flag(t, "AcceptTicket") ? "true" : "false",
                ["BountyType"] = Text(t, "BountyType"), ["BountyFee"] = Money(TNum(t, "BountyFee")), ["BountyPool"] = Money(TNum(t, "BountyFee") * Registered(t).Count),
                ["BountyDesc"] = Text(t, "BountyDesc"), ["BountyPlayer"] = Money(TNum(t, "BountyFee"))
            };
        }

        // REGISTERPLAYER\t<TourID>\t<email>\t<ticket>\tR\t<IP>\t<RM|TC|VP|TK|O>\t<device>: checks, takes the fee in that kind, answers.
        void RegisterPlayer(Client c, string[] f)
        {
            var t = Tourney(Field(f, 1));
            string refusal = t == null ? "No such tournament"
                : Text(t, "Status") != "Registering" ? "Registration for this tournament is closed"
                : IsIn(t, c.User) ? "You are already Registered for this tournament"
                : Registered(t).Count >= (int)t["MaxPlayers"] ? "This tournament is full"
                : TakeFee(t, c.User, Field(f, 6), Field(f, 3));
            Send(c, "MESSAGE\t" + (refusal ?? "You are registered for " + t["TourName"]));
            if (refusal != null)
                return;
            Registered(t).Add(c.User.UserId);
            if (Flag(t, "IsSTT") && Registered(t).Count >= (int)t["MaxPlayers"])
                StartTourney(t);
        }

        // A sit-and-go starts once full: each player gets the starting chips and, when signed in, TOURNEYSTART\t<TourID>\t<name>\t<game image>.
        void StartTourney(JObject t)
        {
            t["Status"] = "Running";
            t["Level"] = 1;
            t["Chips"] = new JObject(Registered(t).Select(r => new JProperty(r.ToString(), StartChips(t))));
            foreach (var c in clients.Where(x => x.User != null && IsIn(t, x.User) && !tableOf.ContainsKey(x)).ToList())
                TourneyStart(c, t);
        }

        void TourneyStart(Client c, JObject t) => Send(c, "TOURNEYSTART\t" + t["TourID"] + "\t" + t["TourName"] + "\t" + ((int)t["GameID"] == 1 ? "GameType_NLH" : "GameType_PLO"));

        // At sign-in, TOURNEYSTART again for each running tournament the player is still in.
        void RunningTourneys(Client c)
        {
            foreach (var t in data.Tournaments.OfType<JObject>().Where(t => Text(t, "Status") == "Running" && Chips(t, c.User) > 0))
                TourneyStart(c, t);
        }

        // The tables seat nine in the order of registration.
        static int TourneyTableId(JObject t, int index) => (int)t["TourID"] * 100 + 1 + index / 9;

        // The player's table in his running tournament (or the TableId asked for, to watch), as the game table opens it: game 8/9 Texas,
        // 10/11 Omaha (sit-and-go / scheduled).
        JObject RunningTourneyData(JObject a)
        {
            var t = Tourney(Str(a, "TourId"));
            var u = ApiUser(a);
            int.TryParse(Str(a, "TableId"), out int table);
            if (t == null || Text(t, "Status") != "Running" || u == null || table == 0 && !IsIn(t, u)) return new JObject { ["tableid"] = 0 };
            return new JObject
            {
                ["tableid"] = table > 0 ? table : TourneyTableId(t, Registered(t).Select(r => (int)r).ToList().IndexOf(u.UserId)), ["TableName"] = t["TourName"],
                ["GameID"] = (((int)t["GameID"] == 1 ? 8 : 10) + (Flag(t, "IsSTT") ? 0 : 1)).ToString(CultureInfo.InvariantCulture),
                ["Maxplayers"] = System.Math.Min(9, (int)t["MaxPlayers"]), ["IsTourney"] = true, ["TourneyID"] = t["TourID"].ToString(),
                ["TourneyIP"] = Host, ["TourneyPORT"] = TcpPort.ToString(CultureInfo.InvariantCulture)
            };
        }

        // Null once paid (what was paid is kept for a refund), else why not.
        string TakeFee(JObject t, User u, string kind, string ticket)
        {
            double cost = kind == "RM" ? Fee(t) : kind == "TC" ? TNum(t, "TourneyChips") : kind == "VP" ? TNum(t, "VipPoints") : 0;
            var k = kind == "TK" ? Tickets(u, t).FirstOrDefault(x => ((string)x["TicketNo"]).Split('|')[0].Trim() == ticket) : null;
            if (kind == "RM" && u.RealBalance < cost) return "Not Enough Balance to register";
            if (kind == "TC" && (cost <= 0 || u.TourneyChips < cost)) return "Not enough tourney chips to register";
            if (kind == "VP" && (cost <= 0 || u.VIPPoints < cost)) return "Not enough VIP points to register";
            if (kind == "TK" && k == null) return "You don't have any ticket for this tournament";
            if (kind == "O" && Fee(t) > 0) return "This tournament is not a freeroll";
            if (kind == "RM") u.RealBalance -= cost;
            else if (kind == "TC") u.TourneyChips -= cost;
            else if (kind == "VP") u.VIPPoints -= cost;
            else if (k != null) data.Tickets.Remove(k);
            else if (kind != "O") return "Unknown way to pay";
            Paid(t)[u.UserId.ToString(CultureInfo.InvariantCulture)] = new JObject { ["Kind"] = kind, ["Cost"] = cost, ["Ticket"] = k };
            return null;
        }

        // UNREGISTERPLAYER\t<TourID>\tM: while it registers, the player leaves and gets back what he paid (cash when the data file registered him).
        void UnregisterPlayer(Client c, string[] f)
        {
            var t = Tourney(Field(f, 1));
            if (t == null || Text(t, "Status") != "Registering" || !IsIn(t, c.User))
            {
                Send(c, "MESSAGE\tYou can't unregister from this tournament");
                return;
            }
            string id = c.User.UserId.ToString(CultureInfo.InvariantCulture);
            Registered(t).Where(r => r.ToString() == id).ToList().ForEach(r => r.Remove());
            var paid = (JObject)Paid(t)[id] ?? new JObject { ["Kind"] = "RM", ["Cost"] = Fee(t) };
            Paid(t).Remove(id);
            double cost = (double)paid["Cost"];
            switch ((string)paid["Kind"])
            {
                case "RM": c.User.RealBalance += cost; break;
                case "TC": c.User.TourneyChips += cost; break;
                case "VP": c.User.VIPPoints += cost; break;
                case "TK": data.Tickets.Add(paid["Ticket"]); break;
            }
            Send(c, "MESSAGE\tYour registration for " + t["TourName"] + " is cancelled");
        }
    }
}
