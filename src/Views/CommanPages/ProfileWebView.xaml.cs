/*
 * Shows a popup page with a web view whose header text and address depend on the string passed to
 * the constructor. The constructor builds two reusable sources, a blank HTML page and a URL
 * source. It then starts LoadContent without awaiting it. LoadContent picks the header and URL,
 * shows the blank page, waits one second, then switches the browser to the URL. The close button
 * pops the popup stack, and OnDisappearing clears the page content.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using ZenraVel.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace ZenraVel.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileWebView : PopupPage
    {
        /// <summary>
        /// Reused by every branch; only its Url changes before it is assigned to the browser.
        /// </summary>
        UrlWebViewSource liveSource;
        /// <summary>
        /// Shown first in every branch, so the web view holds a blank page with this background
        /// during the one-second wait.
        /// </summary>
        HtmlWebViewSource htmlSource;
        /// <summary>
        /// Cleared when the page disappears.
        /// </summary>
        public bool IsPageOpen = false;

        public ProfileWebView(string CallFrom)
        {
            InitializeComponent();
            liveSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            htmlSource.Html = "<html><body bgcolor=\"#040615\"></body></html>";
            // Not awaited, so the constructor returns while the header and URL are still being
            // set; LoadContent is async void and catches its own failures.
            LoadContent(CallFrom);
        }

        public async void LoadContent(string CallFrom)
        {
            try
            {
                if (CallFrom == "PrivacyPolicy")
                {
                    lblHeader.Text = "Privacy Policy";
                    liveSource.Url = ModCommon.BaseURL + "/APP/privacy.asp";
                    Browser.Source = htmlSource;
                    // Every branch repeats the same blank page, delay, then URL steps. For
                    // example, FairGaming ends at BaseURL plus /app/fair-gaming.asp.
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "FairGaming")
                {
                    lblHeader.Text = "Fair Gaming";
                    liveSource.Url = ModCommon.BaseURL + "/app/fair-gaming.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "MyAccount")
                {
                    //Login 
                    lblHeader.Text = "My Account";
                    Encryption EncryptDecrypt = new Encryption();
                    // The fields are joined with pipes in this order: email, password, skin id, a
                    // literal 0 and a random string. The result is encrypted and sent as the sid
                    // query value.
                    var EmailPasswordSkinID = App.objMainUserViewModel.UserEmail + "|" + App.objMainUserViewModel.Password + "|" + App.objMainUserViewModel.SkinID + "|" + 0 + "|" + ModCommon.GetRandomString();
                    var encrypted = EncryptDecrypt.Encrypt(EmailPasswordSkinID);
                    liveSource.Url = ModCommon.BaseURL + "/myaccount/setSession2.asp?sid=" + encrypted;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "TermsOfServices")
                {
                    lblHeader.Text = "Terms & Condition";
                    liveSource.Url = ModCommon.BaseURL + "/APP/terms.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "IOSPrivacyPolicy")
                {
                    lblHeader.Text = "Privacy Policy";
                    liveSource.Url = ModCommon.BaseURL + "/privacy.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else                 
                {
                    // Any value that matches no branch, including null, is used as the address
                    // itself.
                    lblHeader.Text = "Sponser";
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
                // Pops only when the popup stack has at least one entry.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }               
            }
            catch (Exception ex)
            {

                ModCommon.TraceLog("Error  ProfileWebView OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }

        }

        #region Back Button and Disappearing Override functions
        /// <summary>
        /// Returning false leaves the back press unhandled here, so the default back behaviour
        /// still runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // You can use this to check for the button pressing.
            return false;
        }

        protected override void OnDisappearing()
        {
            // Whenever going back to the previous page by any way we are disposing the current page.
            base.OnDisappearing();
            // Dropping the content detaches the web view from the page, so this instance shows
            // nothing if it is displayed again.
            Content = null; // Free
            IsPageOpen = false;
        }
        #endregion
    }
}
