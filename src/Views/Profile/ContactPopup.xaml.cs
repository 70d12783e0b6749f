/*
 * Shows a contact popup whose constructor fills a version label and logs screen metrics, and whose
 * tap handlers open mail or social-page links. Each link handler builds a Uri, turns it back into
 * a string and passes it to openURL, which hands it to the platform. Exceptions in the handlers
 * are caught and dropped, so a failed tap does nothing visible.
 */
using ZenraVel.LanguageHelpers;
using ZenraVel.UtilityClasses;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Profile
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class ContactPopup : PopupPage
    {
        public ContactPopup()
        {
            InitializeComponent();
            // The label reads "V " followed by ModCommon.CurrentVersion.
            lblVersionNumber.Text = "V " + ModCommon.CurrentVersion;
            ModCommon.TraceLog("Height= " + App.DisplayScreenHeight.ToString() + " Width= " + App.DisplayScreenWidth.ToString() + " Density= " + App.DSF.ToString() +
                    " ScaleX= " + App.DisplayScaleX.ToString() + " ScaleY= " + App.DisplayScaleY.ToString() + " BarHeight= " + App.BarHeight.ToString());
        }

        #region "BtnMethods"		
        void OnBtnClosePopup(Object sender, EventArgs args)
        {
            try
            {
                // Popping only runs when the popup stack has an entry.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex) { }
        }
        #endregion

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing Content drops the page's view tree once it is hidden, so the same instance
            // shows an empty page if it is pushed again.
            this.Content = null;
        }

        void onTapMail(object sender, EventArgs args)
        {
            try
            {
                Uri Muri;
                // Play-money users get one mail recipient and all other users another.
                if (ModCommon.IsPlayMoneyUser)
                    Muri = new Uri("mailto:info@company.example");
                else
                    Muri = new Uri("mailto:care@company.example");
                this.openURL(Muri.ToString());
            }
            catch (Exception ex)
            {

            }
        }

        void onTapFB(object sender, EventArgs args)
        {
            try
            {
                var fburl = new Uri("https://www.facebook.com/examplepage/");
                this.openURL(fburl.ToString());
            }
            catch (Exception ex)
            {

            }
        }

        void onTapTwitter(object sender, EventArgs args)
        {
            try
            {
                var twitterurl = new Uri("https://twitter.com/examplepage");
                this.openURL(twitterurl.ToString());
            }
            catch (Exception ex)
            {

            }
        }
        void openURL(string url)
        {
            try
            {
                // Device.OpenUri passes the address to the platform, which picks the mail app or
                // browser by the URI scheme.
                Device.OpenUri(new System.Uri(url));
            }
            catch (Exception ex)
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Returning false means the back press is not marked as handled, so default back
                // handling proceeds.
                return false;
            }
            catch (Exception ex) { }
            return true;
        }
    }
}
