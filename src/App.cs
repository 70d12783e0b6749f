using System.Globalization;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Login;
using ZenraVel.Views.Lobby;
using ZenraVel.Views.LOGIN;

namespace ZenraVel
{
    // The app's start: the signed-in user, the app-wide resources and the sign-in page in front of the main tabs.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public static MainUserViewModel objMainUserViewModel;
        public static double DisplayScreenWidth = 360;
        public static double DisplayScreenHeight = 640;
        public static double DisplayScaleX = 1;
        public static double DisplayScaleY = 1;
        public static double DSF = 1;
        public static double BarHeight = 0;
        // The table info popups: their view model, the table in play and its game, and the alert.
        public static ViewModels.GameTables.TableInfoPopupViewModel TableInfoPopupVM = new ViewModels.GameTables.TableInfoPopupViewModel();
        public static Models.BroadcastMessage BroadcastMessage = new Models.BroadcastMessage();
        public static GameType currentGameId;
        public static Controller.AlertPopup AlertPopup = new Controller.AlertPopup();

        public App()
        {
            objMainUserViewModel = new MainUserViewModel();
            // The app starts with no table open (an earlier start's tables close) and no join under way.
            foreach (var table in ModCommon.ActiveGameList.Values)
                table.Dispose();
            ModCommon.ActiveGameList.Clear();
            ModCommon.IsGameTableOpen = ModCommon.IsActiveTableCall = false;
            // The texts come in the language chosen in the settings.
            CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(SettingsImplementationChanges.Lang);
            // The notes kept on other players.
            SettingsImplementationChanges.ObjPlayerNote = ModCommon.DeserializeObject<System.Collections.Generic.Dictionary<int, Models.PlayerNoteDetails>>(SettingsImplementationChanges.PlayerNotes);
            InitializeComponent();
            MainPage = new LoginPage(new MainTabPage());
        }
    }
}
