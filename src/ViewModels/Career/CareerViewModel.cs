/*
 * Loads career sessions. BindCareerSessions posts the user id and game type to GetCareerSessions
 * and publishes the reply's session list through SessionList, with IsBusy set during the call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.ViewModels.Career
{
    // The career report: the player's sessions of the game type chosen in the career menu.
    public class CareerViewModel : BaseViewModel
    {
        List<CareerSessionData> sessionList;
        public List<CareerSessionData> SessionList { get { return sessionList; } set { SetProperty(ref sessionList, value); } }

        string SelectedGameType;

        public async Task BindCareerSessions(string GameType)
        {
            try
            {
                IsBusy = true;
                // SelectedGameType holds the latest request. A reply is applied only if no newer
                // call changed it during the await, so a slow earlier reply cannot overwrite the
                // newer game type's list.
                SelectedGameType = GameType;
                string json = await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/GetCareerSessions", new { UserId = App.objMainUserViewModel.UserId, GameType = GameType });
                if (GameType == SelectedGameType)
                    SessionList = ModCommon.DeserializeObject<CareerData>(json)?.SessionList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CareerViewModel BindCareerSessions " + ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
