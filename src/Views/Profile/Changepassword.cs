/*
 * Adds three password entries to the shared settings form. Request checks them and returns the
 * payload, or null after a toast. Saved copies the new password into the shared user view model.
 */
using Xamarin.Forms;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.Profile
{
    // Change password: the server checks the old one.
    public class Changepassword : SettingFormPopup
    {
        readonly Entry EntryCurrentPass, EntryNewpass, EntryConpass;

        public Changepassword() : base("lblChangePass", "ChangePassword")
        {
            EntryCurrentPass = AddEntry("EnterOldPassP", true);
            EntryNewpass = AddEntry("EnterNewPassP", true);
            EntryConpass = AddEntry("ConfirmNewPassP", true);
            AddButtons();
            Saved = () => App.objMainUserViewModel.Password = EntryNewpass.Text;
        }

        protected override object Request()
        {
            // Only the old and new passwords are required, but an empty confirmation still fails
            // the match. For example, old "a", new "b", confirm "c" shows the mismatch toast and
            // returns null.
            if (string.IsNullOrEmpty(EntryCurrentPass.Text) || string.IsNullOrEmpty(EntryNewpass.Text))
                CustomToast.ShortMessage("Please enter the old and the new password");
            else if (EntryNewpass.Text != EntryConpass.Text)
                CustomToast.ShortMessage("The new passwords do not match");
            else
                return new { App.objMainUserViewModel.UserId, OldPassword = EntryCurrentPass.Text, NewPassword = EntryNewpass.Text };
            return null;
        }
    }
}
