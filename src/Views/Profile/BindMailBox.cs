using Xamarin.Forms;

namespace ZenraVel.Views.Profile
{
    // Bind an e-mail address to the account: the server checks and stores it.
    public class BindMailBox : SettingFormPopup
    {
        readonly Entry EntryEmail;

        public BindMailBox() : base("lblBindEmail", "BindEmail")
        {
            EntryEmail = AddEntry("EmailAddressP", false);
            AddButtons();
        }

        protected override object Request() => new { App.objMainUserViewModel.UserId, Email = (EntryEmail.Text ?? "").Trim() };
    }
}
