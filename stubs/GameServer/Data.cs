// Stand-in for the poker company's database: the state the GameServer starts from, read from data.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed class Data
    {
        public List<User> Users = new List<User>();
        public double PlayMoneyRefill;
        public Rewards Rewards = new Rewards();
        public JArray Tables = new JArray();
        public JArray Tournaments = new JArray();
        public JArray Tickets = new JArray();
        public List<HousePlayer> HousePlayers = new List<HousePlayer>();
        public int TurnSeconds = 15;
        public CashierData Cashier = new CashierData();
        public JArray CareerSessions = new JArray();
        public JArray Feedbacks = new JArray();
        public JObject AppVersion = new JObject();
        public List<HandRecord> Hands = new List<HandRecord>();
        public JArray Reports = new JArray();

        public static Data Load(string file) => JsonConvert.DeserializeObject<Data>(File.ReadAllText(file));
    }

    public sealed class User
    {
        public int UserId;
        public string UserEmail, Password, UserName, VIPTitle, ProfileImage;
        public int SkinID;
        public double RealBalance, PlayBalance;
        public bool IsPlayMoneyUser;
        public double TourneyChips, VIPPoints;
        public string UserWalletID;
        public bool IsEmailVerified = true;
        public string BindEmail;
        [JsonIgnore] public bool SignedIn;
    }

    // A player the data file seats at a table, so one person can see a hand dealt; he checks, else calls.
    public sealed class HousePlayer
    {
        public int TableId, Seat, UserId;
        public string UserName, ProfileImage;
        public double Stack;
    }

    public sealed class Rewards
    {
        public string Title, PageLink;
        public int Version;
    }
}
