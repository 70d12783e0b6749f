/*
 * Asks whether to close the payment gateway, as a popup with yes, no and close controls. Each
 * control goes through ClosePopup, which removes this page from the popup stack only when
 * IsPageOpen is set and the page is still on that stack. Only the yes path then raises PopupClose,
 * so listeners hear of a confirmed close and not of a cancel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZenraVel.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// Using TouchEffet Assembly Files for Onclick Long Press
using TouchEffect;
using TouchEffect.EventArgs;
using ZenraVel.Views.CocossharpGameTable.POPUPPAGES;
using ZenraVel.UtilityClasses.Sound;

namespace ZenraVel.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePaymentGatewayPopup : PopupPage
    {
        #region[Programmer-Defined Defines]
        /// <summary>
        /// Cleared in OnDisappearing; ClosePopup does nothing while this is false.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Raised with no arguments after a yes, once the removal has been awaited.
        /// </summary>
        public event PopupCloseDelegate PopupClose;
        #endregion



        #region[Constructor Defines]
        public ClosePaymentGatewayPopup()
        {
            InitializeComponent();
        }


        #endregion
        //*************************************************************************************************
        //End Constructor

        private async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
                // ClosePopup catches and logs its own errors, so this still fires when the removal
                // failed.
                PopupClose?.Invoke();

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnYes " + ex.Message.ToString());
            }
        }
        private async void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Cancel path: the page closes but PopupClose is not raised.
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnNo " + ex.Message.ToString());
            }
        }

        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }

        //---------------------------------- - Public Method-----------------------------------------
        public async Task ClosePopup()
        {
            try
            {
                // The stack check stops a second removal of a page that has already been taken
                // off.
                if (IsPageOpen && PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup-ClosePopup " + ex.Message.ToString());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this page.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing the flag makes a later ClosePopup call skip the removal.
            this.IsPageOpen = false;
            this.Content = null;
        }
    }
}
