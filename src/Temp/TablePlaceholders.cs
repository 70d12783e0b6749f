// TEMPORARY placeholders while the table's play (issue 6) and chat/menus/tab bar (issue 7) helpers bring the real classes in;
// each helper deletes its part (and writes the GameTable handlers below in the table's own files).
namespace ZenraVel.Views.GameTables
{
    public partial class GameTable
    {
        void OnSponserLogoTapped() { }
        void ShowBottomMenuAnimation(bool IsShow) { }
        void ObjTableSettingPopup_OnButtonClickEvent(string ButtonType, double ButtonValue) { }
        void AddRemovePanGesture(bool IsAdd) { }
    }
}
