using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    // The images the screens share.
    public static class AnimationCLS
    {
        public static ImageSource HomeLobbyBG = "HomeLobbyBG";
        public static ImageSource Icon_PopupBackground = "Icon_PopupBackground";
        public static ImageSource Icon_PopupHeader = "Icon_PopupHeader";
        public static ImageSource Icon_PopupPageClose = "Icon_PopupPageClose";
        public static ImageSource Icon_PopupFooter = "Icon_PopupFooter";
        public static ImageSource IconCircle_PopupPageClose = "IconCircle_PopupPageClose";
        public static ImageSource Icon_PlayerChip = "Icon_PlayerChip";
        public static bool ifBetBarThumbScrolled; // the bet bar's amount came from the slider (not a preset button)
        public static ImageSource newrowbg = "newrowbg";
        // The cash lobby rows' feature icons, and the game types' icons by game name.
        public static ImageSource Image_Badbeat = "Icon_IsBadbeat", Image_Private = "Icon_IsPrivate", Image_Anonymous = "Icon_IsAnonymous";
        public static ImageSource Image_Runittwice = "Icon_Runittwice", Image_Fast = "Icon_Fast", Image_Turbo = "Icon_Turbo", Image_Waiting = "Icon_Waiting";
        // The tournament lobby's feature and info icons.
        public static ImageSource Image_SNG = "IconSNG", Image_LateReg = "Icon_TourneyLatereg", Image_Reentry = "Icon_Reentry", Image_Bounty = "Icon_Bounty", Image_DoubleUp = "Icon_Doubleup";
        public static ImageSource Image_Cup = "Icon_Cup", Image_User = "IconUser", Image_User1 = "icon_user", Image_Clock = "IconClock", Image_TourneyR = "Icon_TourneyRebuy", Image_TourneyA = "Icon_TourneyAddon";
        // The emojis a player throws at the table and the default avatars, by key.
        public static System.Collections.Generic.Dictionary<string, ImageSource> objOwnEmojiSpriteBtn = new System.Collections.Generic.Dictionary<string, ImageSource>
        {
            { "1", "Emoji1" }, { "2", "Emoji2" }, { "3", "Emoji3" }, { "4", "Emoji4" }, { "5", "Emoji5" }, { "6", "Emoji6" }, { "7", "Emoji7" }, { "8", "Emoji8" }
        };
        public static System.Collections.Generic.Dictionary<string, ImageSource> ObjDefaultAvatar = new System.Collections.Generic.Dictionary<string, ImageSource>
        {
            { "Avatar1", "Avatar1" }, { "Avatar2", "Avatar2" }, { "Avatar3", "Avatar3" }, { "Avatar4", "Avatar4" }, { "Avatar5", "Avatar5" }, { "Avatar6", "Avatar6" }, { "Avatar7", "Avatar7" }, { "Avatar8", "Avatar8" }
        };
        public static System.Collections.Generic.Dictionary<string, string> ShowGameTypeDict = new System.Collections.Generic.Dictionary<string, string>
        {
            { "NLH", "GameType_NLH" }, { "PLO", "GameType_PLO" }, { "HILO", "GameType_HILO" }, { "PLO5", "GameType_PLO5" }, { "PLO6", "GameType_PLO6" }, { "PLO7", "GameType_PLO7" }
        };

        // Plays a game sound (a SoundID such as "FOLD") at the volume of the sound settings.
        public static void PlayGameSoundEffect(string soundId)
        {
            var player = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current;
            player.Volume = System.Convert.ToDouble(SettingsImplementationChanges.MaxVolume, System.Globalization.CultureInfo.InvariantCulture);
            player.Load(soundId + ".mp3");
            player.Play();
        }
    }
}
