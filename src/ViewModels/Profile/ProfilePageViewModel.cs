/*
 * Holds the feedback form's type and message, both with change notification, and loads the
 * player's feedback list from the server by posting the current user's id.
 */
using System;
using System.Threading.Tasks;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.ViewModels.Profile
{
    // The profile screens' data: the player's feedback (the settings screens add their own members).
    public partial class ProfilePageViewModel : BaseViewModel
    {
        string feedbackType;
        public string FeedbackType { get { return feedbackType; } set { SetProperty(ref feedbackType, value); } }

        string feedbackMessage;
        public string FeedbackMessage { get { return feedbackMessage; } set { SetProperty(ref feedbackMessage, value); } }

        public async Task<FeedBackData> BindFeedBackList()
        {
            // Any failure, network or deserialization, is logged and becomes a null result, and
            // finally clears IsBusy on both paths, so a null result means the load failed.
            try
            {
                IsBusy = true;
                string json = await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/GetFeedBackList", new { UserId = App.objMainUserViewModel.UserId });
                return ModCommon.DeserializeObject<FeedBackData>(json);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel BindFeedBackList " + ex.Message);
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
