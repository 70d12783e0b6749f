/*
 * Shows a popup that loads the app's notification page from the server into a web view. The
 * constructor binds the view model, builds the XAML, then starts loading without waiting: a blank
 * dark HTML page shows first and, after one second, the server page replaces it. The close button
 * pops the top popup, and disappearing raises PopupClose for any listener.
 */
using System;
using ZenraVel.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenraVel.ViewModels.CommanPages;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using System.Threading.Tasks;

namespace ZenraVel.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationBaners : PopupPage
    {
        public event PopupCloseEvent PopupClose;
        CommonPagesViewModel vm = new CommonPagesViewModel();

        public NotificationBaners()
        {
            this.BindingContext = vm;
            InitializeComponent();
            // Runs as async void, so the constructor returns while the one-second delay and the
            // switch to the live page still lie ahead.
            GetNotificationList();
        }           

        public async void GetNotificationList()
        {
            try
            {
                var liveSource = new UrlWebViewSource();
                String RootUrl = ModCommon.BaseURL + "/app/AppNotification.asp";
                liveSource.Url = RootUrl;
                
                var htmlSource = new HtmlWebViewSource();
                htmlSource.Html = "<html><body bgcolor=\"#040615\"></body></html>";
                WV_AppNotifications.Source = htmlSource;
                // The dark placeholder stays visible for this second before the live URL replaces
                // it.
                await Task.Delay(1000);
                WV_AppNotifications.Source = liveSource;
            }
            catch (Exception ex)
            {
            
            }
        }

        void OnOK(VisualElement sender, TouchCompletedEventArgs args)
        {
            
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {                
                // Popping only when the stack holds a popup avoids calling PopAsync with nothing
                // to close.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Raised after the base handling, and skipped when no handler is attached.
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {                
                ModCommon.TraceLog("Error NotificationBaners OnDisappearing " + ex.Message.ToString());
            }
        }
       

    }
}
