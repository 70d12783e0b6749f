// Stand-in for the table server's table details (the table menu's INFO): the table's values and its state now.
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        void AddTableInfoMethods()
        {
            api["GetTableDetails"] = GetTableDetails;
        }

        // The web machine goes down: the web calls are refused (the lobby and tables stay up).
        public void SetWebDown() => http.Stop();

        // ResultFlag 0 unless the player is connected to the cash table: its limits, rake, game, blinds, hand, pot, watchers and seats.
        JObject GetTableDetails(JObject args)
        {
            var info = data.Tables.OfType<JObject>().FirstOrDefault(x => x["TableId"].ToString() == Str(args, "TableID"));
            var t = info == null ? null : TableById((int)info["TableId"]);
            if (t == null || !t.Watchers.Any(c => !c.Closed && c.User?.UserId.ToString(CultureInfo.InvariantCulture) == Str(args, "UserId")))
                return new JObject { ["ResultFlag"] = 0, ["Message"] = "Unable to connect to the table" };
            return new JObject
            {
                ["ResultFlag"] = 1, ["tableid"] = t.Id, ["TableName"] = info["TableName"], ["Min_Limit"] = t.MinBuyIn, ["Max_Limit"] = t.MaxBuyIn,
                ["Rake"] = info["Rake"] ?? 0, ["RakeCap"] = info["RakeCap"] ?? 0, ["ShowGameLimit"] = t.HoleCards == 2 ? "No Limit" : "Pot Limit",
                ["ShowGameType"] = t.HoleCards == 2 ? "Texas Hold'em" : t.HoleCards + " Card Omaha", ["Blinds"] = info["Blinds"], ["HandNo"] = t.HandNo,
                ["Pot"] = t.Pot + t.Seats.Where(s => s != null).Sum(s => s.Bet), ["Watchers"] = t.Watchers.Count(c => !c.Closed),
                ["Players"] = new JArray(Enumerable.Range(1, t.MaxPlayers).Where(n => t.Seats[n] != null)
                    .Select(n => new JObject { ["Seat"] = n, ["PlayerName"] = t.Seats[n].Name, ["PlayerChips"] = t.Seats[n].Stack }))
            };
        }
    }
}
