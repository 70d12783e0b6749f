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

        public static Data Load(string file) => JsonConvert.DeserializeObject<Data>(File.ReadAllText(file));
    }

    public sealed class User
    {
        public int UserId;
        public string UserEmail, Password, UserName, VIPTitle, ProfileImage;
        public int SkinID;
        public double RealBalance, PlayBalance;
        public bool IsPlayMoneyUser;
        [JsonIgnore] public bool SignedIn;
    }

    public sealed class Rewards
    {
        public string Title, PageLink;
        public int Version;
    }
}
