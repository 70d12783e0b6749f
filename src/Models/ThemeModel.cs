/*
 * Theme choices. ThemeModel is one selectable item, and PlayerProfileData builds three lists of
 * four items each for tables, face-card decks and back cards. Only BackCardImage and the tick flag
 * go through SetProperty; the other properties are plain auto-properties.
 */
using System.Collections.Generic;
using System.Linq;
using ZenraVel.ViewModels;

namespace ZenraVel.Models
{
    // One table background, face-card deck or back card in the theme settings; ImageOpacity2 = ticked.
    public class ThemeModel : BaseViewModel
    {
        public int Id { get; set; }
        public string TableImage { get; set; }
        public string TableDisplayName { get; set; }
        public string FaceCardImage { get; set; }
        public string FaceCardDisplayName { get; set; }
        public string BackCardDisplayName { get; set; }

        string backCardImage;
        public string BackCardImage { get { return backCardImage; } set { SetProperty(ref backCardImage, value); } }

        bool imageOpacity2;
        public bool ImageOpacity2 { get { return imageOpacity2; } set { SetProperty(ref imageOpacity2, value); } }
    }

    // The themes the player can choose from.
    public class PlayerProfileData
    {
        /// <summary>
        /// Ids run from 0 to 3 and names from 1 to 4: Id 2 gives "table3" and "Table 3". Each
        /// PlayerProfileData builds its own lists.
        /// </summary>
        public List<ThemeModel> ThemeList = Enumerable.Range(0, 4).Select(i => new ThemeModel { Id = i, TableImage = "table" + (i + 1), TableDisplayName = "Table " + (i + 1) }).ToList();
        public List<ThemeModel> FacecardList = Enumerable.Range(0, 4).Select(i => new ThemeModel { Id = i, FaceCardImage = "facecards" + (i + 1), FaceCardDisplayName = "Deck " + (i + 1) }).ToList();
        /// <summary>
        /// Back cards get only names here, so BackCardImage stays null until something sets it.
        /// </summary>
        public List<ThemeModel> BackcardList = Enumerable.Range(0, 4).Select(i => new ThemeModel { Id = i, BackCardDisplayName = "Back " + (i + 1) }).ToList();
    }
}
