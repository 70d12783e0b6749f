/*
 * Shows four on/off settings as pairs of images, where the second image's opacity is the state: 1
 * for on, 0 for off. OnAppearing copies the stored values from SettingsImplementationChanges into
 * the pairs, and the tap handlers flip a pair on screen only. SaveSettings reads the opacities
 * back into the stored values. Reset shows fixed defaults and saves them at once without closing,
 * while Save stores the values and closes.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.ActionButton;

namespace ZenraVel.Views.Profile
{
    // General settings: logout on exit, disable popups, sponsor links, block invitations (CheckBox2 shown = on).
    public partial class GeneralSettingPopupPage
    {
        Label lblGnrlSettHeader, lbllogout, lblExit, lblPopuppg, lblEnblspsrlnk, lblBlkInvite;
        Image ImgClosePopup, ExitBtn, ExitBtn1, DisableBtn, DisableBtn1, EnableSponsorBtn, EnableSponsorBtn1, BinvitationBtn, BinvitationBtn1, ImgFooterBG;
        SubmitImage LblBack, lblSaveButton;
        public bool IsPageOpen = false;

        public GeneralSettingPopupPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ShowSettings(SettingsImplementationChanges.IsLogoutOnExit, SettingsImplementationChanges.IsDisablePopup, SettingsImplementationChanges.IsEnableSponsorLink, SettingsImplementationChanges.IsBlockInvitation);
        }

        void ShowSettings(bool logoutOnExit, bool disablePopup, bool enableSponsorLink, bool blockInvitation)
        {
            SetCheck(ExitBtn, ExitBtn1, logoutOnExit);
            SetCheck(DisableBtn, DisableBtn1, disablePopup);
            SetCheck(EnableSponsorBtn, EnableSponsorBtn1, enableSponsorLink);
            SetCheck(BinvitationBtn, BinvitationBtn1, blockInvitation);
        }

        /// <summary>
        /// Keeps exactly one image of a pair visible: with IsChecked true the first image goes to
        /// opacity 0 and the second to 1.
        /// </summary>
        static void SetCheck(Image Uncheck, Image Check, bool IsChecked)
        {
            Uncheck.Opacity = IsChecked ? 0 : 1;
            Check.Opacity = IsChecked ? 1 : 0;
        }

        /// <summary>
        /// Opacity 0 on the second image means off, so passing that test as IsChecked turns the
        /// pair on. With the second image at 1 the test passes false and turns the pair off.
        /// </summary>
        void OnExitBtnClick(object sender, EventArgs e) => SetCheck(ExitBtn, ExitBtn1, ExitBtn1.Opacity == 0);
        void OnDisableBtnClick(object sender, EventArgs e) => SetCheck(DisableBtn, DisableBtn1, DisableBtn1.Opacity == 0);
        void OnEnableSponsorBtnClick(object sender, EventArgs e) => SetCheck(EnableSponsorBtn, EnableSponsorBtn1, EnableSponsorBtn1.Opacity == 0);
        void OnBinvitationBtnClick(object sender, EventArgs e) => SetCheck(BinvitationBtn, BinvitationBtn1, BinvitationBtn1.Opacity == 0);

        /// <summary>
        /// Only an opacity of exactly 1 counts as on, which holds because SetCheck writes just 0 or
        /// 1.
        /// </summary>
        void SaveSettings()
        {
            SettingsImplementationChanges.IsLogoutOnExit = ExitBtn1.Opacity == 1;
            SettingsImplementationChanges.IsDisablePopup = DisableBtn1.Opacity == 1;
            SettingsImplementationChanges.IsEnableSponsorLink = EnableSponsorBtn1.Opacity == 1;
            SettingsImplementationChanges.IsBlockInvitation = BinvitationBtn1.Opacity == 1;
        }

        void OnResetButton(object sender, EventArgs e)
        {
            try
            {
                // The defaults are logout on exit and sponsor links on, popups and invitation
                // blocking off. They are written to storage here rather than waiting for Save.
                ShowSettings(true, false, true, false);
                SaveSettings();
                CustomToast.ShortMessage("General settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnResetButton " + ex.Message);
            }
        }

        void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                SaveSettings();
                CustomToast.ShortMessage("General settings saved successfully!!!");
                OnBtnClosePopup(sender, args);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-Handle_TouchCompleted " + ex.Message);
            }
        }

        /// <summary>
        /// Cancel closes without calling SaveSettings, so flipped pairs are lost and the next
        /// appearance shows the stored values again.
        /// </summary>
        void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) => OnBtnClosePopup(sender, args);

        void OnBtnClosePopup(object sender, EventArgs e)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
