/*
 * A popup page with a web browser. It first shows a blank dark HTML page and, one second later,
 * switches the browser to a live URL. If CallFrom is "DepositMoney", the URL comes from WebUrl.
 * Otherwise CallFrom itself is used as the URL. The close button pops the top popup, and
 * disappearing drops the page content.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using ModernHttpClient;
using Newtonsoft.Json;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepositWebView : PopupPage
    {
        /// <summary>
        /// Reset to false in OnDisappearing; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen = false;
        UrlWebViewSource liveSource;
        HtmlWebViewSource htmlSource;
        public DepositWebView(string CallFrom,string WebUrl="")
        {
            InitializeComponent();

            liveSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            // Dark placeholder the browser shows while waiting to load the real URL.
            htmlSource.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";
            LoadContent(CallFrom, WebUrl);
        }
        /// <summary>
        /// Async void, so callers can't await it; any exception is caught and traced inside.
        /// </summary>
        public async void LoadContent(string CallFrom,string WebUrl="")
        {
            try
            {


                // LoadContent("DepositMoney", u) loads u, and LoadContent(u) also loads u, because
                // any other CallFrom is the URL.
                if (CallFrom == "DepositMoney")
                {
                    lblHeader.Text = "Deposit";
                    liveSource.Url = WebUrl;
                    // The placeholder is shown first, and the live source is assigned only after a
                    // one-second delay.
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else
                {
                    lblHeader.Text = "Deposit";
                    liveSource.Url = CallFrom;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }



            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView LoadContent " + ex.Message + ex.StackTrace);
            }
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops only when some popup is open; PopAsync is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }

        // Invoked when a hardware back button is pressed

        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Drops the page's content once it leaves the screen.
            this.Content = null;
            this.IsPageOpen = false;
        }
    }
}
