/*
 * Marks the chosen entry of each theme list by setting ImageOpacity2 on its items, reading the
 * list from the shared profile data and the chosen index from AppSettings.
 */
using System.Collections.Generic;
using ZenraVel.Models;

namespace ZenraVel.Theme
{
    // The theme lists with the chosen item ticked.
    public static class CommonFunctions
    {
        /// <summary>
        /// The chosen index is matched against each item's Id, not its position in the list; the
        /// same list instance is changed and then returned.
        /// </summary>
        public static List<ThemeModel> SetThemeData() => Select(AppSettings.GetPlayerProfileData().ThemeList, AppSettings.TableBGIndex);
        public static List<ThemeModel> SetFacecardData() => Select(AppSettings.GetPlayerProfileData().FacecardList, AppSettings.FacecardIndex);
        public static List<ThemeModel> SetBackCardData() => Select(AppSettings.GetPlayerProfileData().BackcardList, AppSettings.BackCardIndex);

        public static IEnumerable<ThemeModel> GetThemeDataOriginal(List<ThemeModel> ThemeList) => ThemeList;
        public static IEnumerable<ThemeModel> GetFaceCardDataOriginal(List<ThemeModel> FacecardList) => FacecardList;
        public static IEnumerable<ThemeModel> GetBackCardDataOriginal(List<ThemeModel> BackcardList) => BackcardList;

        // type 0 = tables, 1 = face cards, 2 = back cards: ticks the default one (face-card deck 1, otherwise 0).
        public static void ResetItem(List<ThemeModel> list, int type) => Select(list, type == 1 ? 1 : 0);

        /// <summary>
        /// Clears every other item's flag in the same pass, so with unique Ids exactly one item is
        /// ticked; an index that matches no Id leaves none ticked.
        /// </summary>
        static List<ThemeModel> Select(List<ThemeModel> list, int id)
        {
            foreach (var item in list)
                item.ImageOpacity2 = item.Id == id;
            return list;
        }
    }
}
