/*
 * Asks the user to confirm closing the app and, on Yes, shuts down the session before asking the
 * platform to close. The Yes handler disables its button, sends a logout when
 * SettingsImplementationChanges.IsLogoutOnExit is set, unsubscribes messages and closes the
 * socket, then calls the ICloseApplication service. No and the close control both pop the top
 * popup, and disappearing clears the page's content.
 */
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseApplicationPopup : PopupPage
    {
        public bool IsPageOpen;

        public CloseApplicationPopup()
        {
            // The binding context is set before InitializeComponent so XAML bindings resolve
            // against this page's own members.
            BindingContext = this;
            InitializeComponent();
        }

        #region "Event"
        async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Yes is disabled before the awaited logout so a second tap cannot start a second
                // shutdown.
                DisableButton(true);
                // Errors from logout, unsubscribing or closing the socket are only logged, so the
                // app close below still runs.
                try
                {
                    if (SettingsImplementationChanges.IsLogoutOnExit)
                        await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(String.Format("ERROR CloseApplicationPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }                
                // If no platform implementation is registered, Get returns null, the app stays
                // open and Yes is re-enabled.
                ICloseApplication closeApp = Xamarin.Forms.DependencyService.Get<ICloseApplication>();
                if (closeApp != null)
                {
                    closeApp.closeApplication();
                }

                DisableButton(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup OnBtnYes " + ex.Message.ToString());
            }
           

        }

        void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }
        #endregion

        public void ClosePopup()
        {
            try
            {
                // PopAsync is skipped when no popup is on the stack, and its task is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup ClosePopup " + ex.Message.ToString());
            }

        }

        public void DisableButton(bool IsDisable)
        {
            try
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
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup DisableButton " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Content is cleared, so showing this same instance again would display an empty
            // popup.
            Content = null;
        }
    }
}
