using System.Threading.Tasks;
using Xamarin.Forms;
using static ZenraVel.Constants.AppEnums;

namespace ZenraVel.Controller
{
    // The app's alert (App.AlertPopup): a title, a message and its button.
    public class AlertPopup
    {
        public Task ShowAlert(string Title, string Message, AlertButtonType ButtonType)
        {
            return Application.Current.MainPage.DisplayAlert(Title, Message, ButtonType.ToString());
        }
    }
}
