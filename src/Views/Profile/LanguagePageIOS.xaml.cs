/*
 * Lets the user choose between English and Hindi, then applies that choice to the app. The pending
 * choice lives in the bound view model's SelectedLang. Each language has a pair of overlapping
 * buttons, and SetLangTab shows one of each pair by setting their opacity to 0 or 1. Confirming
 * through either the button handler or the touch effect runs OnSaveClick. That stores the
 * language, switches the multilingual culture and replaces the app's main page with a fresh login
 * page.
 */
using System;

using Xamarin.Forms;
using ZenraVel.ViewModels.LOGIN;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Profile;
using ZenraVel.Views.Lobby;
using ZenraVel.Views.LOGIN;
using Plugin.Multilingual;
using System.Globalization;

namespace ZenraVel.Views.Profile
{
    public partial class LanguagePageIOS : ContentPage
    {
        /// <summary>
        /// Holds the selection until it is saved; the page also uses it as its binding context.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        string callFrom;
        public bool IsPageOpen = false;
        public LanguagePageIOS(string CallFrom)
        {
            callFrom = CallFrom;
            // Assigned before InitializeComponent, so the bindings created from the XAML see this
            // view model from the start.
            BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {

                // Reloads the stored language each time the page appears, which discards any
                // choice that was not saved.
                vm.SelectedLang = SettingsImplementationChanges.Lang;
                SetLangTab(vm.SelectedLang);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnAppearing " + ex.Message.ToString());
            }
        }

        public void OnEnglishBtnClick(object sender, EventArgs args)
        {
            try
            {

                SetLangTab("en");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message.ToString());
            }
        }

        public void OnHindiBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("hi");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Only "en" and "hi" are handled. Any other value, such as "fr", leaves both the buttons
        /// and SelectedLang as they were.
        /// </summary>
        private void SetLangTab(string StrBtnName)
        {
            try
            {
                if (StrBtnName == "en")
                {
                    // Each language's pair is always set opposite, one at opacity 0 and one at 1,
                    // so only one state is visible at a time.
                    EnglishBtn.Opacity = 0;
                    EnglishBtn1.Opacity = 1;

                    HindiBtn.Opacity = 1;
                    HindiBtn1.Opacity = 0;

                    vm.SelectedLang = "en";
                }
                else if (StrBtnName == "hi")
                {
                    EnglishBtn.Opacity = 1;
                    EnglishBtn1.Opacity = 0;

                    HindiBtn.Opacity = 0;
                    HindiBtn1.Opacity = 1;

                    vm.SelectedLang = "hi";
                }
            }

            catch (Exception e)
            {

                ModCommon.TraceLog("Error Language Settings-SetLangTab " + e.Message.ToString());
            }
        }

        public async void OnConfirm(object sender, EventArgs args)
        {
            try
            {
                // Both confirm paths lead to the same save-and-restart routine.
                OnSaveClick();
            }
            catch (Exception ex)
            {
                ;
            }
        }
        void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                OnSaveClick();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-Handle_TouchCompleted " + ex.Message.ToString());
            }
        }
        public async void OnSaveClick()
        {
            try
            {
                // Saving comes first, so the login page built on the next line is created after
                // the new culture is in effect.
                SaveLanguageSetting();
                Xamarin.Forms.Application.Current.MainPage = new LoginPage(new ZenraVel.Views.Lobby.MainTabPage());
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnSaveClick " + Ex.Message.ToString());
            }
        }

        public void SaveLanguageSetting()
        {
            try
            {
                SettingsImplementationChanges.Lang = vm.SelectedLang;
                // The popup flag is filled in only when it is empty, so an existing value is kept.
                if (SettingsImplementationChanges.ShowLangPopup == "")
                {
                    SettingsImplementationChanges.ShowLangPopup = "NO";
                }

                // An invalid language name would make this constructor throw, and the catch below
                // logs it. Lang has already been stored by that point.
                var culture = new CultureInfo(vm.SelectedLang);
                CrossMultilingual.Current.CurrentCultureInfo = culture;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-SaveLanguageSetting " + ex.Message.ToString());
            }
        }

        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                // Only the on-screen selection goes back to English; nothing is stored until the
                // user saves.
                SetLangTab("en");
                CustomToast.ShortMessage("Language settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnResetButton " + ex.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared whenever the page leaves the screen.
            IsPageOpen = false;
        }
    }
}
