/*
 * A confirmation popup whose Yes handler logs the user out, unsubscribes messages, closes the
 * socket connection and then asks the platform to close the application. Errors during the logout
 * steps are logged and do not stop the close. The cancel and close handlers dismiss the top popup.
 */
using ZenraVel.LanguageHelpers;
using ZenraVel.Services;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels;
using Rg.Plugins.Popup.Services;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmLanguageSetting : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ConfirmLanguageSetting()
        {
            // The binding context is the page itself, so XAML bindings resolve against this
            // popup's own members.
            this.BindingContext = this;

            InitializeComponent();
        }

        private async void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Disables the Yes image first so repeated taps cannot start a second logout while
                // the awaits run.
                DisableButton(true);
                try
                {

                    // The logout request is awaited before unsubscribing and closing the socket. A
                    // failure skips the remaining steps but still reaches the application close.
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(string.Format("ERROR ConfirmLanguageSetting OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }

                // The close request runs on the main thread. If no ICloseApplication is
                // registered, the null-conditional call is skipped.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var closeApplication = DependencyService.Get<Models.ICloseApplication>();
                    closeApplication?.closeApplication();
                });
                DisableButton(false);
            }
            catch (Exception ex)
            {
            }
        }


        private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            // The count check keeps PopAsync off an empty popup stack. Its task is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);
        }

        public void DisableButton(bool IsDisable)
        {
            if (IsDisable)
                ImgYes.IsEnabled = false;
            else
                ImgYes.IsEnabled = true;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this page.
            return false;
        }
    }
}
