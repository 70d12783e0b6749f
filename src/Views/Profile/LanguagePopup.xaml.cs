/*
 * Lets the user choose English or Hindi, shows the choice by swapping the opacity of paired
 * buttons, and on save writes it to stored settings and switches the app's current culture. The
 * view model's SelectedLang holds the pending choice from when the popup appears through tab
 * clicks to saving. When the caller is "Settings", extra controls are shown and saving also pushes
 * a ConfirmLanguageSetting popup. Each handler catches its own exceptions and writes them to the
 * trace log.
 */
using ZenraVel.LanguageHelpers;
using ZenraVel.UtilityClasses;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePopup : PopupPage
    {
        /// <summary>
        /// Each popup gets its own view model as binding context, and its SelectedLang is the state
        /// shared by the handlers below.
        /// </summary>
        ViewModels.Profile.ProfilePageViewModel vm = new ViewModels.Profile.ProfilePageViewModel();
        string callFrom;
        public bool IsPageOpen = false;
        public LanguagePopup(string CallFrom)
        {
            callFrom = CallFrom;
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Starts from the stored language so the highlighted tab matches the saved
                // setting.
                vm.SelectedLang = SettingsImplementationChanges.Lang;
                SetLangTab(vm.SelectedLang);
                // Only the "Settings" caller gets the reset, back, save and note controls and
                // loses the background image.
                if (callFrom == "Settings")
                {
                    IconReset.IsVisible = true;
                    ImgBackgroundImagePopup.IsVisible = false;
                    LblBack.IsVisible = true;
                    lblSaveButton.IsVisible = true;
                    LblLanguageNote.IsVisible = true;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnAppearing " + Ex.Message);
            }
        }
        public void OnEnglishBtnClick(System.Object sender, System.EventArgs args)
        {
            try
            {
                SetLangTab("en");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + Ex.Message);
            }
        }
        public void OnHindiBtnClick(System.Object sender, System.EventArgs args)
        {
            try
            {
                SetLangTab("hi");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + Ex.Message);
            }
        }
        /// <summary>
        /// Each language has two overlapping buttons, and the "1" variant is made visible for the
        /// selected one; for example, "hi" gives HindiBtn1 and EnglishBtn opacity 1. Any other
        /// value changes neither the buttons nor SelectedLang.
        /// </summary>
        private void SetLangTab(string StrBtnName)
        {
            try
            {
                if (StrBtnName == "en")
                {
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
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Language Settings-SetLangTab " + Ex.Message);
            }
        }
        private void OnBtnClosePopup(System.Object sender, System.EventArgs args)
        {
            try
            {
                // Pops only when the popup stack is not empty.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnBtnClosePopup " + Ex.Message);
            }
        }

        void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        public async void OnConfirm(System.Object sender, System.EventArgs args)
        {
            try
            {
                // Awaits a short shrink animation before saving, so the save runs after the
                // animation finishes.
                await btnConfirm.ScaleTo(0.6, 100);
                await btnConfirm.ScaleTo(0.7, 100);
                OnSaveClick();
            }
            catch (Exception)
            {
            }
        }

        void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                OnSaveClick();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Language Settings-Handle_TouchCompleted " + Ex.Message);
            }
        }

        /// <summary>
        /// This method is async void, so callers cannot await it, and its errors are logged here.
        /// </summary>
        public async void OnSaveClick()
        {
            try
            {
                SaveLanguageSetting();
                // Callers other than "Settings" only save and get no confirmation popup.
                if (callFrom == "Settings")
                {
                    await PopupNavigation.Instance.PushAsync(new ConfirmLanguageSetting(), true);
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnSaveClick " + Ex.Message);
            }
        }
        public void SaveLanguageSetting()
        {
            try
            {
                SettingsImplementationChanges.Lang = vm.SelectedLang;
                // Sets the flag only when it is empty, so any existing value is kept.
                if (SettingsImplementationChanges.ShowLangPopup == "")
                {
                    SettingsImplementationChanges.ShowLangPopup = "NO";
                }
                // The stored Lang is written before this line, so an exception from building the
                // culture is logged but leaves the new Lang saved.
                var ci = new CultureInfo(vm.SelectedLang);
                CrossMultilingual.Current.CurrentCultureInfo = ci;
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Language Settings-SaveLanguageSetting " + Ex.Message);
            }
        }

        /// <summary>
        /// Returning false leaves the back press to the base handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
        public void OnResetButton(System.Object sender, System.EventArgs args)
        {
            try
            {
                // Reset only selects English in the popup; nothing is stored until a save.
                SetLangTab("en");
                CustomToast.ShortMessage("Language settings Reset successfully!!!");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnResetButton " + Ex.Message);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Nothing in this class sets IsPageOpen to true; it is only cleared here when the
            // popup disappears.
            IsPageOpen = false;
        }
    }
}
