// Stand-in for the poker company's hand-history server: a player's hands at a table, round by round, as the hand details show them.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        // GetHandHistory {UserId, TableId}: the player's hands at the table, the newest first.
        JObject HandHistory(JObject a)
        {
            int table = (int?)a["TableId"] ?? 0;
            var hands = data.Hands.Where(h => h.TableId == table && h.Players.Any(p => p.UserId == UserIdOf(a))).Reverse();
            return Ok(new JObject { ["Hands"] = new JArray(hands.Select(h => HandDetails(h, h.Players.First(p => p.UserId == UserIdOf(a))))) });
        }

        // GetHandVisualizerList {UserId, FromDate, ToDate, GameID (0 all), HandResult (0 all, 1 won, 2 lost)}: the player's hands to replay, the newest first.
        // Other players' cards are shown only where they went to the showdown.
        JObject HandVisualizerList(JObject a)
        {
            var from = (System.DateTime?)a["FromDate"] ?? System.DateTime.MinValue; var to = (System.DateTime?)a["ToDate"] ?? System.DateTime.MaxValue;
            int game = (int?)a["GameID"] ?? 0, result = (int?)a["HandResult"] ?? 0;
            var hands = data.Hands.Where(h => h.StartDate.Date >= from.Date && h.StartDate.Date <= to.Date && (game == 0 || h.GameID == game) && h.Players.Any(p => p.UserId == UserIdOf(a)))
                .Where(h => result == 0 || (result == 1) == h.Winners.Contains(h.Players.First(p => p.UserId == UserIdOf(a)).Seat)).Reverse();
            return Ok(new JObject { ["Hands"] = new JArray(hands.Select(h =>
            {
                bool Shown(HandPlayer p) => p.UserId == UserIdOf(a) || h.Board.Count == 5 && !h.Actions.Any(x => x.Seat == p.Seat && x.Action == "FOLDS");
                var w = h.Players.First(p => p.Seat == h.Winners[0]);
                var me = h.Players.First(p => p.UserId == UserIdOf(a));
                return new JObject
                {
                    ["GameNumber"] = h.HandId, ["GameID"] = h.GameID, ["TableId"] = h.TableId, ["TableName"] = h.TableName, ["Level"] = h.Level, ["Rebuys"] = me.Rebuys, ["GameDate"] = h.StartDate, ["Pot"] = h.Pot, ["SmallBlind"] = h.SmallBlind, ["BigBlind"] = h.BigBlind,
                    ["Winner"] = string.Join(", ", h.Winners.Select(n => h.Players.First(p => p.Seat == n).Name)), ["WinnerSeats"] = new JArray(h.Winners),
                    ["HandStrength"] = Shown(w) && h.Board.Count == 5 ? HandNames[(int)(Best(w.Cards, h.Board) / 759375)] : "", ["Board"] = new JArray(h.Board),
                    ["Players"] = new JArray(h.Players.Select(p => new JObject { ["Seat"] = p.Seat, ["UserId"] = p.UserId, ["Name"] = p.Name, ["Cards"] = new JArray(Shown(p) ? p.Cards : new List<int>()),
                        ["Stack"] = h.Actions.Where(x => x.Seat == p.Seat).Select(x => x.Credit + x.Amount).FirstOrDefault() })),
                    ["Actions"] = new JArray(h.Actions.Select(x => new JObject { ["GameStatus"] = x.GameStatus, ["Seat"] = x.Seat, ["Action"] = x.Action, ["Amount"] = x.Amount, ["Credit"] = x.Credit }))
                };
            })) });
        }

        // Rounds 0-3 with their actions (preflop shows the player's cards, later rounds the board so far, the round's amount the pot before it); round 4 the winners
        // and, shown down (two or more players to the river's end), the first winner's hand name, else the board.
        static JObject HandDetails(HandRecord h, HandPlayer me)
        {
            string Position(int seat) => h.Actions[0].Seat == seat ? "SB" : h.Actions[1].Seat == seat ? "BB" : "S" + seat;
            JObject Row(HandAction x) => new JObject { ["PlayerPosition"] = Position(x.Seat), ["Nickname"] = x.Name, ["ActionType"] = x.Action, ["ActionAmount"] = x.Amount, ["PlayerCurrentCredit"] = x.Credit };
            double PotBefore(int round) => h.Actions.Where(x => x.GameStatus < round).GroupBy(x => (x.GameStatus, x.Seat)).Sum(g => g.Max(x => x.Amount));
            var rounds = h.Actions.GroupBy(x => x.GameStatus).Select(g => new JObject
            {
                ["GameStatus"] = g.Key, ["ActionValues"] = string.Join(",", g.Key == 0 ? me.Cards : h.Board.Take(g.Key + 2)),
                ["ActionAmount"] = PotBefore(g.Key), ["GHH"] = new JArray(g.Select(Row))
            }).ToList();
            var wins = h.Winners.Select(n => new HandAction { Seat = n, Name = h.Players.First(p => p.Seat == n).Name, Action = "WINS", Amount = h.Pot / h.Winners.Count,
                Credit = h.Actions.Last(x => x.Seat == n).Credit + h.Pot / h.Winners.Count });
            bool showdown = h.Board.Count == 5 && h.Players.Count(p => !h.Actions.Any(x => x.Seat == p.Seat && x.Action == "FOLDS")) > 1;
            rounds.Add(new JObject { ["GameStatus"] = 4, ["ActionValues"] = showdown ? HandNames[(int)(Best(h.Players.First(p => p.Seat == h.Winners[0]).Cards, h.Board) / 759375)] : string.Join(",", h.Board), ["ActionAmount"] = h.Pot, ["GHH"] = new JArray(wins.Select(Row)) });
            return new JObject
            {
                ["HHCurentHandNo"] = h.HandId, ["HHCurentHandStartDate"] = h.StartDate, ["HHCurentHandBlinds"] = h.SmallBlind + "/" + h.BigBlind, ["HHTourId"] = h.TourId,
                ["PlayerName"] = me.Name, ["Cards"] = new JArray(me.Cards), ["Board"] = new JArray(h.Board), ["Rounds"] = new JArray(rounds)
            };
        }
    }
}
