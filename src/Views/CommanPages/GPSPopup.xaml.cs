/*
 * A popup that asks the user either to grant location permission or to turn on location services,
 * depending on the constructor's iFromPermission flag. Allowing enables GPS through a platform
 * service on non-iOS devices. Declining in permission mode opens the app's settings page.
 * Declining in location mode, or closing, raises OnGpsDisallowClicked with "SITOUT" when
 * isPlayerSited is true and shows a toast. Every handler then closes the popup.
 */
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GPSPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Also decides later whether declining opens app settings or raises the sit-out path.
        /// </summary>
        public bool iFromPermission;
        /// <summary>
        /// Raised only with "SITOUT", and only when isPlayerSited is true; subscribers decide what
        /// that means.
        /// </summary>
        public event GpsDisallowClickEvent OnGpsDisallowClicked;
        public bool isPlayerSited;

        public GPSPopup(bool iFromPermission, bool isPlayerSited)
        {
            InitializeComponent();
            this.iFromPermission = iFromPermission;
            this.isPlayerSited = isPlayerSited;

            // Exactly one body and button pair is visible, so the two modes never show together.
            if (iFromPermission)
            {
                Permissionbutton.IsVisible = true;
                Permissonbody.IsVisible = true;
                Locationbody.IsVisible = false;
                Locationbutton.IsVisible = false;
            }
            else
            {
                Permissionbutton.IsVisible = false;
                Permissonbody.IsVisible = false;
                Locationbody.IsVisible = true;
                Locationbutton.IsVisible = true;
            }
        }
        private void AllowedEvent(object sender, EventArgs args)
        {
            IGPSPermission iGPSPermission = DependencyService.Get<IGPSPermission>();

            // On iOS the popup just closes without calling the GPS service.
            if (Device.RuntimePlatform != "iOS")
            {

                iGPSPermission.EnableGPS();
            }
            PopupNavigation.Instance.PopAsync(true);
        }

        private void DontAllowEvent(object sender, EventArgs args)
        {

            if (iFromPermission)
            {
                // Permission mode raises no event and shows no toast; it only leaves for the
                // settings page.
                OpenAppSettings();
            }
            else
            {
                if (isPlayerSited)
                {
                    OnGpsDisallowClicked?.Invoke("SITOUT");
                }
                CustomToast.LongMessage("Need GPS Service To Play on this table");
            }
            PopupNavigation.Instance.PopAsync(true);
        }

        private void OpenAppSettings()
        {
            #region Open the respective app settings page based on the platform

            // Both cases make the same call; on any other platform nothing opens.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    AppInfo.ShowSettingsUI();
                    break;
                case Device.iOS:
                    AppInfo.ShowSettingsUI();
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Behaves like declining in location mode, whatever iFromPermission is.
        /// </summary>
        private void OnBtnClosePopup(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            if (isPlayerSited)
            {
                OnGpsDisallowClicked?.Invoke("SITOUT");
            }
            CustomToast.LongMessage("Need GPS Service To Play on this table");
            PopupNavigation.Instance.PopAsync(true);
        }



        /// <summary>
        /// Same close behaviour for handlers that pass plain EventArgs instead of a touch event.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (isPlayerSited)
            {
                OnGpsDisallowClicked?.Invoke("SITOUT");
            }
            CustomToast.LongMessage("Need GPS Service To Play on this table");
            PopupNavigation.Instance.PopAsync(true);
        }
    }
}
