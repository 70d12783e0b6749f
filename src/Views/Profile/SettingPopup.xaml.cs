/*
 * Shows a settings menu whose entries come from the profile view model. Tapping an entry pushes
 * the matching child popup onto the Rg.Plugins popup stack. The child popups are kept in fields,
 * and each one's IsPageOpen flag stops a repeat tap from pushing a duplicate. The password,
 * mail-binding and switch-account popups are built fresh when they are not open. Failures are
 * written to the trace log, not rethrown.
 */
using System;
using System.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Profile;
using static ZenraVel.LanguageHelpers.TranslateExtension;

namespace ZenraVel.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPopup : PopupPage
    {
        /// <summary>
        /// Serves both as the binding context and as the source of the menu items.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// Built once with this page and reused on every tap, so their IsPageOpen state carries
        /// over between openings.
        /// </summary>
        GeneralSettingPopupPage ObjGeneralSettingPopupPage = new GeneralSettingPopupPage();
        SoundSettingPopupPage ObjSoundSettingPopupPage = new SoundSettingPopupPage();
        ThemeSettingPopupPage ObjThemeSettingPopupPage = new ThemeSettingPopupPage();
        GameSettingPopupPage ObjGameSettingPopupPage = new GameSettingPopupPage();
        LanguagePopup ObjLanguagePopup = new LanguagePopup("Settings");
        SwitchAccountPopup ObjSwitchAccountPopup = new SwitchAccountPopup("SETTINGS");
        /// <summary>
        /// Stays null until the Password entry is first tapped; it is created in OnSetttingTap.
        /// </summary>
        Changepassword ObjChangepassword;
        ChatSettingPopup ObjChatSettingPopup = new ChatSettingPopup();
        /// <summary>
        /// Stays null until the BINDEMAIL entry is first tapped.
        /// </summary>
        BindMailBox ObjBindMailBox;

        public SettingPopup()
        {
            // The context is set before the XAML loads, so the bindings that InitializeComponent
            // creates resolve against vm from the start.
            this.BindingContext = vm;
            InitializeComponent();
            // This call is not awaited, because a constructor cannot be async. The list fills in
            // after the constructor has returned.
            BindDataToSettingsListView();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The count check means PopAsync runs only when some popup is on the stack. The
                // pop is not awaited, so only exceptions thrown synchronously reach the catch.
                if(PopupNavigation.Instance.PopupStack.Count>0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// It is async void, so callers cannot await it or see its errors; any failure is logged
        /// here.
        /// </summary>
        public async void BindDataToSettingsListView()
        {
            try
            {
                await vm.ShowSettingList();
                // The assignment happens after the await, so ItemsSource receives the list that
                // ShowSettingList has filled.
                this.SettingsMenu.ItemsSource = vm.SettingsMenuList;
            }
            catch (Exception ev)
            {
                ModCommon.TraceLog("Error Settings-BindDataToSettingsListView " + ev.Message.ToString());
            }
        }

        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A null item, such as one from a cleared selection, is ignored.
                if (e.Item == null)
                    return;
                OnSetttingTap(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Settings-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Dispatches on the SMenuName string through dynamic binding. Comparison is exact and
        /// case-sensitive: "General" matches, but "general" falls through and does nothing. An item
        /// without SMenuName throws at runtime, and the outer catch logs it.
        /// </summary>
        public async void OnSetttingTap(dynamic ObjSettings)
        {
            try
            {
                if ((ObjSettings.SMenuName == "General"))
                {
                    if (!ObjGeneralSettingPopupPage.IsPageOpen)
                    {
                        // The flag is set before the push is awaited, so a second tap during the
                        // push animation finds it true and is ignored.
                        ObjGeneralSettingPopupPage.IsPageOpen = true;
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjGeneralSettingPopupPage, true);
                    }
                }
                else if ((ObjSettings.SMenuName == "Sound"))
                {
                    if (!ObjSoundSettingPopupPage.IsPageOpen)
                    {
                        ObjSoundSettingPopupPage.IsPageOpen = true;
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjSoundSettingPopupPage, true);
                    }
                }
                else if ((ObjSettings.SMenuName == "Theme"))
                {
                    if (!ObjThemeSettingPopupPage.IsPageOpen)
                    {
                        ObjThemeSettingPopupPage.IsPageOpen = true;
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjThemeSettingPopupPage, true);
                    }
                }
                else if ((ObjSettings.SMenuName == "Password"))
                {
                    try
                    {
                        // A new instance replaces the old one whenever the field is null or the
                        // previous popup is no longer flagged open.
                        if (ObjChangepassword == null || !ObjChangepassword.IsPageOpen)
                        {
                            ObjChangepassword = new Changepassword();
                            ObjChangepassword.IsPageOpen = true;
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjChangepassword, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN CHANNGE PASSWORD] " + ex.Message.ToString());
                    }
                }
                else if ((ObjSettings.SMenuName == "Game"))
                {
                    if (!ObjGameSettingPopupPage.IsPageOpen)
                    {
                        ObjGameSettingPopupPage.IsPageOpen = true;
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjGameSettingPopupPage, true);
                    }
                }
                else if ((ObjSettings.SMenuName == "Language"))
                {
                    if (!ObjLanguagePopup.IsPageOpen)
                    {
                        ObjLanguagePopup.IsPageOpen = true;
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjLanguagePopup, true);
                    }
                }
                else if ((ObjSettings.SMenuName == "SwitchAccount"))
                {
                    if(!ObjSwitchAccountPopup.IsPageOpen)
                    {
                        // This replaces the instance created with the field, so every opening
                        // starts from a fresh popup.
                        ObjSwitchAccountPopup = new SwitchAccountPopup("SETTINGS");
                        ObjSwitchAccountPopup.IsPageOpen = true;
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjSwitchAccountPopup, true);
                    }
                }
                else if ((ObjSettings.SMenuName == "Chat"))
                {
                    if (!ObjChatSettingPopup.IsPageOpen)
                    {
                        ObjChatSettingPopup.IsPageOpen = true;
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjChatSettingPopup, true);
                    }
                }
                else if ((ObjSettings.SMenuName == "BINDEMAIL"))
                {
                    try
                    {
                        // Same pattern as the password case: a new popup is built whenever none
                        // exists or the last one is not flagged open.
                        if (ObjBindMailBox == null || !ObjBindMailBox.IsPageOpen)
                        {
                            ObjBindMailBox = new BindMailBox();
                            ObjBindMailBox.IsPageOpen = true;
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjBindMailBox, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN BINDEMAIL POPUP] " + ex.Message.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Settings-OnSetttingTap " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as not handled by this page, leaving it to
            // the default handling.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Dropping Content when the page disappears releases its view tree. This instance
            // would show an empty page if pushed again.
            this.Content = null;
        }
    }
}
