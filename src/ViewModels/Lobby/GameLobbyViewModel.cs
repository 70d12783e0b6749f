using System;
using System.Threading.Tasks;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.ViewModels.Lobby
{
    // The lobby screens' data from the server.
    public class GameLobbyViewModel : BaseViewModel
    {
        public async Task<RewardDetails> GetRewardDetails()
        {
            try
            {
                IsBusy = true;
                string json = await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/GetRewardDetails", new { UserId = App.objMainUserViewModel.UserId });
                return ModCommon.DeserializeObject<RewardDetails>(json);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel GetRewardDetails " + ex.Message);
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
