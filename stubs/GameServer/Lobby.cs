// Stand-in for the poker company's lobby server: the socket commands the app sends, one small method each.
using System.Globalization;

namespace GameServer
{
    public sealed partial class Server
    {
        void AddLobbyCommands()
        {
            commands["LOGIN"] = LoginCommand;
            commands["CREDITINFO"] = CreditInfo;
            commands["REFILLPLAYMONEY"] = RefillPlayMoney;
            commands["LOGOUT"] = Logout;
        }

        static string Money(double value) => value.ToString("0.00", CultureInfo.InvariantCulture);

        static string Field(string[] f, int i) => i < f.Length ? f[i].Trim() : "";

        // LOGIN\t<email>\t<userId>
        void LoginCommand(Client c, string[] f)
        {
            var u = FindUser(Field(f, 1));
            if (u == null || (Field(f, 2).Length > 0 && Field(f, 2) != u.UserId.ToString(CultureInfo.InvariantCulture)))
            {
                Send(c, "MESSAGE\tUnknown user");
                Close(c);
                return;
            }
            c.User = u;
            if (!u.SignedIn) RunningTourneys(c); // a sign-in, not the lobby socket's reconnect
            u.SignedIn = true;
        }

        // CREDITINFO → CREDITINFO\t<RealBalance>\t<PlayBalance>\t<TourneyChips>\t<VIPPoints>
        void CreditInfo(Client c, string[] f) => Send(c, "CREDITINFO\t" + Money(c.User.RealBalance) + "\t" + Money(c.User.PlayBalance) + "\t" + Money(c.User.TourneyChips) + "\t" + Money(c.User.VIPPoints));

        // REFILLPLAYMONEY\t<email>\t<skinId>
        void RefillPlayMoney(Client c, string[] f)
        {
            if (!c.User.IsPlayMoneyUser) { Send(c, "MESSAGE\tPlay money refill is for play-money players only"); return; }
            if (c.User.PlayBalance < data.PlayMoneyRefill) c.User.PlayBalance = data.PlayMoneyRefill;
        }

        // LOGOUT\t<email>
        void Logout(Client c, string[] f)
        {
            c.User.SignedIn = false;
            Send(c, "LOGOUT\tOK");
            Close(c);
        }
    }
}
