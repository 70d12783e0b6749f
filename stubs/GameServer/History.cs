// Stand-in for the poker company's hand-history and profile servers: the hands played and their actions, career stats, avatars, reports, emojis.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed class HandRecord
    {
        public int HandId, TableId, GameID;
        public DateTime StartDate;
        public double SmallBlind, BigBlind, Pot;
        public string TableName, TourId; // TourId: null at a cash table
        public int Level;
        public List<HandPlayer> Players = new List<HandPlayer>();
        public List<HandAction> Actions = new List<HandAction>();
        public List<int> Board = new List<int>(), Winners = new List<int>(); // winners by seat
    }

    public sealed class HandPlayer { public int Seat, UserId, Rebuys; public string Name; public List<int> Cards; public bool Voluntary; }

    public sealed class HandAction { public int GameStatus, Seat; public string Name, Action; public double Amount, Credit; }

    public sealed partial class Server
    {
        sealed partial class Seat { public int HouseUserId; } // a house player's own id (User is null)

        readonly Dictionary<GameTable, HandRecord> handInPlay = new Dictionary<GameTable, HandRecord>();
        int nextHandId = 1001;
        readonly Dictionary<int, byte[]> avatarImages = new Dictionary<int, byte[]>();

        void AddHistoryMethods()
        {
            api["GetProfileDataOnTable"] = ProfileDataOnTable;
            api["GetHandHistory"] = HandHistory;
            api["GetHandVisualizerList"] = HandVisualizerList;
            api["SavePlayerAvatar"] = a => SetAvatar(a, Str(a, "AvatarName"));
            api["UploadProfileImage"] = UploadProfileImage;
            api["ReportPlayer"] = a =>
            {
                if (UserById(a) == null || string.IsNullOrWhiteSpace(Str(a, "ReportUserId"))) return Refuse("Can't report");
                data.Reports.Add(new JObject { ["UserId"] = UserIdOf(a), ["ReportUserId"] = Str(a, "ReportUserId"), ["Date"] = DateTime.UtcNow });
                return Ok(new JObject { ["Message"] = "Your report was sent" });
            };
            // EMOJI\t<my seat>\t<emoji>\t<target seat or ISOWNEMOJI>: a seated player's emoji goes to everyone at the table.
            commands["EMOJI"] = (c, f) =>
            {
                if (tableOf.TryGetValue(c, out var t) && SeatOf(t, c.User) > 0) Broadcast(t, v => string.Join("\t", "EMOJI", SeatOf(t, c.User), Field(f, 2), Field(f, 3)));
            };
        }

        User UserById(JObject a) => data.Users.FirstOrDefault(u => u.UserId == UserIdOf(a));

        // Round of an action: 0 preflop, 1 flop, 2 turn, 3 river.
        static int Round(GameTable t) => Math.Max(0, t.Board.Count - 2);

        void BeginHandRecord(GameTable t, int sb, int bb)
        {
            var info = data.Tables.OfType<JObject>().FirstOrDefault(x => (int)x["TableId"] == t.Id) ?? TourneyTableInfo(t);
            tourneyOf.TryGetValue(t, out var tour);
            var h = handInPlay[t] = new HandRecord { HandId = nextHandId++, TableId = t.Id, GameID = (int)info["GameID"], StartDate = DateTime.Now, SmallBlind = t.SmallBlind, BigBlind = t.BigBlind,
                TableName = (string)(info["TableName"] ?? tour["TourName"]), TourId = (string)tour?["TourID"], Level = tour == null ? 0 : Level(tour) };
            for (int n = 1; n <= t.MaxPlayers; n++)
                if (t.Seats[n] is Seat s && s.InHand) h.Players.Add(new HandPlayer { Seat = n, UserId = s.User?.UserId ?? s.HouseUserId, Name = s.Name, Cards = s.Cards.ToList(),
                    Rebuys = (int?)tour?["Rebuys"]?[(s.User?.UserId ?? 0).ToString(CultureInfo.InvariantCulture)] ?? 0 });
            RecordAction(t, sb, "SB");
            RecordAction(t, bb, "BB");
        }

        void RecordAction(GameTable t, int n, string action)
        {
            if (!handInPlay.TryGetValue(t, out var h)) return;
            var s = t.Seats[n];
            h.Actions.Add(new HandAction { GameStatus = Round(t), Seat = n, Name = s.Name, Action = action.Split(' ')[0].ToUpperInvariant(), Amount = s.Bet, Credit = s.Stack });
            if (Round(t) == 0 && action != "SB" && action != "BB" && action != "checks" && action != "folds") h.Players.First(p => p.Seat == n).Voluntary = true;
        }

        void RecordHand(GameTable t, List<Seat> winners)
        {
            if (!handInPlay.Remove(t, out var h)) return;
            h.Pot = t.Pot;
            h.Board = t.Board.ToList();
            h.Winners = winners.Select(w => Array.IndexOf(t.Seats, w)).ToList();
            data.Hands.Add(h);
        }

        // Career stats from the hands played: hands, tables (games), hands won and lost, and how often money went in before the flop.
        JObject ProfileDataOnTable(JObject a)
        {
            var mine = data.Hands.Where(h => h.Players.Any(p => p.UserId == UserIdOf(a))).ToList();
            int won = mine.Count(h => h.Winners.Contains(h.Players.First(p => p.UserId == UserIdOf(a)).Seat));
            return Ok(new JObject
            {
                ["ProfileImage"] = UserById(a)?.ProfileImage,
                ["TotalHands"] = mine.Count, ["TotalGames"] = mine.Select(h => h.TableId).Distinct().Count(), ["TotalWins"] = won, ["TotalLoss"] = mine.Count - won,
                ["VPIP"] = mine.Count == 0 ? 0 : Math.Round(100.0 * mine.Count(h => h.Players.First(p => p.UserId == UserIdOf(a)).Voluntary) / mine.Count)
            });
        }

        // The avatar shows in the player's seats at once.
        JObject SetAvatar(JObject a, string image)
        {
            var u = UserById(a);
            if (u == null || string.IsNullOrWhiteSpace(image)) return Refuse("No avatar");
            if (u.IsPlayMoneyUser) return Refuse("Play money players keep the default avatar");
            u.ProfileImage = image;
            foreach (var t in gameTables.Values.Where(t => SeatOf(t, u) > 0)) { t.Seats[SeatOf(t, u)].Avatar = image; BroadcastTable(t); }
            return Ok(new JObject { ["ProfileImage"] = image });
        }

        JObject UploadProfileImage(JObject a)
        {
            byte[] image;
            try { image = Convert.FromBase64String(Str(a, "ImageArray") ?? ""); } catch (FormatException) { return Refuse("Not an image"); }
            if (image.Length == 0 || image.Length > MaxDocumentBytes) return Refuse("The image must be 1 byte to 2 MB");
            avatarImages[UserIdOf(a)] = image;
            return SetAvatar(a, Absolute("/avatars/" + UserIdOf(a) + "-" + image.Length + ".png"));
        }
    }
}
