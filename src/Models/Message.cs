using Xamarin.Forms;

namespace ZenraVel.Models
{
    // A player's chat line (Player Chat).
    public class Message
    {
        public string Text { get; set; }
        public bool IsIncoming { get; set; }
        public string TimeNPlayerName { get; set; }
        public string PlayerAvatar { get; set; }
        public double ChatFontSize { get; set; }
        public Color PlayerChatColor { get; set; }
    }

    // A dealer line, or a player's line as the dealer tab shows it (Dealer Chat).
    public class AdminMessage
    {
        public string Text { get; set; }
        public string AdminText { get; set; }
        public string TimeNPlayerName { get; set; }
        public bool IsAdminMessage { get; set; }
        public Color MessageColor { get; set; }
        public double AdminMessageFontSize { get; set; }
    }
}
