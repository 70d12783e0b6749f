using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Theme
{
    public enum TableAnimation { CommonBG_PopUpClose }

    // The table's look as the theme settings change it: the chosen indexes (kept by SettingsImplementationChanges) and the popup's flags.
    public static class AppSettings
    {
        public static bool IsFacecardImageSettupdone, IsBackcardImageSettupdone, IsTableChangedByProfilePage, IsBackToProfileViewfromNextLevelPage, ExitMainLandPopUpPage;
        public static bool IsAnimationEnable = true;
        public static TableAnimation TablePageExitType;
        public static int UserFacecardIndex, UserBackCardIndex;
        static readonly PlayerProfileData ObjPlayerProfileData = new PlayerProfileData();

        public static int TableBGIndex { get => SettingsImplementationChanges.TableBGIndex; set => SettingsImplementationChanges.TableBGIndex = value; }
        public static int FacecardIndex { get => SettingsImplementationChanges.FacecardIndex; set => SettingsImplementationChanges.FacecardIndex = value; }
        public static int BackCardIndex { get => SettingsImplementationChanges.BackCardIndex; set => SettingsImplementationChanges.BackCardIndex = value; }

        public static PlayerProfileData GetPlayerProfileData() => ObjPlayerProfileData;

        // The tick moves to the chosen table, deck and back card.
        public static void SetCommonPropertyChanges()
        {
            CommonFunctions.SetThemeData();
            CommonFunctions.SetFacecardData();
            CommonFunctions.SetBackCardData();
        }
    }
}
