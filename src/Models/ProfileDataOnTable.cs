namespace ZenraVel.Models
{
    // A player's career stats at the table (GetProfileDataOnTable), or a profile call's message.
    public class ProfileDataOnTable
    {
        public int ResultFlag { get; set; }
        public string Message { get; set; }
        public string ProfileImage { get; set; }
        public int TotalHands { get; set; }
        public int TotalGames { get; set; }
        public int TotalWins { get; set; }
        public int TotalLoss { get; set; }
        public double VPIP { get; set; }
    }
}

namespace ZenraVel.Models
{
    // An emoji of the profile popup's list (the list shows AnimationCLS's emojis by key).
    public class Emoji
    {
        public string Key { get; set; }
    }
}
