// Stand-in for the poker company's cash lobby: the ring-game tables a player may join, and the join check (TableLimit).
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        void AddLobbyTableMethods()
        {
            api["GetLobbyTables"] = GetLobbyTables;
            api["TableLimit"] = TableLimit;
        }

        static bool Flag(JObject t, string key) => t[key] != null && (bool)t[key];

        // The tables of the player's money, each with its seats taken now.
        JObject GetLobbyTables(JObject args)
        {
            var u = data.Users.FirstOrDefault(x => x.UserId.ToString(CultureInfo.InvariantCulture) == Str(args, "UserId"));
            var rows = new JArray();
            foreach (var t in data.Tables.OfType<JObject>().Where(t => u != null && (bool)t["IsPlayMoney"] == u.IsPlayMoneyUser))
                rows.Add(new JObject
                {
                    ["tableid"] = t["TableId"], ["TableName"] = t["TableName"], ["GameID"] = t["GameID"].ToString(), ["ColorCode"] = t["ColorCode"],
                    ["Blinds"] = t["Blinds"], ["BigBlind"] = t["BigBlind"], ["MinMax"] = t["MinBuyIn"] + "/" + t["MaxBuyIn"],
                    ["Min_Limit"] = t["MinBuyIn"], ["Max_Limit"] = t["MaxBuyIn"], ["Maxplayers"] = t["MaxPlayers"],
                    ["AvlPlayers"] = TableById((int)t["TableId"]).Seats.Count(s => s != null),
                    ["IsPassword"] = t["IsPassword"], ["Password"] = t["Password"], ["IsGPSEnable"] = Flag(t, "IsGPSEnable"),
                    ["IsBadBeatJackpot"] = Flag(t, "IsBadBeatJackpot"), ["IsAnonymous"] = Flag(t, "IsAnonymous"), ["IsRITTable"] = Flag(t, "IsRITTable"),
                    ["IsFast"] = Flag(t, "IsFast"), ["IsTourbo"] = Flag(t, "IsTourbo")
                });
            return new JObject { ["RingGameTables"] = rows };
        }

        // ResultFlag 3: no such player; 0: the player is not in the lobby; 2: the table is not available; 5: the table is for the other money;
        // 4: the player's location is outside the table's GPSArea [lat, lon, lat, lon]; 1: the table's join values.
        JObject TableLimit(JObject args)
        {
            var u = data.Users.FirstOrDefault(x => x.UserId.ToString(CultureInfo.InvariantCulture) == Str(args, "UserId"));
            var t = data.Tables.OfType<JObject>().FirstOrDefault(x => x["TableId"].ToString() == Str(args, "TableId"));
            int flag = u == null ? 3 : !u.SignedIn ? 0 : t == null || (t["IsAvailable"] != null && !(bool)t["IsAvailable"]) ? 2 : (bool)t["IsPlayMoney"] != u.IsPlayMoneyUser ? 5 : 1;
            if (flag == 1 && Flag(t, "IsGPSEnable"))
            {
                double.TryParse(Str(args, "Latitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out double lat);
                double.TryParse(Str(args, "Longitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out double lon);
                var area = t["GPSArea"].Select(v => (double)v).ToArray();
                if (lat < area[0] || lon < area[1] || lat > area[2] || lon > area[3]) flag = 4;
            }
            var answer = new JObject { ["ResultFlag"] = flag };
            if (flag == 1)
            {
                answer["Straddle"] = Flag(t, "IsStraddle") ? 1 : 0;
                answer["MustStraddle"] = Flag(t, "IsMustStraddle") ? 1 : 0;
            }
            return answer;
        }
    }
}
