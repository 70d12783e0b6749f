// Stand-in for the table server's play: the turn's offer (MOVEPLAYERACTION) and the pre-play offers (PREPLAY), the player's
// actions checked against the turn and the amounts allowed, and the action panels' requests (sit out, back, stand up, show, muck).
using System;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        void AddPlayCommands()
        {
            foreach (var a in new[] { "FOLD", "CHECK", "CALL", "BET", "RAISE", "ALLIN" }) commands[a] = PlayerAction;
            commands["SITOUT"] = (c, f) => SitOut(c, true);
            commands["BACK"] = commands["SITBACK"] = (c, f) => SitOut(c, false);
            commands["STANDUP"] = StandUp;
            commands["SHOW"] = commands["MUCK"] = ShowMuck;
            AddActionPanelCommands();
        }

        double MinRaiseTo(GameTable t) => t.CurrentBet + Math.Max(t.LastRaise, t.BigBlind);

        System.Collections.Generic.List<Client> ClientsOf(GameTable t, Seat s) => t.Watchers.Where(w => s?.User != null && w.User == s.User).ToList();

        sealed partial class GameTable
        {
            public System.Threading.Timer TurnTimer; // the turn offered last is open while this is the table's timer
        }

        // MOVEPLAYERACTION\t<seat>\t<actions F,K,B | F,K,R | F,L,R | F,L>\t<call,least,most raise-to>\t<pot>\t<pre-flop>\t<big blind>\t<all-in to>;
        // the others still to act get PREPLAY\t<seat>\t<turn>\t<to call>\t<all-in to>. To: only to him (who joins while the turn is open).
        void PromptPlayers(GameTable t, Client to = null)
        {
            var s = t.Seats[t.Turn];
            bool check = s.Bet >= t.CurrentBet, raise = s.Stack > t.CurrentBet - s.Bet;
            double all = s.Stack + s.Bet, pot = t.Pot + t.Seats.Where(x => x != null).Sum(x => x.Bet);
            string type = check ? (t.CurrentBet == 0 ? "F,K,B" : "F,K,R") : raise ? "F,L,R" : "F,L";
            var values = (check ? new double[0] : new[] { Math.Min(t.CurrentBet - s.Bet, s.Stack) }).Concat(raise ? new[] { Math.Min(MinRaiseTo(t), all), all } : new double[0]);
            string offer = string.Join("\t", "MOVEPLAYERACTION", t.Turn, type, string.Join(",", values.Select(Money)), Money(pot),
                (t.Board.Count == 0).ToString().ToLowerInvariant(), Money(t.BigBlind), Money(all));
            if (to == null) { t.TurnTimer = t.Timer; Broadcast(t, v => offer); } else Send(to, offer);
            for (int n = 1; n <= t.MaxPlayers; n++)
                if (n != t.Turn && t.Seats[n] is Seat p && CanAct(p))
                    foreach (var w in ClientsOf(t, p).Where(w => to == null || w == to)) Send(w, string.Join("\t", "PREPLAY", n, t.Turn, Money(Math.Min(t.CurrentBet - p.Bet, p.Stack)), Money(p.Stack + p.Bet)));
        }

        // FOLD|CHECK|CALL|BET|RAISE|ALLIN\t<email>\t<raise-to amount>: only on the player's turn, and a bet or raise at least the minimum.
        void PlayerAction(Client c, string[] f)
        {
            if (!tableOf.TryGetValue(c, out var t)) return;
            int n = SeatOf(t, c.User);
            var s = n > 0 ? t.Seats[n] : null;
            double.TryParse(Field(f, 2), NumberStyles.Float, CultureInfo.InvariantCulture, out double to);
            string a = f[0];
            double all = s == null ? 0 : s.Stack + s.Bet, min = Math.Min(MinRaiseTo(t), all);
            if (a == "ALLIN") { to = all; a = to <= t.CurrentBet ? "CALL" : t.CurrentBet == 0 ? "BET" : "RAISE"; }
            bool raising = a == "BET" || a == "RAISE";
            string refusal = s == null || !t.InHand || t.Turn != n || !CanAct(s) ? "It is not your turn"
                : a == "CHECK" && s.Bet < t.CurrentBet ? "You cannot check: the bet is " + Money(t.CurrentBet)
                : a == "CALL" && s.Bet >= t.CurrentBet ? "There is no bet to call"
                : a == "BET" && t.CurrentBet > 0 || a == "RAISE" && t.CurrentBet == 0 ? "You cannot " + a.ToLowerInvariant() + " now"
                : raising && to > all ? "Not enough chips"
                : raising && to < min ? "The least you can " + a.ToLowerInvariant() + " is " + Money(min) : null;
            if (refusal != null) { Send(c, "MESSAGE\t0\t" + refusal); return; }
            t.Timer?.Dispose();
            if (raising)
            {
                Post(t, n, to - s.Bet);
                t.LastRaise = Math.Max(t.LastRaise, s.Bet - t.CurrentBet);
                t.CurrentBet = s.Bet;
            }
            Act(t, n, a == "FOLD" ? "folds" : a == "CHECK" ? "checks" : a == "CALL" ? "calls" : (a == "BET" ? "bets " : "raises to ") + Money(s.Bet));
        }

        // SITOUT / BACK\t<email>: out of the next hands (SETDETAILS [8]), or back in (CLEARSTANDUPNSITOUT).
        void SitOut(Client c, bool sitOut)
        {
            if (!tableOf.TryGetValue(c, out var t) || SeatOf(t, c.User) is int n && n == 0) return;
            if (!sitOut && t.Seats[n].Stack < t.BigBlind) { Send(c, "MESSAGE\t0\tNot enough chips: add chips first"); return; }
            t.Seats[n].SitOut = sitOut;
            if (!sitOut) Send(c, "CLEARSTANDUPNSITOUT\t" + n);
            if (!sitOut && t.Seats[n].Owe > 0) Panel(t, n, BlindPanels[t.Seats[n].Owe]);
            Broadcast(t, v => SeatLine(t, n, v));
            StartHandSoon(t, 1000);
        }

        // STANDUP\t<email>: the seat is freed (a hand in play is folded: FoldLeaving) and its chips go back to the balance; the player watches on.
        void StandUp(Client c, string[] f)
        {
            if (!tableOf.TryGetValue(c, out var t) || SeatOf(t, c.User) is int n && n == 0) return;
            var s = t.Seats[n];
            FoldLeaving(t, n);
            t.Pot += s.Bet;
            t.Seats[n] = null;
            Pay(t, c.User, s.Stack + s.Reload);
            Send(c, "CLEARSTANDUPNSITOUT\t" + n);
            Broadcast(t, v => SeatLine(t, n, v));
            SeatFreed(t, n);
        }

        // SHOW / MUCK\t<email>: the winner of an uncontested pot shows his cards to the table, or not.
        void ShowMuck(Client c, string[] f)
        {
            if (!tableOf.TryGetValue(c, out var t) || SeatOf(t, c.User) is int n && n == 0 || f[0] != "SHOW" || t.InHand) return;
            t.Seats[n].Shown = true;
            Broadcast(t, v => SeatLine(t, n, v));
            Broadcast(t, v => $"MESSAGE\t0\t{t.Seats[n].Name} shows {string.Join(" ", t.Seats[n].Cards.Select(CardName))}");
        }

        static string CardName(int card) => "23456789TJQKA"[card % 13] + "cdhs"[card / 13].ToString();

        static readonly string[] HandNames = { "High Card", "One Pair", "Two Pair", "Three of a Kind", "Straight", "Flush", "Full House", "Four of a Kind", "Straight Flush" };

        // The winner's text: WINNINGTEXT\t<seat>\t<amount>\t<text> to all; the winner of an uncontested pot may show: SHOWMUCK\t<seat>\t<amount>\t<the other player>.
        void SendWinner(GameTable t, Seat w, double won)
        {
            int n = Array.IndexOf(t.Seats, w);
            string text = $"{w.Name} wins {Money(won)}" + (t.ShowCards ? " with " + HandNames[(int)(Best(w.Cards, t.Board) / 759375)] : "");
            Broadcast(t, v => string.Join("\t", "WINNINGTEXT", n, Money(won), text));
            var folded = t.Seats.LastOrDefault(x => x != null && x.InHand && x.Folded);
            if (!t.ShowCards && folded != null)
                foreach (var c in ClientsOf(t, w)) Send(c, string.Join("\t", "SHOWMUCK", n, Money(won), folded.Name));
        }
    }
}
