/*
 * Joins a lobby game table after a chain of checks, and drives the game-type tabs and sort buttons
 * that filter and reorder the lobby list. A join runs from OnTapOpenGameTable (open-table limit
 * via SetOpenTableLimit, optional location gate, optional password popup) into
 * GetProtectedCommand, which posts the join request, reads the server's result flag, builds the
 * game data and, on Android, may run a FIDO login before OpenGameTable. The page's IsTapped and
 * vm.IsBusy flags, ModCommon.IsActiveTableCall and ModCommon's static coordinates and table
 * settings are shared across these steps. Tab handlers all go through SetGameType, which updates
 * view-model selection state, sets LobbyFilters.GameType and reloads through LoadLobbydata. The
 * two sort handlers reorder the already loaded ring-game tables.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Lobby;
using Rg.Plugins.Popup.Services;
using ZenraVel.Views.CommanPages;
using Xamarin.Essentials;
using Plugin.Permissions;

namespace ZenraVel.Views.Lobby
{
    public partial class NewGameLobby : ContentPage
    {
        #region Common Methods
        /// <summary>
        /// Entry point for joining the table in ObjLobbyData. Every path that ends the attempt
        /// early clears IsTapped, so a later tap can start again. A passing attempt ends in
        /// GetProtectedCommand, either right away or from the password popup's callback.
        /// </summary>
        public async Task OnTapOpenGameTable()
        {
            try
            {
                // The table id is passed as a string because ActiveGameList is keyed by string
                // ids. If the limit check fails, the attempt ends in the else branch below.
                if (SetOpenTableLimit(ObjLobbyData.tableid.ToString()))
                {
                    // Location is gathered only for tables flagged IsGPSEnable. Other tables go
                    // straight to the password step.
                    if (ObjLobbyData.IsGPSEnable)
                    {
                        // The platform GPS service is resolved and the device location setting is
                        // read before any permission prompt. The result is only acted on after the
                        // runtime permission check.
                        IGPSPermission GPS = DependencyService.Get<IGPSPermission>();
                        bool IsDeviceGPSIsEnable = GPS.IsLocationEnabled();

                        // The runtime permission check is skipped on iOS. There, only the device
                        // GPS setting and the geolocation call below gate the join.
                        if (Device.RuntimePlatform != Device.iOS)
                        {
                            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Location);

                            // Any status other than Granted ends this attempt, even after
                            // requesting permission. The user must tap again once permission has
                            // been given.
                            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                // Denied shows the GPS popup with its first argument true. Any
                                // other non-granted status asks the OS for location permission
                                // instead.
                                if (status == Plugin.Permissions.Abstractions.PermissionStatus.Denied)
                                {
                                    await PopupNavigation.Instance.PushAsync(new GPSPopup(true, false));
                                }
                                else
                                    await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Location);

                                IsTapped = false;
                                return;
                            }
                        }

                        // With permission in place but device location services off, the popup is
                        // shown with its first argument false.
                        if (!IsDeviceGPSIsEnable)
                        {                            
                            await PopupNavigation.Instance.PushAsync(new GPSPopup(false, false));
                            IsTapped = false;
                            return;
                        }

                        // The busy indicator is set before the location lookup, which can take up
                        // to the 10 second timeout below.
                        vm.IsBusy = true;

                        // Asks for a best-accuracy fix and waits at most 10 seconds. The
                        // coordinates are stored as strings in ModCommon statics for later use.
                        var location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(10)));
                        if (location != null)
                        {
                            ModCommon.MYLATITUDE = location.Latitude.ToString();
                            ModCommon.MYLONGITUDE = location.Longitude.ToString();
                        }
                        else
                        {
                            // With no fix, the coordinates are reset to "0.0" and the join is
                            // abandoned rather than sent without a location.
                            ModCommon.MYLATITUDE = "0.0";
                            ModCommon.MYLONGITUDE = "0.0";
                            vm.IsBusy = IsTapped = false;
                            return;
                        }
                    }
                    // A password table shows PasswordProtectedPanel with the expected password.
                    // The panel reports the outcome through ProtectedTableCommand.
                    if (ObjLobbyData.IsPassword)
                    {
                        var ShowPasswordProtectedPanelPage = new PasswordProtectedPanel(ObjLobbyData.Password);
                        // The subscription must be made before the popup is pushed, so that the
                        // panel's result reaches GetProtectedCommand.
                        ShowPasswordProtectedPanelPage.ProtectedTableCommand += GetProtectedCommand;
                        await PopupNavigation.Instance.PushAsync(ShowPasswordProtectedPanelPage);
                    }
                    else
                    {
                        // Tables without a password skip the popup and continue as if the password
                        // check passed.
                        GetProtectedCommand(true);
                    }

                }
                else
                {
                    // The open-table limit was reached. Any open popup is closed and a toast shows
                    // MaxTableOpenCount, e.g. "You can play 3 tables at a time!!!" when the limit
                    // is 3.
                    IsTapped = false;
                    await ModCommon.ClosePopupPage();
                    CustomToast.LongMessage("You can play " + ModCommon.MaxTableOpenCount + " tables at a time!!!");
                }
            }
            catch (Exception ex)
            {
                // Any failure in the checks above ends the attempt, closes any popup and is only
                // traced, not shown to the user.
                IsTapped = false;
                await ModCommon.ClosePopupPage();
                ModCommon.TraceLog("Error Lobby-Handle_ItemTapped [INNER]" + ex.Message);
            }
        }

        /// <summary>
        /// Continues a join after the password step. false ends the attempt; true sends the join
        /// request. The request work is queued with Device.BeginInvokeOnMainThread, so this method
        /// returns before the request finishes.
        /// </summary>
        private async Task GetProtectedCommand(bool IsPasswordOK)
        {
            try
            {
                // A wrong or cancelled password resets the tap flag and closes the popup without
                // contacting the server.
                if (!IsPasswordOK)
                {
                    IsTapped = false;
                    await ModCommon.ClosePopupPage();
                    return;
                }

                // Busy is set here so the indicator shows while the queued main-thread work waits
                // to run.
                vm.IsBusy = true;

                // All network and UI work below runs on the main thread. Its exceptions are
                // handled by the inner catch, not by this method's catch.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Without an internet connection the join stops quietly, with no toast, after
                    // clearing busy and the tap flag.
                    if (!await ModCommon.IsInternetConnected())
                    { vm.IsBusy = IsTapped = false; return; }
                    try
                    {
                        // The existing web socket is closed first, then the SignalR connection is
                        // rebuilt. If reconnecting fails, the join stops.
                        await ModCommon.WebSocketCloseSocketFromClient();
                        if (!ModCommon.ConnectWithReconnectSignalR())
                        {
                            vm.IsBusy = false;
                            return;
                        }
                        var Biometric = DependencyService.Get<IBiometric>();
                        // IsActiveTableCall is a process-wide guard. While one join request is in
                        // flight, a second one is refused with a toast instead of being sent.
                        if (ModCommon.IsActiveTableCall)
                        {
                            (App.Current.MainPage).DisplayToastAsync("Your previous request being processing.", 2500);
                            vm.IsBusy = IsTapped = false;
                            return;
                        }
                        // The guard is set just before the request. Each failure path below clears
                        // it again so later joins are not blocked.
                        ModCommon.IsActiveTableCall = true;

                        // Posts JsonStringConverter.JoinTableObject to TableLimitURL. The response
                        // body is compared to a sentinel before it is parsed.
                        var result = await ModCommon.PostWithJson(ModCommon.TableLimitURL, JsonStringConverter.JoinTableObject);
                        // NoResponseFromServer is the value PostWithJson's result is matched
                        // against for a missing reply. It is handled before deserializing so the
                        // sentinel is never parsed as JSON.
                        if (result == ModCommon.NoResponseFromServer)
                        {
                            vm.IsBusy = IsTapped = false;
                            ModCommon.IsActiveTableCall = false;
                            (App.Current.MainPage).DisplayToastAsync(ModCommon.NoResponseText, 2500);

                            return;
                        }
                        // A response that deserializes to null is reported with the ServerError
                        // toast in the else branch below.
                        JoinTable RootObj = ModCommon.DeserializeObject<JoinTable>(result);
                        if (RootObj != null)
                        {
                            // ResultFlag 1 is the only success value. Any other flag clears the
                            // state and shows a toast chosen by the switch below.
                            if (RootObj.ResultFlag == 1)
                            {
                                // Only when no tables are already open and the server sends
                                // DefaultPobox is that value converted to a double and stored in
                                // ModCommon.POBox.
                                if (ModCommon.ActiveGameList.Count == 0)
                                {
                                    if (RootObj.DefaultPobox == null)
                                    {
                                        ModCommon.IsNewTable = true;
                                    }
                                    else
                                    {
                                        ModCommon.IsNewTable = false;
                                        ModCommon.POBox = Convert.ToDouble(RootObj.DefaultPobox);
                                    }
                                }
                                else
                                {
                                    ModCommon.IsNewTable = true;
                                }
                                ModCommon.IsNewTable = true;

                                // TimingDifferance is optional. When present it is stored as a
                                // 64-bit integer in TableTimeDiffer; otherwise the previous value
                                // is kept.
                                if (RootObj.TimingDifferance != null)
                                {
                                    ModCommon.TableTimeDiffer = Convert.ToInt64(RootObj.TimingDifferance);
                                }

                                // Builds the game settings from the lobby row, then overlays the
                                // straddle options from the join response.
                                var ObjGameData = ModCommon.SetTableGameValues(ObjLobbyData);
                                // Straddle is on only if the response carries a Straddle value
                                // equal to IsReturnFlag.True. A missing value counts as off.
                                ObjGameData.GameBasic.IsStraddleBet = (RootObj.Straddle != null && RootObj.Straddle == (int)IsReturnFlag.True);
                                // Must-straddle needs both flags. For example, Straddle equal to
                                // IsReturnFlag.True with MustStraddle null gives IsStraddleBet
                                // true and IsMustStraddleBet false.
                                ObjGameData.GameBasic.IsMustStraddleBet = (RootObj.Straddle != null && RootObj.Straddle == (int)IsReturnFlag.True && RootObj.MustStraddle != null && RootObj.MustStraddle == (int)IsReturnFlag.True);
                                ObjGameData.GameBasic.IsGuestUser = false;

                                if (Device.RuntimePlatform == Device.iOS && ModCommon.IsFIDOComplete)
                                {
                                }
                                else if (Device.RuntimePlatform == Device.Android)
                                {
                                    // On Android, completion is reset for each join, so a FIDO
                                    // login from an earlier table does not carry over.
                                    ModCommon.IsFIDOComplete = false;
                                    if (Configurations.IsFIDOEnableAndroid)
                                    {
                                        // FIDO login needs both POTClientID and LocationType from
                                        // the server. If either is missing, the join is refused
                                        // with a toast.
                                        if (RootObj.POTClientID == null || RootObj.LocationType == null)
                                        {
                                            vm.IsBusy = IsTapped = ModCommon.IsActiveTableCall = false;
                                            await ModCommon.ClosePopupPage();
                                            await (App.Current.MainPage).DisplayToastAsync("Can't join this table.");
                                            return;
                                        }

                                        // The server's client id is stored in Configurations
                                        // before LoginWithFIDO runs.
                                        Configurations.POTClientID = Convert.ToInt32(RootObj.POTClientID);
                                        // A true result from LoginWithFIDO goes to FIDOLoginFail
                                        // without opening the table. A false result marks FIDO as
                                        // complete.
                                        if (await LoginWithFIDO(ObjGameData))
                                        {
                                            vm.IsBusy = false;
                                            FIDOLoginFail();
                                        }
                                        else
                                        {
                                            ModCommon.IsFIDOComplete = true;
                                        }
                                    }
                                }
                                else
                                {
                                    ModCommon.IsFIDOComplete = true;
                                }
                                // The table opens when FIDO is complete or when Android FIDO is
                                // turned off in Configurations. On Android with FIDO on but not
                                // completed, nothing is opened here.
                                if (ModCommon.IsFIDOComplete || !Configurations.IsFIDOEnableAndroid)
                                    OpenGameTable(ObjGameData);
                            }
                            else
                            {
                                // Every non-success flag first clears busy, the tap flag and the
                                // request guard, and closes any popup. Only then is the message
                                // shown.
                                vm.IsBusy = IsTapped = ModCommon.IsActiveTableCall = false;
                                await ModCommon.ClosePopupPage();
                                // Maps the server's refusal code to a message: 0 internal error, 2
                                // table not available, 3 player does not exist, 4 table not
                                // allowed at the player's location. Any other value shows a
                                // generic refusal.
                                switch (RootObj.ResultFlag)
                                {
                                    case 0:
                                        (App.Current.MainPage).DisplayToastAsync("Login failed due to internal server error!!!");
                                        break;
                                    case 2:
                                        (App.Current.MainPage).DisplayToastAsync("Table not available");
                                        break;
                                    case 3:
                                        (App.Current.MainPage).DisplayToastAsync("Player not exist");
                                        break;
                                    case 4:
                                        (App.Current.MainPage).DisplayToastAsync("Table not available for player location");
                                        break;
                                    default:
                                        (App.Current.MainPage).DisplayToastAsync("You can not join this table!!!");
                                        break;
                                }
                            }

                        }
                        else
                        {
                            // A null result after deserializing clears the same state as the other
                            // failures and shows ModCommon.ServerError.
                            vm.IsBusy = IsTapped = false;
                            ModCommon.IsActiveTableCall = false;
                            await ModCommon.ClosePopupPage();
                            (App.Current.MainPage).DisplayToastAsync(ModCommon.ServerError);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception during the request clears all three flags, so neither the
                        // tap nor the request guard stays locked.
                        IsTapped = false;
                        vm.IsBusy = false;
                        ModCommon.IsActiveTableCall = false;
                        await ModCommon.ClosePopupPage();
                        ModCommon.TraceLog("Error Gameprovider-Handle_ItemTapped {" + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                // Only exceptions raised before the main-thread work is queued reach this catch.
                // It clears just the tap flag.
                IsTapped = false;
                ModCommon.TraceLog("Error Lobby-GetProtectedCommand " + ex.Message);
            }
        }

        /// <summary>
        /// Returns whether the table may be opened under ModCommon.MaxTableOpenCount. A table that
        /// is already open always passes, so reopening it is not counted twice.
        /// </summary>
        public bool SetOpenTableLimit(string TableId)
        {
            try
            {
                // Example with MaxTableOpenCount 3: two open tables and a new id gives true; three
                // open tables and a new id gives false; three open tables that include this id
                // gives true.
                if (!ModCommon.ActiveGameList.ContainsKey(TableId))
                {
                    if (ModCommon.ActiveGameList.Count >= ModCommon.MaxTableOpenCount)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // When the check throws, the error is traced and the method falls through to
                // return true, so the open is allowed.
                ModCommon.TraceLog(string.Format("GameTable - SetTableLimit {0} {1}", ex.Message, ex.StackTrace));
            }
            return true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Applies one lobby tab. For a game tab, that tab's flag and "On" image are set, all other
        /// game tabs and the filter flag are cleared, the matching LobbyFilters code and tab method
        /// are set, and the list is reloaded.
        /// </summary>
        public void SetGameType(string FilterType)
        {
            try
            {
                // Each case only changes state when its tab is not already selected. A repeat tap
                // skips the block but still reloads through the check after the switch.
                switch (FilterType)
                {
                    case "ALL":
                        if (!vm.BtnAllSelected)
                        {
                            vm.BtnAllSelected = true;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;
                            vm.ImageAllSource = "GameLobbyBtnAllOn";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            // "ALL" maps to filter code "AT" and SetGameType. The other tabs map
                            // to "TX", "OH", "HILO", "5CARD", "6CARD" and "7CARD" with their own
                            // LobbyFilters tab methods.
                            LobbyFilters.GameType = "AT";
                            LobbyFilters.SetGameType();
                        }
                        break;
                    case "TEXAS":
                        if (!vm.BtnTexasSelected)
                        {
                            vm.BtnTexasSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;
                            vm.ImageTexasSource = "GameLobbyBtnTexasOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "TX";
                            LobbyFilters.SetTexasTab();
                        }
                        break;
                    case "PLO":
                        if (!vm.BtnPLOSelected)
                        {
                            vm.BtnPLOSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;
                            vm.ImagePLOSource = "GameLobbyBtnPLOOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "OH";
                            LobbyFilters.SetOmahaTab();
                        }
                        break;
                    case "HILO":
                        if (!vm.BtnHiLoSelected)
                        {
                            vm.BtnHiLoSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;
                            vm.ImageHILOSource = "GameLobbyBtnHILOOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";

                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "HILO";
                            LobbyFilters.SetOmahaHILOTab();
                        }
                        break;
                    case "5CARD":
                        if (!vm.Btn5CardsSelected)
                        {
                            vm.Btn5CardsSelected = true; 
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "5CARD";
                            LobbyFilters.SetOmaha5CardTab();
                        }
                        break;
                    case "6CARD":
                        if (!vm.Btn6CardsSelected)
                        {
                            vm.Btn6CardsSelected = true;
                            vm.Btn7CardsSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOn";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            LobbyFilters.GameType = "6CARD";
                            LobbyFilters.SetOmaha6CardTab();
                        }
                        break;
                    case "7CARD":
                        if (!vm.Btn7CardsSelected)
                        {
                            vm.Btn7CardsSelected = true;
                            vm.Btn6CardsSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOn";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            LobbyFilters.GameType = "7CARD";
                            LobbyFilters.SetOmaha7CardTab();
                        }
                        break;
                    // The filter tab opens the filter panel and background frame and hides both
                    // menus. It leaves the game-tab selection and images unchanged.
                    case "FILTER":
                        if (!vm.BtnFilterSelected)
                        {
                            vm.BtnFilterSelected = true;
                            vm.IsFilterVisible = true;
                            vm.IsBGFrameVisible = true;
                            vm.IsMenuVisible = false;
                            vm.IsIPhoneMenuVisible = false;
                        }
                        break;
                }
                // Every value except "FILTER" reloads the lobby, including a repeat tap and an
                // unknown value that matched no case.
                if (FilterType != "FILTER")
                {
                    LoadLobbydata();
                }
            }
            catch(Exception ex)
            {
                // Errors while switching tabs are traced and swallowed. The earlier view-model
                // changes stay as they were set.
                ModCommon.TraceLog(string.Format("Hand Replayer SetHandFilterType() {0} {1}", ex.Message, ex.StackTrace));
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Each tab handler only passes its fixed key to SetGameType. The keys must match the
        /// switch cases there exactly.
        /// </summary>
        private void OnTabAll_Tapped(object sender, EventArgs e)
        {
            SetGameType("ALL");
        }
        private void OnTabTexas_Tapped(object sender, EventArgs e)
        {
            SetGameType("TEXAS");
        }
        private void OnTabPLO_Tapped(object sender, EventArgs e)
        {
            SetGameType("PLO");
        }
        private void OnTabHILO_Tapped(object sender, EventArgs e)
        {
            SetGameType("HILO");
        }
        private void OnTab5Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("5CARD");
        }
        private void OnTab6Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("6CARD");
        }
        private void OnTab7Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("7CARD");
        }
        private void OnTabFilter_Tapped(object sender, EventArgs e)
        {
            SetGameType("FILTER");
        }
        #endregion
        #region Data Management

        /// <summary>
        /// Because this method is async void, callers such as SetGameType do not wait for it. All
        /// of its errors must be handled inside.
        /// </summary>
        public async void LoadLobbydata()
        {
            try
            {
                vm.IsShowNoDataFoundIcon = false;
                vm.IsBusy = true;
                // Fetches the tables for the current LobbyFilters settings and stores them in
                // ObjLobbyTables. SetDataToList then pushes them to the list.
                ObjLobbyTables = await vm.GetLobbyTables();
                SetDataToList();
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                ModCommon.TraceLog("Error Lobby-LoadLobbydata " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Toggles buy-in sorting on each tap: the first tap sorts ascending and the next sorts
        /// descending. The order is by Max_Limit converted to double, so "50" sorts before "100".
        /// </summary>
        public void OnBuyInAscDescTap(object sender, EventArgs e)
        {
            try
            {
                if (!isBuyInAscDscClicked)
                {
                    isBuyInAscDscClicked = true;
                    // ItemsSource is cleared before the new list is assigned, so the list view
                    // always rebinds to the freshly sorted copy.
                    GameTableList.ItemsSource = null;
                    // Sorting works on a new list built from ObjLobbyTables.RingGameTables. The
                    // loaded data keeps its original order for the next toggle.
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
                else
                {
                    isBuyInAscDscClicked = false;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }

            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Toggles blind sorting the same way, by BigBlind converted to double. Its flag is
        /// separate from the buy-in flag, so each button keeps its own direction.
        /// </summary>
        public void OnBlindAscDescTap(object sender, EventArgs e)
        {
            try
            {
                if (!isBlindsAscDscClicked)
                {
                    isBlindsAscDscClicked = true;
                    GameTableList.ItemsSource = null;
                    // For example, BigBlind values "10", "2" and "5" sort to 2, 5, 10 on the first
                    // tap and to 10, 5, 2 on the next.
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.BigBlind)).ToList();
                }
                else
                {
                    isBlindsAscDscClicked = false;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.BigBlind)).ToList();
                }

            }
            catch (Exception ex)
            { }

        }
    }
}
