/*
 * Loads a player's profile figures for the table's popup and reports a player to the server.
 * GetProfileDataOnTable posts a user id and, on a successful answer, copies the totals into string
 * properties that notify the view. ReportPlayer sends the logged-in user's id together with the id
 * held in lblUserId, so that property must be set before the call. The note section keeps a colour
 * code, a tag text, a mute flag and six fixed colours to choose from.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.ViewModels.GameTables
{
    // The table's profile popups: the player's name, id, avatar and career stats from the server, and the note kept on another player.
    public class GameTablePopupViewModel : BaseViewModel
    {
        string userName, imageURL, tagText, totalHands, totalGames, winner, fish, vipi;
        int userId;
        bool isPlayerMute;
        Color playerCodeColor = Color.Transparent;
        public string lblUserName { get { return userName; } set { SetProperty(ref userName, value); } }
        public int lblUserId { get { return userId; } set { SetProperty(ref userId, value); } }
        public string PlayerImageURL { get { return imageURL; } set { SetProperty(ref imageURL, value); } }
        public string Career_TotalHands { get { return totalHands; } set { SetProperty(ref totalHands, value); } }
        public string Career_TotalGames { get { return totalGames; } set { SetProperty(ref totalGames, value); } }
        public string Career_Winner { get { return winner; } set { SetProperty(ref winner, value); } }
        public string Career_Fish { get { return fish; } set { SetProperty(ref fish, value); } }
        public string Career_VIPI { get { return vipi; } set { SetProperty(ref vipi, value); } }

        // The note: one of the six colours (its code) and a tag text; mute drops the player's chat.
        public string NoteColorCode { get; set; } = "";
        public Color PlayerCodeColor { get { return playerCodeColor; } set { SetProperty(ref playerCodeColor, value); } }
        public string TagText { get { return tagText; } set { SetProperty(ref tagText, value); } }
        public bool IsPlayerMute { get { return isPlayerMute; } set { SetProperty(ref isPlayerMute, value); } }
        public Color FNoteColor { get; } = Color.FromHex("#E53935");
        public Color SNoteColor { get; } = Color.FromHex("#FB8C00");
        public Color TNoteColor { get; } = Color.FromHex("#FDD835");
        public Color FourNoteColor { get; } = Color.FromHex("#43A047");
        public Color FifthNoteColor { get; } = Color.FromHex("#1E88E5");
        public Color SixNoteColor { get; } = Color.FromHex("#8E24AA");

        public async Task<ProfileDataOnTable> GetProfileDataOnTable(int UserId)
        {
            try
            {
                string json = await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/GetProfileDataOnTable", new { UserId });
                var ObjData = ModCommon.DeserializeObject<ProfileDataOnTable>(json);
                // A missing answer, or any flag other than 1, returns null before any property is
                // touched, so the popup keeps what it showed before.
                if (ObjData == null || ObjData.ResultFlag != 1)
                    return null;
                Career_TotalHands = Convert.ToString(ObjData.TotalHands);
                Career_TotalGames = Convert.ToString(ObjData.TotalGames);
                Career_Winner = Convert.ToString(ObjData.TotalWins);
                // The popup's winner figure is the server's win count and its fish figure is the
                // server's loss count.
                Career_Fish = Convert.ToString(ObjData.TotalLoss);
                Career_VIPI = Convert.ToString(ObjData.VPIP);
                // An empty image field leaves the earlier image URL in place instead of clearing
                // it.
                if (!string.IsNullOrEmpty(ObjData.ProfileImage))
                    PlayerImageURL = ObjData.ProfileImage;
                return ObjData;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablePopupViewModel GetProfileDataOnTable " + ex.Message);
                return null;
            }
        }

        public async Task<string> ReportPlayer()
        {
            try
            {
                // Reports whichever id lblUserId holds; GetProfileDataOnTable does not set it, so
                // the caller must.
                string json = await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/ReportPlayer", new { App.objMainUserViewModel.UserId, ReportUserId = lblUserId });
                // Only the answer's message field is used. Null comes back when the answer is
                // empty or the call throws, so callers must handle a missing message.
                return ModCommon.DeserializeObject<ProfileDataOnTable>(json)?.Message;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablePopupViewModel ReportPlayer " + ex.Message);
                return null;
            }
        }
    }
}
