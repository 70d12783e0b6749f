 /*
  * Shows a confirmation popup that raises PopupClose only when the user confirms, then removes
  * itself from the popup stack. The no and close handlers just remove the page. ClosePopup checks
  * the stack first, so repeated closes do nothing. When the page disappears it clears IsPageOpen
  * and drops its content.
  */
 using System;
using System.Linq;
using ZenraVel.LanguageHelpers;
using ZenraVel.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using TouchEffect.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : PopupPage
    {
        /// <summary>
        /// Cleared when the page disappears; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen;

        public event CocossharpGameTable.POPUPPAGES.PopupCloseDelegate PopupClose;
        public ConfirmationPage()
        {
            InitializeComponent();
        }

        void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Subscribers run before the page is removed, so if one throws, the popup stays
                // open and the error is only logged.
                PopupClose?.Invoke();
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage OnBtnYes " + ex.Message);
            }
        }

        void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {

            ClosePopup();
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            try
            {
                // Skips removal when the page is no longer on the stack, for example after a
                // second tap.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    // The removal is started without being awaited, so ClosePopup returns before
                    // the page is gone.
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage ClosePopup " + ex.Message);

            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returns false, marking the back press as not handled by this page.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Drops the visual tree after the page leaves the screen, so showing this same
            // instance again would show no content unless Content is set again.
            Content = null;
        }
    }
}
