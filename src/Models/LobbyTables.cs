namespace ZenraVel.Models
{
    // The server's answer to the cash lobby: the ring-game tables the player may join.
    public class LobbyTables
    {
        public System.Collections.Generic.List<RingGameTable> RingGameTables { get; set; }
    }

    // One cash table of the lobby, as the lobby rows show it; the join hands it to the game table.
    public class RingGameTable : Table
    {
        public string ColorCode { get; set; }
        public double BigBlind { get; set; }
        public string MinMax { get; set; }
        public int AvlPlayers { get; set; }
        public int WaitingPlrs { get; set; }
        public string TotalPlayers => AvlPlayers + "/" + Maxplayers;
        public bool IsPassword { get; set; }
        public string Password { get; set; }
        public bool IsGPSEnable { get; set; }
        public bool IsBadBeatJackpot { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsRITTable { get; set; }
        public bool IsFast { get; set; }
        public bool IsTourbo { get; set; }
    }

    // The server's answer to a join (TableLimitURL): ResultFlag 1 lets the player in, with the table's join values.
    public class JoinTable
    {
        public int ResultFlag { get; set; }
        public double? DefaultPobox { get; set; }
        public long? TimingDifferance { get; set; }
        public int? Straddle { get; set; }
        public int? MustStraddle { get; set; }
        public int? POTClientID { get; set; }
        public string LocationType { get; set; }
    }

    public enum IsReturnFlag { False = 0, True = 1 }

    // The device's location service (the platform project implements it).
    public interface IGPSPermission
    {
        bool IsLocationEnabled();
        void EnableGPS();
    }

    // The device's biometric sign-in (the platform project implements it when the device has one).
    public interface IBiometric
    {
    }

    public delegate void GpsDisallowClickEvent(string action);
}
