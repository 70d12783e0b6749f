using ZenraVel.ViewModels;

namespace ZenraVel.Models
{
    // The buy-in or reload the server asks for (ASKCREDIT), shown by CreditForm.
    public class AskCreditData
    {
        public int SeatNo { get; set; }
        public double BigBlind { get; set; }
        public double Credit { get; set; }
        public double Min_Limit { get; set; }
        public double Max_Limit { get; set; }
        public double TableCredit { get; set; }
        public bool IsManually { get; set; }
    }

    // The player in one seat, from the server's SETDETAILS.
    public class PlayerModel : BaseViewModel
    {
        string playerName, playerDisplayName, playerImageURL;
        double playerChips;
        bool isDealer;
        public int PlayerId { get; set; }
        public string PlayerName { get { return playerName; } set { SetProperty(ref playerName, value); } }
        public string PlayerDisplayName { get { return playerDisplayName; } set { SetProperty(ref playerDisplayName, value); } }
        public string PlayerImageURL { get { return playerImageURL; } set { SetProperty(ref playerImageURL, value); } }
        public double PlayerChips { get { return playerChips; } set { SetProperty(ref playerChips, value); } }
        public bool IsDealer { get { return isDealer; } set { SetProperty(ref isDealer, value); } }
        string playerAction;
        public string PlayerAction { get { return playerAction; } set { SetProperty(ref playerAction, value); } } // the last action (CALLOUT)
    }

    // My hole cards at one table, for the multi-table tab bar.
    public class PlayerCards
    {
        public int TableID { get; set; }
        public string PlayerCard1 { get; set; }
        public string PlayerCard2 { get; set; }
        public string PlayerCard3 { get; set; }
        public string PlayerCard4 { get; set; }
        public string PlayerCard5 { get; set; }
        public string PlayerCard6 { get; set; }
        public string PlayerCard7 { get; set; }
        public string HighLightCard { get; set; }
        public bool IsSelected { get; set; }
    }

    // What the player keeps about another player (mute and notes).
    public class PlayerNoteDetails
    {
        public bool IsMutePlayer { get; set; }
        public string PlayerColorCode { get; set; } = "";
        public string PlayerTagText { get; set; } = "";
    }

    public static class GameTableCard
    {
        public static string BLANKIMAGE = "blank";
        public static string HIGHTLIGHT = "HighLightCard";
    }
}
