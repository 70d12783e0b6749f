/*
 * Shows a popup that the back button cannot dismiss and that clears its open flag once it leaves
 * the screen.
 */
namespace ZenraVel.Views.CommanPages {
    
    
    /// <summary>
    /// NoInternetPopup
    /// </summary>
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class NoInternetPopup : Rg.Plugins.Popup.Pages.PopupPage {
        
        /// <summary>
        /// This class never sets this to true; it only clears it in OnDisappearing.
        /// </summary>
        public bool IsPageOpen;
        
        public NoInternetPopup() {
            this.InitializeComponent();
        }
        
        protected override bool OnBackButtonPressed() {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }
        
        protected override void OnDisappearing() {
            base.OnDisappearing();
            this.IsPageOpen = false;
        }
    }
}
