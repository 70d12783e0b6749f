/*
 * Confirmation popup for switching user or logging out. The constructor stores a message key, and
 * OnAppearing uses it to choose the prompt text. The Yes handler sends a logout, unsubscribes
 * messages, closes the socket connection, and then asks a platform service to close the app. The
 * No and close handlers pop the top popup.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchAccountPopup : PopupPage
    {
        private string message;
        public bool IsPageOpen = false;

        public SwitchAccountPopup(dynamic TempObj)
        {
            // TempObj is dynamic, so it is converted to string at runtime. The keys that
            // OnAppearing recognises are "SETTINGS" and "LOGOUT".
            message = TempObj;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Any other key leaves AlertMessage showing whatever text it already had.
            if (message == "SETTINGS")
            {
                AlertMessage.Text = "Do you really want to switch user?";
            }
            else if (message == "LOGOUT")
            {
                AlertMessage.Text = "Do you really want to Logout?";
            }
        }

        private async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Yes stays disabled while the logout is awaited, which blocks a second tap from
                // starting another logout.
                DisableButton(true);
                try
                {
                    await App.objMainUserViewModel.SendLogout();

                    UtilityClasses.ModCommon.UnsubscribeMessage();

                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex)
                {
                    // A failed logout is only logged. The app-close request below still runs, so
                    // the user exits either way.
                    UtilityClasses.ModCommon.TraceLog(string.Format("ERROR SwitchAccountPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }
                // If no ICloseApplication implementation is registered, Get returns null and the
                // app stays open.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Models.ICloseApplication closeApplication = DependencyService.Get<Models.ICloseApplication>();
                    if (closeApplication != null)
                    {
                        closeApplication.closeApplication();
                    }
                });
                DisableButton(false);
            }
            catch (Exception ex)
            {
            }
        }

        private void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The count check keeps PopAsync from running on an empty popup stack. The pop is
                // not awaited.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void OnBtnClosePopup(Object sender, EventArgs args)
        {
            try
            {
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void DisableButton(Boolean IsDisable)
        {
            if (IsDisable)
            {
                ImgYes.IsEnabled = false;
            }
            else
            {
                ImgYes.IsEnabled = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing Content releases the popup's view tree once it is hidden.
            Content = null;
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
