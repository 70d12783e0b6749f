/*
 * Holds the table chat's state for binding: one observable list of player messages, one of admin
 * lines, the chat font size, the player colour and the text being typed. Only the typed text
 * raises a change notification when it is set.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZenraVel.Models;

namespace ZenraVel.ViewModels.Chat
{
    public delegate void ChatCommandDelegate(string[] ObjCommand);
    public delegate Task ChatAddDelegate(AdminMessage ObjMessage);

    // The table chat: the players' messages, the dealer's lines and the text being typed.
    public class MainChatViewModel : BaseViewModel
    {
        public ObservableCollection<Message> Messages { get; } = new ObservableCollection<Message>();
        public ObservableCollection<AdminMessage> AdminMessages { get; } = new ObservableCollection<AdminMessage>();
        public double ChatFontSize { get; set; }
        public Color PlayerChatColor { get; set; }

        string outGoingText = string.Empty;
        public string OutGoingText
        {
            get => outGoingText;
            set { outGoingText = value; OnPropertyChanged(); }
        }
    }
}
