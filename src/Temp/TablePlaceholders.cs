// TEMPORARY placeholders while the table's play (issue 6) and chat/menus/tab bar (issue 7) helpers bring the real classes in;
// each helper deletes its part (and writes the GameTable handlers below in the table's own files).
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenraVel.Views.GameTables.SubViews
{
    public delegate void ButtonClickDelegate(string ButtonType, double ButtonValue);
    public delegate void OnBetbarValueChangeDelegate(string ActionType, float ActionValue);
    public delegate void TabCardCommandDelegate(int TableID);
    public delegate void MultiTabBarClose();

    public class CSTMultiTableTabBar : Grid
    {
        public event TabCardCommandDelegate TabCardCommand;
        public event System.EventHandler LobbyClicked;
        public event MultiTabBarClose CloseBtnClicked;
    }

    public class CSTActionControl : Grid
    {
        public event ButtonClickDelegate OnButtonClickEvent;
        public bool IsTourney, IsPlayerSitout;
        public UtilityClasses.GameActionPanel ControlPNLType;
    }

    class CSTGameTableBetBarControl : StackLayout
    {
        public event OnBetbarValueChangeDelegate OnBetbarValueChange;
    }

    public class CSTActionButtons : Grid
    {
        public event ButtonClickDelegate OnButtonClickEvent;
    }

    public class CSTPrePlayButton : Grid { }
}

namespace ZenraVel.Views.Chat
{
    public class ChatBox : Rg.Plugins.Popup.Pages.PopupPage
    {
        public void ReceiveChat(string[] ObjChat) { }
        public Task AddMessagesToChat(string Message) => Task.CompletedTask;
    }
}

namespace ZenraVel.Views.GameTables
{
    public partial class GameTable
    {
        void OnCloseClicked() { }
        void LobbyClicked(object sender, System.EventArgs e) { }
        void TabCardCommand(int TableID) { }
        void OnSponserLogoTapped() { }
        void OnChatPopupClick() { }
        void SliderOpenClose() { }
        void BetBar_OnBetbarValueChange(string ActionType, float ActionValue) { }
        void OnButtonClickEvent(string ButtonType, double ButtonValue) { }
        void ActionControl_OnButtonClickEvent(string ButtonType, double ButtonValue) { }
        void ShowBottomMenuAnimation(bool IsShow) { }
        void ObjTableSettingPopup_OnButtonClickEvent(string ButtonType, double ButtonValue) { }
        void AddRemovePanGesture(bool IsAdd) { }
        void ShowMuckButtons() { }
    }
}
