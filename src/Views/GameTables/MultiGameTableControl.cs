/*
 * Keeps one GameTable per table id in ModCommon.ActiveGameList and points CurrentGameTable at the
 * one the latest data names; ShowGameTable pushes that table as a modal page.
 */
using System;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.GameTables
{
    // The open tables (ModCommon.ActiveGameList, one GameTable each) and the one "ShowTableGameTable" shows.
    public class MultiGameTableControl
    {
        public GameTable CurrentGameTable;

        public void NotifyMultiGameTableControl(GameTableData ObjGameData)
        {
            try
            {
                string TableId = ObjGameData.GameBasic.tableid.ToString();
                // An id that is already present reuses its GameTable, so repeated data for one
                // table never builds a second one.
                if (!ModCommon.ActiveGameList.ContainsKey(TableId))
                    ModCommon.ActiveGameList.Add(TableId, new GameTable(ObjGameData.GameBasic));
                CurrentGameTable = ModCommon.ActiveGameList[TableId];
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MultiGameTableControl NotifyMultiGameTableControl " + ex.Message);
            }
        }

        public void ShowGameTable(INavigation Navigation, bool IsShow)
        {
            try
            {
                // Nothing is pushed when IsShow is false, when no table is current, or when
                // ModCommon.IsGameTableOpen is set.
                if (IsShow && CurrentGameTable != null && !ModCommon.IsGameTableOpen)
                    Navigation.PushModalAsync(CurrentGameTable);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MultiGameTableControl ShowGameTable " + ex.Message);
            }
        }
    }
}
