/*
 * Serves the lobby screens: cash-table and reward lookups from the server, and the active tables
 * page. That page is built from the app's open tables plus a list of watched tournaments. The
 * server calls post the logged-in user's id, and a failure becomes a logged error and an empty or
 * null result. The active page's lists are rebuilt or changed in place, and changes that should
 * redraw the page raise UpdateActiveTableLobby. The many image and visibility properties only hold
 * values for binding and notify when set.
 */
using System;
using System.Threading.Tasks;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.ViewModels.Lobby
{
    // The lobby screens' data from the server.
    public class GameLobbyViewModel : BaseViewModel
    {
        // The cash lobby (NewGameLobby): its tabs, panels and tables.
        public bool BtnAllSelected, BtnTexasSelected, BtnPLOSelected, BtnHiLoSelected, Btn5CardsSelected, Btn6CardsSelected, Btn7CardsSelected, BtnFilterSelected;
        string imageAllSource = "GameLobbyBtnAllOff", imageTexasSource = "GameLobbyBtnTexasOff", imagePLOSource = "GameLobbyBtnPLOOff", imageHILOSource = "GameLobbyBtnHILOOff";
        string image5CardsSource = "GameLobbyBtn5CardsOff", image6CardsSource = "GameLobbyBtn6CardsOff", image7CardsSource = "GameLobbyBtn7CardsOff";
        bool isFilterVisible, isBGFrameVisible, isMenuVisible, isIPhoneMenuVisible, isShowNoDataFoundIcon, isLobbyRefreshing, isVisibleGestureAnimation = true;
        public string ImageAllSource { get { return imageAllSource; } set { SetProperty(ref imageAllSource, value); } }
        public string ImageTexasSource { get { return imageTexasSource; } set { SetProperty(ref imageTexasSource, value); } }
        public string ImagePLOSource { get { return imagePLOSource; } set { SetProperty(ref imagePLOSource, value); } }
        public string ImageHILOSource { get { return imageHILOSource; } set { SetProperty(ref imageHILOSource, value); } }
        public string Image5CardsSource { get { return image5CardsSource; } set { SetProperty(ref image5CardsSource, value); } }
        public string Image6CardsSource { get { return image6CardsSource; } set { SetProperty(ref image6CardsSource, value); } }
        public string Image7CardsSource { get { return image7CardsSource; } set { SetProperty(ref image7CardsSource, value); } }
        public string ImageFilterSource => "GameLobbyBtnFilter";
        public bool IsFilterVisible { get { return isFilterVisible; } set { SetProperty(ref isFilterVisible, value); } }
        public bool IsBGFrameVisible { get { return isBGFrameVisible; } set { SetProperty(ref isBGFrameVisible, value); } }
        public bool IsMenuVisible { get { return isMenuVisible; } set { SetProperty(ref isMenuVisible, value); } }
        public bool IsIPhoneMenuVisible { get { return isIPhoneMenuVisible; } set { SetProperty(ref isIPhoneMenuVisible, value); } }
        public bool IsShowNoDataFoundIcon { get { return isShowNoDataFoundIcon; } set { SetProperty(ref isShowNoDataFoundIcon, value); } }
        public bool IsRefreshing { get { return isLobbyRefreshing; } set { SetProperty(ref isLobbyRefreshing, value); } }
        public bool IsVisibleGestureAnimation { get { return isVisibleGestureAnimation; } set { SetProperty(ref isVisibleGestureAnimation, value); } }
        public System.Windows.Input.ICommand FlowListRefreshCommand { get; set; }

        // The private table's password as typed (PasswordProtectedPanel).
        string password;
        public string Password { get { return password; } set { SetProperty(ref password, value); } }

        // The player's cash tables of the lobby's game-type tab (LobbyFilters).
        public async Task<LobbyTables> GetLobbyTables()
        {
            try
            {
                string json = await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/GetLobbyTables", new { UserId = App.objMainUserViewModel.UserId });
                var tables = ModCommon.DeserializeObject<LobbyTables>(json);
                // A null GameIDs means no game-type filter. Otherwise only the tables whose GameID
                // appears in the array are kept.
                if (LobbyFilters.GameIDs != null)
                    tables.RingGameTables = tables.RingGameTables.FindAll(t => Array.IndexOf(LobbyFilters.GameIDs, t.GameID) >= 0);
                return tables;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel GetLobbyTables " + ex.Message);
                // When the request or the parsing throws, callers get an empty table list rather
                // than null.
                return new LobbyTables { RingGameTables = new System.Collections.Generic.List<RingGameTable>() };
            }
        }

        public async Task<RewardDetails> GetRewardDetails()
        {
            try
            {
                // The busy flag is cleared in the finally block, so it drops whether the call
                // returns, fails or throws.
                IsBusy = true;
                string json = await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/GetRewardDetails", new { UserId = App.objMainUserViewModel.UserId });
                return ModCommon.DeserializeObject<RewardDetails>(json);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel GetRewardDetails " + ex.Message);
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        // The active tables page (ActiveTablePage): the open tables (ModCommon.ActiveGameList) and the watched tournaments.
        public event Action UpdateActiveTableLobby;
        public System.Collections.Generic.IList<ActiveTableTabModel> Items { get; set; } = new System.Collections.Generic.List<ActiveTableTabModel>();
        public System.Collections.Generic.IList<ActiveTableTabModel> WatcherItems { get; set; } = new System.Collections.Generic.List<ActiveTableTabModel>();
        /// <summary>
        /// Each read builds a new command. Running it clears the pull-to-refresh spinner and asks
        /// the page to redraw.
        /// </summary>
        public System.Windows.Input.ICommand ActiveTableRefreshCommand => new Xamarin.Forms.Command(() => { IsRefreshing = false; UpdateActiveTableLobby?.Invoke(); });

        public Task GetActiveTables()
        {
            // Rebuilds Items from every open table. A table where the user has no seat (seat 0)
            // counts as watched. Players show as seated over maximum, for example "4/9". The work
            // is synchronous, and a completed task is returned.
            Items = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(ModCommon.ActiveGameList.Values, t => new ActiveTableTabModel
            {
                GameBasic = t.objGameTablesViewModel,
                TotalPlayers = t.SeatedPlayers + "/" + t.objGameTablesViewModel.Maxplayers,
                LevelTime = t.objGameTablesViewModel.LevelTime,
                IsWatcher = t.objGameTablesViewModel.MySeatNo == 0
            }));
            return Task.CompletedTask;
        }

        // A table opened or closed since the list was made: the page lists them again.
        public Task GetActiveTablesCount()
        {
            // Only the counts are compared, so if one table closes and another opens between
            // checks, the event is not raised.
            if (Items.Count != ModCommon.ActiveGameList.Count)
                UpdateActiveTableLobby?.Invoke();
            return Task.CompletedTask;
        }

        public void AddWatcherTourney(TournamentInfo ObjTourney)
        {
            // Any earlier entry for the same tournament is removed first, so adding it again does
            // not list it twice.
            CloseWatcherFromTable(ObjTourney.Tournamentid.ToString());
            WatcherItems.Add(new ActiveTableTabModel
            {
                GameBasic = new Table { IsTourney = true, TourneyID = ObjTourney.Tournamentid.ToString(), TableName = ObjTourney.TourName, GameID = ObjTourney.GameID.ToString(), tableid = ObjTourney.Tables?.Count > 0 ? ObjTourney.Tables[0].TableID : 0 },
                ShowStartDateTime = ObjTourney.StartAndTime,
                IsWatcher = true
            });
            UpdateActiveTableLobby?.Invoke();
        }

        // A watched tournament ("Tournamentid" or "Tournamentid-tableid") leaves the Watcher tab.
        public void CloseWatcherFromTable(string TableId)
        {
            // Loops over a copy because RemoveWatcherTourney removes from WatcherItems, and
            // changing a list while enumerating it throws. An id such as "12-3" matches the entry
            // of tournament 12 whose table is 3; a plain "12" matches any entry of tournament 12.
            foreach (var ObjItem in System.Linq.Enumerable.ToList(WatcherItems))
                if (ObjItem.Tournamentid == TableId || ObjItem.Tournamentid + "-" + ObjItem.tableid == TableId)
                    RemoveWatcherTourney(ObjItem);
        }

        // A closed item leaves its tab (an open table has left ModCommon.ActiveGameList by then).
        public void RemoveWatcherTourney(ActiveTableTabModel ObjItem)
        {
            WatcherItems.Remove(ObjItem);
            // The event is raised even when the item was not in the list.
            UpdateActiveTableLobby?.Invoke();
        }

        // One open table or watched tournament on the active tables page (a watcher, without a seat, gets the close icon).
        public class ActiveTableTabModel : GameTableData
        {
            public bool IsTable => !GameBasic.IsTourney;
            public bool IsTourney => GameBasic.IsTourney;
            public bool IsWatcher { get; set; }
            public int tableid => GameBasic.tableid;
            public string Tournamentid => GameBasic.TourneyID;
            public string DisplayTableName => GameBasic.TableName;
            /// <summary>
            /// Both name properties read the same TableName.
            /// </summary>
            public string DisplayTournamentName => GameBasic.TableName;
            public string Blinds => GameBasic.Blinds;
            /// <summary>
            /// Runs the game-type converter by hand on the game id. Its result is cast to string,
            /// so any other result type throws here.
            /// </summary>
            public string ShowGameType => (string)new GameIDToGameTypeIconConverter().Convert(GameBasic.GameID, null, null, null);
            public Xamarin.Forms.ImageSource ImageUrl => AnimationCLS.newrowbg;
            public string TotalPlayers { get; set; }
            public string LevelTime { get; set; }
            public string ShowStartDateTime { get; set; }
        }
    }
}
