/*
 * Builds the lists the settings screens bind to and holds the sound, colour and chat-font choices.
 * ShowSettingList makes nine menu rows with translated labels. ShowSoundList makes one
 * AllSoundType per table sound from the saved SettingsImplementationChanges flags as they stand
 * when it runs, so later changes to those flags show only on the next call. The ten sound fields
 * and IsMuteAll raise no change notification, while the colours, the chat font size and each
 * sound's opacities notify through SetProperty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZenraVel.LanguageHelpers;
using ZenraVel.UtilityClasses;

namespace ZenraVel.ViewModels.Profile
{
    // The settings screens' data: the settings menu, the sounds, the language and the chat settings.
    public partial class ProfilePageViewModel
    {
        /// <summary>
        /// One settings-menu row: SMenuName is the fixed key, SettingMenuName the translated label,
        /// ImageUrl the icon name.
        /// </summary>
        public class SettingMenu
        {
            public string SMenuName { get; set; }
            public string SettingMenuName { get; set; }
            public string ImageUrl { get; set; }
        }

        /// <summary>
        /// Derives from BaseViewModel so that changing an opacity notifies the view; SoundID and
        /// SoundName are set once and raise nothing.
        /// </summary>
        public class AllSoundType : BaseViewModel
        {
            public string SoundID { get; set; }
            public string SoundName { get; set; }
            /// <summary>
            /// The two opacities are set as a pair that sums to 1: ImageOpacity2 = 1 marks the
            /// sound as on, ImageOpacity1 = 1 as off.
            /// </summary>
            double imageOpacity1, imageOpacity2;
            public double ImageOpacity1 { get { return imageOpacity1; } set { SetProperty(ref imageOpacity1, value); } }
            public double ImageOpacity2 { get { return imageOpacity2; } set { SetProperty(ref imageOpacity2, value); } }
        }

        public List<SettingMenu> SettingsMenuList { get; set; }
        public List<AllSoundType> SoundList { get; set; }
        public string lblVolume { get; set; }
        public string SelectedLang { get; set; }
        public bool IsTurnEnd, IsCardShuffle, IsYourTurn, IsPlayerFold, IsPlayerBet, IsPlayerCheck, IsPlayerAllIn, IsPlayerRaise, IsCardDeal, IsChipMove;

        bool isMuteAll;
        // Every sound chosen at once.
        public bool IsMuteAll
        {
            get { return isMuteAll; }
            set
            {
                isMuteAll = value;
                // Only true cascades: setting true turns all ten sound fields true, while false
                // stores the flag and leaves each field as it was.
                if (value)
                    IsTurnEnd = IsCardShuffle = IsYourTurn = IsPlayerFold = IsPlayerBet = IsPlayerCheck = IsPlayerAllIn = IsPlayerRaise = IsCardDeal = IsChipMove = true;
            }
        }

        public async Task ShowSettingList()
        {
            // Each inner array is key, translation key, icon; the list keeps this order, and only
            // the middle entry goes through Translate.
            SettingsMenuList = new[]
            {
                new[] { "General", "lblGnrlSettHeader", "icon_setting" }, new[] { "Sound", "lblSounSettHedr", "soundIcon" },
                new[] { "Theme", "lblThemeSettHdr", "icontablesettings" }, new[] { "Game", "lblGameSett", "icon_pokerblinds" },
                new[] { "Chat", "lblchatheader", "chat" }, new[] { "Language", "LanguageLbl", "settings" },
                new[] { "Password", "lblChangePass", "icon_password" }, new[] { "BINDEMAIL", "lblBindEmail", "icon_email" },
                new[] { "SwitchAccount", "lblSwitchAccount", "iconexit" }
            }.Select(m => new SettingMenu { SMenuName = m[0], SettingMenuName = m[1].Translate(), ImageUrl = m[2] }).ToList();
        }

        // The table's sounds, each on (ImageOpacity2 = 1) as saved, or all on while Mute All is chosen.
        public async Task ShowSoundList()
        {
            // Read once so every row uses the same value. The row test groups as (all || s.On) ? 1
            // : 0: with IsMuteAll false and only IsTurnEnd saved on, ENDTURN gets ImageOpacity2 1
            // and ImageOpacity1 0, and the other nine get the reverse.
            bool all = IsMuteAll;
            SoundList = new[]
            {
                new { Id = "ENDTURN", Name = "Turn End", On = SettingsImplementationChanges.IsTurnEnd },
                new { Id = "CARDSHUFF", Name = "Card Shuffle", On = SettingsImplementationChanges.IsCardShuffle },
                new { Id = "YOURTURN", Name = "Your Turn", On = SettingsImplementationChanges.IsYourTurn },
                new { Id = "POT", Name = "Chips to Pot", On = SettingsImplementationChanges.IsChipMove },
                new { Id = "DEALCARD", Name = "Card Deal", On = SettingsImplementationChanges.IsCardDeal },
                new { Id = "CHECK", Name = "Check", On = SettingsImplementationChanges.IsPlayerCheck },
                new { Id = "BET", Name = "Bet", On = SettingsImplementationChanges.IsPlayerBet },
                new { Id = "RAISE", Name = "Raise", On = SettingsImplementationChanges.IsPlayerRaise },
                new { Id = "FOLD", Name = "Fold", On = SettingsImplementationChanges.IsPlayerFold },
                new { Id = "ALLIN", Name = "All In", On = SettingsImplementationChanges.IsPlayerAllIn }
            }.Select(s => new AllSoundType { SoundID = s.Id, SoundName = s.Name, ImageOpacity2 = all || s.On ? 1 : 0, ImageOpacity1 = all || s.On ? 0 : 1 }).ToList();
        }

        Color selectedDealerColor, selectedPlayerColor, selectedWinningTextColor;
        public Color SelectedDealerColor { get { return selectedDealerColor; } set { SetProperty(ref selectedDealerColor, value); } }
        public Color SelectedPlayerColor { get { return selectedPlayerColor; } set { SetProperty(ref selectedPlayerColor, value); } }
        public Color SelectedWinningTextColor { get { return selectedWinningTextColor; } set { SetProperty(ref selectedWinningTextColor, value); } }

        double chatFontSize;
        /// <summary>
        /// Raising ChatFontSizeText as well keeps its label in step, since that property has no
        /// setter of its own; 14.6 shows as "15".
        /// </summary>
        public double ChatFontSize { get { return chatFontSize; } set { SetProperty(ref chatFontSize, value); OnPropertyChanged(nameof(ChatFontSizeText)); } }
        public string ChatFontSizeText => ChatFontSize.ToString("0");
    }
}
