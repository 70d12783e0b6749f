using System.Runtime.CompilerServices;
using Plugin.Settings;
using Xamarin.Forms;
using ZenraVel.Theme;

namespace ZenraVel.UtilityClasses
{
    // The player's settings, kept on the device.
    public static class SettingsImplementationChanges
    {
        public static int GiftVersionCode
        {
            get { return CrossSettings.Current.GetValueOrDefault(nameof(GiftVersionCode), 0); }
            set { CrossSettings.Current.AddOrUpdateValue(nameof(GiftVersionCode), value); }
        }

        static T Get<T>(T defaultValue, [CallerMemberName] string key = null) { return CrossSettings.Current.GetValueOrDefault(key, defaultValue); }
        static void Set<T>(T value, [CallerMemberName] string key = null) { CrossSettings.Current.AddOrUpdateValue(key, value); }

        // Sound: true = the table plays that sound; IsMuteAll = every sound chosen at once.
        public static string MaxVolume { get => Get("1"); set => Set(value); }
        public static bool IsMuteAll { get => Get(true); set => Set(value); }
        public static bool IsTurnEnd { get => Get(true); set => Set(value); }
        public static bool IsCardShuffle { get => Get(true); set => Set(value); }
        public static bool IsYourTurn { get => Get(true); set => Set(value); }
        public static bool IsPlayerFold { get => Get(true); set => Set(value); }
        public static bool IsPlayerBet { get => Get(true); set => Set(value); }
        public static bool IsPlayerCheck { get => Get(true); set => Set(value); }
        public static bool IsPlayerAllIn { get => Get(true); set => Set(value); }
        public static bool IsPlayerRaise { get => Get(true); set => Set(value); }
        public static bool IsCardDeal { get => Get(true); set => Set(value); }
        public static bool IsChipMove { get => Get(true); set => Set(value); }

        // Language: "en" or "hi"; ShowLangPopup "" until the player has chosen once.
        public static string Lang { get => Get("en"); set => Set(value); }
        public static string ShowLangPopup { get => Get(""); set => Set(value); }

        // General.
        public static bool IsLogoutOnExit { get => Get(true); set => Set(value); }
        public static bool IsDisablePopup { get => Get(false); set => Set(value); }
        public static bool IsEnableSponsorLink { get => Get(true); set => Set(value); }
        public static bool IsBlockInvitation { get => Get(false); set => Set(value); }

        // Chat: the dealer's, the players' and the winning texts' colours, the font size, emoticons off.
        public static Color DColor { get => Color.FromHex(Get("#FFF7C639")); set => Set(value.ToHex()); }
        public static Color PColor { get => Color.FromHex(Get("#FFFFFFFF")); set => Set(value.ToHex()); }
        public static Color WColor { get => Color.FromHex(Get("#FF2ECC71")); set => Set(value.ToHex()); }
        public static double ChatFontSize { get => Get(14d); set => Set(value); }
        public static bool IsDisableEmoticons { get => Get(false); set => Set(value); }

        // Theme: the chosen table background, face-card deck and back card, and the image names the table shows.
        public static int TableBGIndex { get => Get(0); set => Set(value); }
        public static int FacecardIndex { get => Get(1); set => Set(value); }
        public static int BackCardIndex { get => Get(0); set => Set(value); }
        public static string TABLEBGNAME => "GameTable" + (TableBGIndex + 1);
        public static string BACKCARDNAME => MainPage.scanbot.GetBackcardImageKey(BackCardIndex);

        // Game: the bet bar's four pre-flop ("Big Blind", "Min", "Disable") and post-flop ("1/2 Pot", "2/3 Pot", "3/4 Pot", "% of Pot", "Min", "Disable") buttons and their ranges (BB, % of pot).
        public static string PreFlopBtn1 { get => Get("Big Blind"); set => Set(value); }
        public static string PreFlopBtn2 { get => Get("Big Blind"); set => Set(value); }
        public static string PreFlopBtn3 { get => Get("Big Blind"); set => Set(value); }
        public static string PreFlopBtn4 { get => Get("Big Blind"); set => Set(value); }
        public static string PreRange1 { get => Get("2"); set => Set(value); }
        public static string PreRange2 { get => Get("3"); set => Set(value); }
        public static string PreRange3 { get => Get("4"); set => Set(value); }
        public static string PreRange4 { get => Get("5"); set => Set(value); }
        public static string PostFlopBtn1 { get => Get("1/2 Pot"); set => Set(value); }
        public static string PostFlopBtn2 { get => Get("2/3 Pot"); set => Set(value); }
        public static string PostFlopBtn3 { get => Get("3/4 Pot"); set => Set(value); }
        public static string PostFlopBtn4 { get => Get("% of Pot"); set => Set(value); }
        public static string PostRange1 { get => Get("50"); set => Set(value); }
        public static string PostRange2 { get => Get("66"); set => Set(value); }
        public static string PostRange3 { get => Get("75"); set => Set(value); }
        public static string PostRange4 { get => Get("100"); set => Set(value); }

        // The player's notes about other players by user id (mute, colour tag, tag text): read from PlayerNotes at the app's start, saved there with each change.
        public static System.Collections.Generic.Dictionary<int, Models.PlayerNoteDetails> ObjPlayerNote = new System.Collections.Generic.Dictionary<int, Models.PlayerNoteDetails>();
        public static string PlayerNotes { get => Get("{}"); set => Set(value); }
    }
}
