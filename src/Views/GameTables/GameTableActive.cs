using System;
using System.Linq;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.GameTables.SubViews;

namespace ZenraVel.Views.GameTables
{
    // The table on the active tables page (its id there, its players, closing it from there) and CloseGameTableView when its server can't be reached.
    public partial class GameTable
    {
        CloseGameTableView ObjCloseGameTableView;

        /// <summary>
        /// TourneyID 57 at table 3 gives "57-3"; a cash table gives just "3".
        /// </summary>
        public string ActiveTableID => IsTourney ? objTable.TourneyID + "-" + objTable.tableid : objTable.tableid.ToString();

        /// <summary>
        /// Only seats in the PLAYER state are counted.
        /// </summary>
        public int SeatedPlayers => new[] { Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10 }.Count(p => p.PlayerControlState == PlayerState.PLAYER);

        // The active list's close ("CloseTableFromActiveList") leaves the table as the exit popup's Exit does.
        public void CloseFromActiveList()
        {
            // EXITTABLE goes out before CloseGameTable, since that ends in Dispose, which closes
            // the socket.
            SendTableCommand(new[] { "EXITTABLE" });
            CloseGameTable();
        }

        // The reconnect timer gave up: CloseGameTableView shows over the table, and its Ok closes the table.
        void GameTable_ServerNotReachable()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The view is built and added once. Later calls only show it again.
                    if (ObjCloseGameTableView == null)
                    {
                        ObjCloseGameTableView = new CloseGameTableView();
                        ObjCloseGameTableView.PopupCommand += (ObjCommand) => CloseGameTable();
                        Grid.SetRowSpan(ObjCloseGameTableView, 2);
                        MainGridLayout.Children.Add(ObjCloseGameTableView);
                    }
                    ObjCloseGameTableView.IsVisible = true;
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error GameTable ServerNotReachable " + ex.Message);
                }
            });
        }
    }
}
