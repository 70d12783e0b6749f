using System.Threading.Tasks;

namespace ZenraVel.Views.GameTables
{
    // One command from the table server: the seat it is about, the command word and its fields (field 0 is the seat).
    public class CmdEventArgs
    {
        public int playerSeatNo;
        public string command;
        public string[] objCommandDetails;

        public CmdEventArgs(int playerSeatNo, string command, string[] objCommandDetails)
        {
            this.playerSeatNo = playerSeatNo;
            this.command = command;
            this.objCommandDetails = objCommandDetails;
        }
    }

    public delegate Task UpdatePlayerControlDelegate(CmdEventArgs e);

    // A card image's command (a card code or one of GameCardValues).
    public delegate void ImageChanged(string ObjCard);

    // Passes the table's commands on to the controls that listen (the seats, the action buttons, the pre-play buttons).
    public class BaseGameTable
    {
        public event UpdatePlayerControlDelegate UpdatePlayerControl;

        public void NotifyPlayerControl(int playerSeatNo, string command, string[] objCommandDetails)
        {
            UpdatePlayerControl?.Invoke(new CmdEventArgs(playerSeatNo, command, objCommandDetails));
        }
    }

    // The hand in play, kept for the last-hand details.
    public class LastHandDetailsList
    {
        public string PlayerName { get; set; }
        public string MyCard1 { get; set; }
        public string MyCard2 { get; set; }
        public string MyCard3 { get; set; }
        public string MyCard4 { get; set; }
        public string MyCard5 { get; set; }
        public string MyCard6 { get; set; }
        public string MyCard7 { get; set; }
    }
}
