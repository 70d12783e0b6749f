using System.Collections.Generic;
using ZenraVel.ViewModels;

namespace ZenraVel.Models
{
    // One tournament from the server: a lobby row, and with its tables and players the details page and the registration.
    public class TournamentInfo
    {
        public int Tournamentid { get; set; }
        public string TourName { get; set; }
        public string Password { get; set; }
        public int GameID { get; set; }
        public string ShowGameType { get; set; }
        public string ColorCode { get; set; }
        public string Status { get; set; }
        public string StartAndTime { get; set; }
        public string WinningAmt { get; set; }
        public string BuyInPts { get; set; }
        public string Players { get; set; }
        public string HeaderImageURL { get; set; }
        public int ReBuys { get; set; }
        public int AddOns { get; set; }
        public bool IsSTT { get; set; }
        public bool IsLateReg { get; set; }
        public bool IsPassword { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsFast { get; set; }
        public bool IsReEntry { get; set; }
        public bool IsBounty { get; set; }
        public bool IsDoubleUp { get; set; }
        public bool IsRegistered { get; set; }
        public string BuyIn { get; set; }
        public double TourneyChips { get; set; }
        public double VipPoints { get; set; }
        public string IsFreeRoll { get; set; }
        public string AcceptTicket { get; set; }
        public bool IsAllowRegWithTournyChip { get; set; }
        public bool IsAllowRegWithVIPPoints { get; set; }
        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        public List<TourneyTableData> Tables { get; set; }
        public List<TourneyPlayerData> PlayersList { get; set; }
    }

    // A running tournament's table on the details page.
    public class TourneyTableData
    {
        public int TableID { get; set; }
        public int Cnt { get; set; }
        public string TTChips { get; set; }
        public string CurrentLevel { get; set; }
        public bool IsPlayerSeated { get; set; }
    }

    // A tournament's player on the details page.
    public class TourneyPlayerData
    {
        public string Players { get; set; }
        public double Chips { get; set; }
        public string TicketPayout { get; set; }
        public int Sr { get; set; }
        public string ShowTableId { get; set; }
        public string Bounty { get; set; }
        public bool IsBounty { get; set; }
        public string ProfileImageURL { get; set; }
    }

    // Whether the player may register (REGALWD "Y"), the balance it takes, and the bounty's values.
    public class TourRegData
    {
        public string REGALWD { get; set; }
        public double MinLimit { get; set; }
        public string WithOutTicket { get; set; }
        public string BountyType { get; set; }
        public string BountyFee { get; set; }
        public string BountyPool { get; set; }
        public string BountyDesc { get; set; }
        public string BountyPlayer { get; set; }
    }

    // A ticket of the player's that pays for the tournament ("number | name").
    public class TourTicket
    {
        public string TicketNo { get; set; }
    }

    // A running tournament of the player's, to tick in AutoPopupTournament.
    public class RunningTourneyData : BaseViewModel
    {
        string tournamentCheckBoxImage = "Tourney_TickOff";
        public int TournamentId { get; set; }
        public string TournamentName { get; set; }
        public string TournamentGameType { get; set; }
        public bool IsTourneyChecked { get; set; }
        public string TournamentCheckBoxImage { get { return tournamentCheckBoxImage; } set { SetProperty(ref tournamentCheckBoxImage, value); } }
    }

    // What the tournament web calls ask about.
    public class TourneyLobbyFilter
    {
        public string TourId { get; set; }
        public int UserId { get; set; }
        public int TableId { get; set; }
    }
}
