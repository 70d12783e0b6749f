/*
 * Writes theme choices through to SettingsImplementationChanges and fills in each back card's
 * image key.
 */
using System.Collections.Generic;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Theme
{
    // The theme choices kept on the device.
    public static class SecureStorageHelper
    {
        public static int UserFacecardIndex { set => SettingsImplementationChanges.FacecardIndex = value; }
        public static int UserBackCardIndex { set => SettingsImplementationChanges.BackCardIndex = value; }

        // Gives each back card its image.
        public static bool SetBackCardImageProperty(List<ThemeModel> BackcardList)
        {
            // The keys are one-based: the item with Id 0 gets "backcard1", and Id 2 gets
            // "backcard3".
            foreach (var item in BackcardList)
                item.BackCardImage = MainPage.scanbot.GetBackcardImageKey(item.Id);
            // Returns true for any list, an empty one included.
            return true;
        }
    }
}
