// Stand-in for the poker company's web API: the POST /api/{Method} calls the app makes, one small method each.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        void AddApiMethods()
        {
            api["Login"] = Login;
            api["GetRewardDetails"] = GetRewardDetails;
        }

        User FindUser(string email) => data.Users.FirstOrDefault(u => string.Equals(u.UserEmail, (email ?? "").Trim(), StringComparison.OrdinalIgnoreCase));

        string Absolute(string link) => link.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? link : "http://" + Host + ":" + HttpPort + (link.StartsWith("/") ? "" : "/") + link;

        JObject Login(JObject args)
        {
            string email = (Str(args, "Email") ?? "").Trim(), password = Str(args, "Password");
            if (email.Length == 0 || string.IsNullOrEmpty(password)) return new JObject { ["ResultFlag"] = 0, ["Message"] = "Please enter email and password" };
            var u = FindUser(email);
            if (u == null || u.Password != password) return new JObject { ["ResultFlag"] = 0, ["Message"] = "Invalid email or password" };
            u.SignedIn = false; // a new sign-in: its lobby LOGIN comes next
            return new JObject
            {
                ["ResultFlag"] = 1, ["Message"] = "", ["UserId"] = u.UserId, ["UserEmail"] = u.UserEmail, ["UserName"] = u.UserName, ["SkinID"] = u.SkinID,
                ["RealBalance"] = u.RealBalance, ["PlayBalance"] = u.PlayBalance, ["IsPlayMoneyUser"] = u.IsPlayMoneyUser,
                ["VIPTitle"] = u.VIPTitle, ["ProfileImage"] = u.ProfileImage, ["LobbyServer"] = Host + ":" + TcpPort,
                ["UserWalletID"] = u.UserWalletID, ["IsEmailVerified"] = u.IsEmailVerified
            };
        }

        JObject GetRewardDetails(JObject args) =>
            new JObject { ["Title"] = data.Rewards.Title, ["PageLink"] = Absolute(data.Rewards.PageLink), ["Version"] = data.Rewards.Version };
    }
}
