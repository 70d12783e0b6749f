/*
 * Marks the popup as no longer open when it disappears, and leaves back-button presses to the
 * default handling.
 */
namespace ZenraVel.Views.Profile {
    public partial class GameSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage {
        
        protected override void OnDisappearing() {
            
            base.OnDisappearing();
            IsPageOpen = false;
            
        }
        
        protected override bool OnBackButtonPressed() {
            // Returning false reports the press as unhandled.
            return false;
        }
    }
}
