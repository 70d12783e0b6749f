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
        /// <summary>
        /// Backing fields for the properties set through SetProperty.
        /// </summary>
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
    public class PlayerCards : BaseViewModel
    {
        /// <summary>
        /// Seven card slots; ClearCards resets all of them at once.
        /// </summary>
        string playerCard1, playerCard2, playerCard3, playerCard4, playerCard5, playerCard6, playerCard7;
        bool isSelected;
        public int TableID { get; set; }
        public string PlayerCard1 { get { return playerCard1; } set { SetProperty(ref playerCard1, value); } }
        public string PlayerCard2 { get { return playerCard2; } set { SetProperty(ref playerCard2, value); } }
        public string PlayerCard3 { get { return playerCard3; } set { SetProperty(ref playerCard3, value); } }
        public string PlayerCard4 { get { return playerCard4; } set { SetProperty(ref playerCard4, value); } }
        public string PlayerCard5 { get { return playerCard5; } set { SetProperty(ref playerCard5, value); } }
        public string PlayerCard6 { get { return playerCard6; } set { SetProperty(ref playerCard6, value); } }
        public string PlayerCard7 { get { return playerCard7; } set { SetProperty(ref playerCard7, value); } }
        public string HighLightCard { get; set; }
        public bool IsSelected { get { return isSelected; } set { SetProperty(ref isSelected, value); } } // the bell: my turn at this table
        /// <summary>
        /// The chained assignment runs from right to left, PlayerCard7 first, and each step goes
        /// through its setter. HighLightCard, IsSelected and TableID keep their values.
        /// </summary>
        public void ClearCards() => PlayerCard1 = PlayerCard2 = PlayerCard3 = PlayerCard4 = PlayerCard5 = PlayerCard6 = PlayerCard7 = null;
    }

    // What the player keeps about another player (mute and notes).
    public class PlayerNoteDetails
    {
        public bool IsMutePlayer { get; set; }
        /// <summary>
        /// The colour and tag start as empty strings rather than null; IsMutePlayer starts false.
        /// </summary>
        public string PlayerColorCode { get; set; } = "";
        public string PlayerTagText { get; set; } = "";
    }

    /// <summary>
    /// Static strings, so every table reads the same two names.
    /// </summary>
    public static class GameTableCard
    {
        public static string BLANKIMAGE = "blank";
        public static string HIGHTLIGHT = "HighLightCard";
    }
}
