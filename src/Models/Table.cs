using ZenraVel.ViewModels;

namespace ZenraVel.Models
{
    // A cash or tournament table as the lobby gives it to the game table (GameTablesViewModel is one).
    public class Table : BaseViewModel
    {
        public int tableid { get; set; }
        public string TableName { get; set; }
        public string GameID { get; set; }
        public string Blinds { get; set; }
        public int Maxplayers { get; set; }
        public double Min_Limit { get; set; }
        public double Max_Limit { get; set; }
        public string MoneyType { get; set; }
        public string StakeType { get; set; }
        public bool IsTourney { get; set; }
        public string TourneyID { get; set; }
        public string TourneyIP { get; set; }
        public string TourneyPORT { get; set; }
        public bool IsStraddleBet { get; set; }
        public bool IsMustStraddleBet { get; set; }
        public bool IsGuestUser { get; set; }
    }

    // What the lobby's join hands to ModCommon.ImplemultiTable: the table's values.
    public class GameTableData
    {
        public Table GameBasic { get; set; } = new Table();
    }
}
