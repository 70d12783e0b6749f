/*
 * Code-behind for the chat-settings popup. OnAppearing loads the saved values from
 * SettingsImplementationChanges into a view model and the Check image, then hides every slide. The
 * slides change the view model through their bindings, and only one slide is open at a time. Only
 * Handle_TouchCompleted writes the values back and closes the popup; cancel and close pop it
 * without saving. Reset only fills in the defaults on screen, and they are saved only if save
 * follows.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Profile;
using ZenraVel.Views.ActionButton;

namespace ZenraVel.Views.Profile
{
    // Chat settings: the dealer's, players' and winning texts' colours, the font size and emoticons off (Check shown = off).
    public partial class ChatSettingPopup
    {
        Label lblchatheader, lblDealerchat, lblPlayerchat, lblWinText, lblfontsize, lblDisableEmo;
        Image ImgClosePopup, Uncheck, Check, ImgFooterBG;
        RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView DealerChatPicker, PlayerChatPicker, WinningTextPicker, FontSizePicker;
        DealerColorPicker ColorPickerSlide1;
        PlayerColorPicker ColorPickerSlide2;
        WinningTextColorPicker ColorPickerSlide3;
        FontSizeSlide FontSizeSLide;
        SubmitImage LblBack, lblSaveButton;
        /// <summary>
        /// Holds the edited values until save; the saved settings stay untouched before then.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// Public flag, cleared when the popup disappears.
        /// </summary>
        public bool IsPageOpen = false;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ShowSettings(SettingsImplementationChanges.DColor, SettingsImplementationChanges.PColor, SettingsImplementationChanges.WColor, SettingsImplementationChanges.ChatFontSize, SettingsImplementationChanges.IsDisableEmoticons);
            // The binding context is assigned after the values are in place.
            BindingContext = vm;
        }

        void ShowSettings(Color dealer, Color player, Color winningText, double fontSize, bool disableEmoticons)
        {
            vm.SelectedDealerColor = dealer;
            vm.SelectedPlayerColor = player;
            vm.SelectedWinningTextColor = winningText;
            vm.ChatFontSize = fontSize;
            Check.Opacity = disableEmoticons ? 1 : 0;
            HideAllSlides(null, null);
        }

        void HideAllSlides(object sender, EventArgs e)
        {
            ColorPickerSlide1.IsVisible = ColorPickerSlide2.IsVisible = ColorPickerSlide3.IsVisible = FontSizeSLide.IsVisible = false;
        }

        /// <summary>
        /// Reads visibility before hiding every slide. Tapping the picker of the open slide closes
        /// it, and tapping another picker switches to that slide.
        /// </summary>
        void ShowSlide(View slide)
        {
            bool show = !slide.IsVisible;
            HideAllSlides(null, null);
            slide.IsVisible = show;
        }

        void OnDealerChatPicker(object sender, EventArgs e) => ShowSlide(ColorPickerSlide1);
        void OnPlayerChatPicker(object sender, EventArgs e) => ShowSlide(ColorPickerSlide2);
        void OnWinningTextPicker(object sender, EventArgs e) => ShowSlide(ColorPickerSlide3);
        void OnFontSizePicker(object sender, EventArgs e) => ShowSlide(FontSizeSLide);
        /// <summary>
        /// Slider values are rounded to whole sizes; Math.Round rounds halves to even, so 13.6
        /// gives 14 and 12.5 gives 12.
        /// </summary>
        void FontSizeCommand(double size) => vm.ChatFontSize = Math.Round(size);
        /// <summary>
        /// Flips the Check image between shown (emoticons off) and hidden.
        /// </summary>
        void OnDisableEmo(object sender, EventArgs e) => Check.Opacity = Check.Opacity == 1 ? 0 : 1;

        void ResetSetting(object sender, EventArgs e)
        {
            try
            {
                // The defaults are gold dealer text, white player text, green winning text, size
                // 14 and emoticons on. They are not saved here.
                ShowSettings(Color.FromHex("#F7C639"), Color.White, Color.FromHex("#2ECC71"), 14, false);
                CustomToast.ShortMessage("Chat settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Chat Settings-ResetSetting " + ex.Message);
            }
        }

        void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                SettingsImplementationChanges.DColor = vm.SelectedDealerColor;
                SettingsImplementationChanges.PColor = vm.SelectedPlayerColor;
                SettingsImplementationChanges.WColor = vm.SelectedWinningTextColor;
                SettingsImplementationChanges.ChatFontSize = vm.ChatFontSize;
                // The emoticon setting is read back from the Check image's opacity.
                SettingsImplementationChanges.IsDisableEmoticons = Check.Opacity == 1;
                CustomToast.ShortMessage("Chat settings saved successfully!!!");
                OnBtnClosePopup(sender, args);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Chat Settings-Handle_TouchCompleted " + ex.Message);
            }
        }

        void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) => OnBtnClosePopup(sender, args);

        void OnBtnClosePopup(object sender, EventArgs e)
        {
            // Pops only when a popup is open, and does not wait for the pop to finish.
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
