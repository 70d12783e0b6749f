/*
 * Shows a popup where the user picks which game sounds are on, chooses a mute-all option, previews
 * individual sounds and saves the result to UtilityClasses.SettingsImplementationChanges. On
 * appearing, the page loads the sound list from its view model without awaiting it and copies the
 * stored volume and mute flag onto the screen. Item taps flip each item's
 * ImageOpacity1/ImageOpacity2 pair, and the mute handler sets every item the same way. The save
 * handler turns the items with ImageOpacity2 at 1 into view-model flags, copies them into
 * settings, shows a toast and closes the popup. The opacity of RB_MuteImage is the mute state
 * itself, and the handlers read it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SoundSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
	{
        /// <summary>
        /// One view model per page, also used as the BindingContext, so XAML bindings and
        /// code-behind share its SoundList and flags.
        /// </summary>
        ZenraVel.ViewModels.Profile.ProfilePageViewModel vm = new ZenraVel.ViewModels.Profile.ProfilePageViewModel();
        static int SliderCount;
        /// <summary>
        /// Lock object used only by OnSoundClick.
        /// </summary>
        object mulipleClick = new object();
        /// <summary>
        /// Points to the same list as SoundList.ItemsSource once loading ends; it is null until
        /// then, so a tap or save before that throws inside the handler and is logged.
        /// </summary>
        IEnumerable<ZenraVel.ViewModels.Profile.ProfilePageViewModel.AllSoundType> allSoundType;
        object SelectedSound;

        public SoundSettingPopupPage ()
		{
			// Set before InitializeComponent so the XAML bindings resolve against vm as soon as
			// they are created.
			BindingContext = vm;
			InitializeComponent ();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // GetSoundList is async void and not awaited, so the volume and mute setup below runs
            // before the list has arrived.
            GetSoundList();
            try
            {
                vm.lblVolume = UtilityClasses.SettingsImplementationChanges.MaxVolume;
                vm.IsMuteAll = UtilityClasses.SettingsImplementationChanges.IsMuteAll;

                // RB_MuteImage at opacity 1 with RB_MuteImage1 at 0 marks mute as selected; the
                // reverse marks it as not selected.
                if (vm.IsMuteAll)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ZenraVel.UtilityClasses.ModCommon.TraceLog("Error SoundSettings-OnAppearing " + ex.Message.ToString());
            }
        }

        public async void GetSoundList()
        {
            try
            {
                await vm.ShowSoundList();
                // The list shown and the list later queried are one object, so property changes
                // made on tapped items appear in allSoundType.
                SoundList.ItemsSource = vm.SoundList;
                allSoundType = vm.SoundList;
            }
            catch (Exception ex)
            {
                ZenraVel.UtilityClasses.ModCommon.TraceLog("Error SoundSettings-GetSoundList " + ex.Message.ToString());
            }
        }

        private void SoundItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap that carries no item is ignored.
                if (e.Item == null)
                    return;
                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ZenraVel.UtilityClasses.ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }

        public async void BankListItemTapped(object ObjTemp)
        {
            try
            {
                // The item is used through dynamic, so ImageOpacity1, ImageOpacity2 and SoundID
                // are resolved at run time; an item without them throws and is logged.
                dynamic _Object = ObjTemp;
                // Flips the pair; if neither opacity equals 1 the item is left unchanged.
                if (_Object.ImageOpacity2 == 1)
                {
                    _Object.ImageOpacity2 = 0;
                    _Object.ImageOpacity1 = 1;
                }
                else if (_Object.ImageOpacity1 == 1)
                {
                    _Object.ImageOpacity1 = 0;
                    _Object.ImageOpacity2 = 1;
                }

                // Leaving any item with ImageOpacity2 at 1 while mute is selected clears the mute
                // selection; e.g. mute on, the user taps one item back, and the others still at
                // ImageOpacity2 1 make the count above 0.
                if (allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList().Count > 0 && RB_MuteImage.Opacity == 1)
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }

        public void OnSoundClick(object sender, EventArgs args)
        {
            try
            {
                lock (mulipleClick)
                {
                    // The sender must be an Image whose BindingContext is a sound item; any other
                    // sender fails the cast and is logged.
                    dynamic ObjTemp = ((Image)sender).BindingContext;
                    PlaySound(ObjTemp.SoundID);
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error OnSoundClick " + ex.Message.ToString());
            }
        }

        public async void OnMuteClick(object sender, EventArgs args)
        {
            try
            {
                // Selecting mute also sets every item to ImageOpacity2 1; clearing mute leaves the
                // items as they are.
                if (RB_MuteImage.Opacity == 0)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                    foreach (var tmp in vm.SoundList)
                    {
                        tmp.ImageOpacity1 = 0;
                        tmp.ImageOpacity2 = 1;
                    }
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error OnMuteClick " + ex.Message.ToString());
            }
        }

        public void PlaySound(string soundId)
        {
            try
            {
                // Plays the sound named by the SoundID taken from the tapped image's item.
                UtilityClasses.AnimationCLS.PlayGameSoundEffect(soundId);
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error SoundSetting-PlaySound " + ex.Message.ToString());
            }
        }

        public void SaveSoundSetting()
        {
            try
            {
                // Copies each view-model flag and the volume string into persisted settings; an
                // exception here is swallowed with no log.
                UtilityClasses.SettingsImplementationChanges.IsTurnEnd = vm.IsTurnEnd;
                UtilityClasses.SettingsImplementationChanges.IsCardShuffle = vm.IsCardShuffle;
                UtilityClasses.SettingsImplementationChanges.IsYourTurn = vm.IsYourTurn;
                UtilityClasses.SettingsImplementationChanges.IsPlayerFold = vm.IsPlayerFold;
                UtilityClasses.SettingsImplementationChanges.IsPlayerBet = vm.IsPlayerBet;
                UtilityClasses.SettingsImplementationChanges.IsPlayerCheck = vm.IsPlayerCheck;
                UtilityClasses.SettingsImplementationChanges.IsPlayerAllIn = vm.IsPlayerAllIn;
                UtilityClasses.SettingsImplementationChanges.IsMuteAll = vm.IsMuteAll;
                UtilityClasses.SettingsImplementationChanges.IsPlayerRaise = vm.IsPlayerRaise;
                UtilityClasses.SettingsImplementationChanges.IsCardDeal = vm.IsCardDeal;
                UtilityClasses.SettingsImplementationChanges.IsChipMove = vm.IsChipMove;
                UtilityClasses.SettingsImplementationChanges.MaxVolume = vm.lblVolume;
            }
            catch (Exception ex)
            { }
        }

        private void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            // Pops only when a popup is on the stack; PopAsync is not awaited.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {

            try
            {
                // SoundIDs of items whose ImageOpacity2 is 1; these are the only IDs the switch
                // below can turn on.
                var soundList = allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                // With mute selected, every flag including IsMuteAll is set to true and the item
                // list is not consulted.
                if (RB_MuteImage.Opacity == 1)
                {
                    vm.IsMuteAll = true;
                    vm.IsTurnEnd = true;
                    vm.IsYourTurn = true;
                    vm.IsPlayerFold = true;
                    vm.IsPlayerBet = true;
                    vm.IsPlayerCheck = true;
                    vm.IsPlayerAllIn = true;
                    vm.IsPlayerRaise = true;
                    vm.IsCardDeal = true;
                    vm.IsChipMove = true;
                    vm.IsCardShuffle = true;
                }
                // The count test holds for any list, so this branch runs whenever mute is not
                // selected: all flags go false, then each listed ID turns one back on.
                if (soundList.Count >= 0 && RB_MuteImage.Opacity != 1)
                {
                    vm.IsMuteAll = false;
                    vm.IsTurnEnd = false;
                    vm.IsCardShuffle = false;
                    vm.IsYourTurn = false;
                    vm.IsPlayerFold = false;
                    vm.IsPlayerBet = false;
                    vm.IsPlayerCheck = false;
                    vm.IsPlayerAllIn = false;
                    vm.IsMuteAll = false;
                    vm.IsPlayerRaise = false;
                    vm.IsCardDeal = false;
                    vm.IsChipMove = false;

                    foreach (var file in soundList)
                    {
                        // Example: soundList ["BET","FOLD"] leaves IsPlayerBet and IsPlayerFold
                        // true and the rest false; IDs not named in a case are skipped.
                        switch (file)
                        {
                            case "ENDTURN":
                                vm.IsTurnEnd = true;
                                break;
                            case "CARDSHUFF":
                                vm.IsCardShuffle = true;
                                break;
                            case "YOURTURN":
                                vm.IsYourTurn = true;
                                break;
                            case "POT":
                                vm.IsChipMove = true;
                                break;
                            case "DEALCARD":
                                vm.IsCardDeal = true;
                                break;
                            case "CHECK":
                                vm.IsPlayerCheck = true;
                                break;
                            case "BET":
                                vm.IsPlayerBet = true;
                                break;
                            case "RAISE":
                                vm.IsPlayerRaise = true;
                                break;
                            case "FOLD":
                                vm.IsPlayerFold = true;
                                break;
                            case "ALLIN":
                                vm.IsPlayerAllIn = true;
                                break;
                        }
                    }
                }
                // Runs after the flags are settled; the toast and pop follow only if nothing above
                // threw.
                SaveSoundSetting();

                UtilityClasses.CustomToast.ShortMessage("Sound settings saved successfully!!!");
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Handle_TouchCompleted " + ex.Message.ToString());
            }
        }

        public async void OnReset(object sender, EventArgs args)
        {
            try
            {
                // Volume goes back to "1" and mute becomes selected, matching the opacity pair set
                // next.
                vm.lblVolume = "1";
                vm.IsMuteAll = true;
                RB_MuteImage.Opacity = 1;
                RB_MuteImage1.Opacity = 0;
                // Reloading replaces the displayed items, so earlier taps are gone from both
                // ItemsSource and allSoundType.
                await vm.ShowSoundList();
                SoundList.ItemsSource = allSoundType = vm.SoundList;
                // Saves without the ID-to-flag mapping done in Handle_TouchCompleted, so the sound
                // flags saved are whatever vm already holds.
                SaveSoundSetting();
                UtilityClasses.CustomToast.ShortMessage("Sound settings set successfully!!!");
            }
            catch (Exception ex)
            {
                ZenraVel.UtilityClasses.ModCommon.TraceLog("Error SoundSetting-OnReset " + ex.Message.ToString());
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared when the popup leaves the screen; nothing in this class sets it to true.
            IsPageOpen = false;
        }

        public bool IsPageOpen = false;

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as not handled by this page.
            return false;
        }
    }
}
