using System;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Career;

namespace ZenraVel.Views.Career
{
    // The career report: the career menu chooses a game type, the list shows the player's sessions of it.
    public partial class Career
    {
        CareerViewModel vm = new CareerViewModel();

        public Career()
        {
            BindingContext = vm;
            InitializeComponent();
            SessionListView.ItemTemplate = CreateSessionTemplate();
            ObjCareerMainMenu.OnGameTypeClicked += ShowSessions;
            ShowSessions("TEXAS");
        }

        async void ShowSessions(string GameType)
        {
            try
            {
                await vm.BindCareerSessions(GameType);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career ShowSessions " + ex.Message);
            }
        }
    }
}
