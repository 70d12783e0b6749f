/*
 * Saves the player's avatar by sending either a default avatar's name or an uploaded image as
 * Base64 text, both through SendAvatar. When the result flag is 1, the server's image becomes the
 * app user's profile image. Otherwise a toast shows the server's message, or a fallback text when
 * there is none.
 */
using System;
using System.Threading.Tasks;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.ViewModels.Profile
{
    // The player's avatar: a default one by name, or an uploaded image; the server answers the new avatar, which the app shows.
    public partial class ProfilePageViewModel
    {
        public string AvatarName { get; set; }
        public byte[] ImageArray { get; set; }

        public Task SavePlayerAvatar()
        {
            return SendAvatar("SavePlayerAvatar", new { App.objMainUserViewModel.UserId, AvatarName });
        }

        public Task UploadProfileImage()
        {
            return SendAvatar("UploadProfileImage", new { App.objMainUserViewModel.UserId, ImageArray = Convert.ToBase64String(ImageArray) });
        }

        async Task SendAvatar(string Method, object Request)
        {
            try
            {
                IsBusy = true;
                var ObjData = ModCommon.DeserializeObject<ProfileDataOnTable>(await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/" + Method, Request));
                if (ObjData?.ResultFlag == 1)
                    App.objMainUserViewModel.ProfileImageSource = ObjData.ProfileImage;
                else
                    CustomToast.ShortMessage(ObjData?.Message ?? "The avatar was not saved");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel " + Method + " " + ex.Message);
            }
            finally
            {
                // Cleared in finally, so the busy indicator also stops after a failure or an
                // exception.
                IsBusy = false;
            }
        }
    }
}
