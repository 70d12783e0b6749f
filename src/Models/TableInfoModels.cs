namespace ZenraVel.Models
{
    // What the app last heard about play (App.BroadcastMessage): the table whose play is shown.
    public class BroadcastMessage
    {
        public StartGamePlay StartGamePlay { get; set; } = new StartGamePlay();
    }

    public class StartGamePlay
    {
        public int TableID { get; set; }
    }

    // A seated player in the table details (GetTableDetails).
    public class TableInfoPlayer
    {
        public int Seat { get; set; }
        public string PlayerName { get; set; }
        public double PlayerChips { get; set; }
    }
}
