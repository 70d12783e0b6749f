/*
 * Fetches one table's details and writes them onto this same instance, which the popups bind to.
 * The answer is parsed once just to check its flag. Only when the flag is 1 are its fields written
 * onto this object; any other outcome returns false and leaves the old values in place.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.ViewModels.GameTables
{
    // The table info popups (App.TableInfoPopupVM): the table's values and its state now, from the server.
    public class TableInfoPopupViewModel : BaseViewModel
    {
        public int ResultFlag { get; set; }
        public int tableid { get; set; }
        public string TableName { get; set; }
        public double Min_Limit { get; set; }
        public double Max_Limit { get; set; }
        public double Rake { get; set; }
        public double RakeCap { get; set; }
        public string ShowGameLimit { get; set; }
        public string ShowGameType { get; set; }
        public string Blinds { get; set; }
        public int HandNo { get; set; }
        public double Pot { get; set; }
        public int Watchers { get; set; }
        public List<TableInfoPlayer> Players { get; set; } = new List<TableInfoPlayer>();

        public async Task<bool> GetTableDetails(int TableID, int GameId)
        {
            try
            {
                string json = await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/GetTableDetails", new { TableID, GameId, App.objMainUserViewModel.UserId });
                if (ModCommon.DeserializeObject<TableInfoPopupViewModel>(json)?.ResultFlag != 1)
                    return false;
                // Replace makes Json.NET build new lists instead of adding to the existing ones,
                // so Players holds only this answer's players and does not grow with each call.
                JsonConvert.PopulateObject(json, this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
                return true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableInfoPopupViewModel GetTableDetails " + ex.Message);
                return false;
            }
        }
    }
}
