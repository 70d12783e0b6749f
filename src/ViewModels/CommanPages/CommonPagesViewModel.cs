using System;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.WebCall;

namespace ZenraVel.ViewModels.CommanPages
{
    public delegate void PopupCloseEvent();

    // The common popups' data from the server.
    public class CommonPagesViewModel : BaseViewModel
    {
        // Opens the player's table in a running tournament (AutoPopupTournament's Join), or the one asked for (the details page's table row).
        public async void GetRunningTourneyData(string TourId, int TableId = 0)
        {
            try
            {
                var ObjTable = ModCommon.DeserializeObject<Table>(await WebServiceCall.GetDataFromAPI("GetRunningTourneyData", new TourneyLobbyFilter { TourId = TourId, UserId = App.objMainUserViewModel.UserId, TableId = TableId }));
                if (ObjTable == null || ObjTable.tableid == 0)
                {
                    CustomToast.ShortMessage("You have no table in this tournament");
                    return;
                }
                ModCommon.ImplemultiTable.NotifyMultiGameTableControl(new GameTableData { GameBasic = ObjTable });
                MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonPagesViewModel GetRunningTourneyData " + ex.Message);
            }
        }
    }
}
