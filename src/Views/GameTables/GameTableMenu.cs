/*
 * Handles the table's chat popup, the reconnect overlay, the exit popup, the slide menu and
 * switching between open tables, and it closes the table. Overlays (the reconnect view and the
 * menu) are created on first use, added to MainGridLayout spanning both rows, and afterwards only
 * shown or hidden. Popups are guarded by their IsPageOpen flag so each opens only once at a time.
 * Closing removes the table from ModCommon.ActiveGameList and the modal stack, refreshes the tab
 * bar and disposes the page, which closes its socket.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.Chat;
using ZenraVel.Views.Cashier;
using ZenraVel.Views.CocossharpGameTable.POPUPPAGES;
using ZenraVel.Views.GameTables.SubViews;
using ZenraVel.Views.Profile;

namespace ZenraVel.Views.GameTables
{
    // The table's chat, tab bar (lobby, open tables, close), slide menu, reconnect overlay and leaving the table.
    public partial class GameTable
    {
        /// <summary>
        /// Kept so OnCloseClicked can check whether the exit popup is still open.
        /// </summary>
        TableExitPopup ObjTableExitPopup;
        /// <summary>
        /// Created on first use by SliderOpenClose and reused afterwards.
        /// </summary>
        CSTGameTableMenuControl ObjMenuControl;
        /// <summary>
        /// Created on the first connection change and reused afterwards.
        /// </summary>
        CSTNoInternetView ObjNoInternetView;

        // The chat box keeps the table's lines from the start; the tab bar follows the open tables.
        void AddTableMenu()
        {
            // Created once per table, so the chat keeps its lines between openings.
            ObjChatBox = new ChatBox();
            ObjChatBox.ChatCommand += SendTableCommand;
            MultiTableTabBarView.AddMessaginCenterForTopCards();
            // Each time this page appears, the tab bar is asked to refresh, so it reflects the
            // tables open at that moment.
            Appearing += (sender, e) => MessagingCenter.Send((App)Application.Current, "UpdateTopCards");
            objGameTablesViewModel.NoInternetConnection += GameTable_NoInternetConnection;
        }

        // The table's socket dropped (true) or is back and joined again (false): the reconnect overlay shows or goes.
        void GameTable_NoInternetConnection(bool IsShow)
        {
            // The event can be raised from the socket's side, away from the UI thread, so the view
            // changes are made on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (ObjNoInternetView == null)
                    {
                        // "#99000000" is ARGB black with alpha 0x99 (153 of 255, about 60%), so
                        // the table stays faintly visible underneath.
                        ObjNoInternetView = new CSTNoInternetView { BackgroundColor = Color.FromHex("#99000000") };
                        Grid.SetRowSpan(ObjNoInternetView, 2);
                        // Added after the other views, so it draws above them.
                        MainGridLayout.Children.Add(ObjNoInternetView);
                    }
                    ObjNoInternetView.IsVisible = IsShow;
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error GameTable NoInternetConnection " + ex.Message);
                }
            });
        }

        void OnChatPopupClick()
        {
            try
            {
                // A tap while the chat is already open does nothing.
                if (ObjChatBox.IsPageOpen)
                    return;
                ObjChatBox.IsPageOpen = true;
                PopupNavigation.Instance.PushAsync(ObjChatBox);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable OnChatPopupClick " + ex.Message);
            }
        }

        void OnCloseClicked()
        {
            try
            {
                if (ObjTableExitPopup != null && ObjTableExitPopup.IsPageOpen)
                    return;
                ObjTableExitPopup = new TableExitPopup { IsInGame = objGameTablesViewModel.MySeatNo > 0 && ObjPlayerCards.PlayerCard1 != null, IsPageOpen = true };
                // Whatever the popup sends is passed to the server first, and the table is then
                // closed.
                ObjTableExitPopup.PopupCommand += (ObjCommand) => { SendTableCommand(ObjCommand); CloseGameTable(); };
                PopupNavigation.Instance.PushAsync(ObjTableExitPopup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable OnCloseClicked " + ex.Message);
            }
        }

        // The table leaves the open tables and the screen, and its socket closes.
        public void CloseGameTable()
        {
            try
            {
                // The key is the tableid string, the same key TabCardCommand looks up; a tourney's
                // ActiveTableID is not used here.
                ModCommon.ActiveGameList.Remove(objTable.tableid.ToString());
                if (ModCommon.ImplemultiTable.CurrentGameTable == this)
                    ModCommon.ImplemultiTable.CurrentGameTable = null;
                // The page is popped only when it is on the modal stack, since a table hidden by a
                // tab switch may not be.
                if (System.Linq.Enumerable.Contains(Navigation.ModalStack, this))
                    Navigation.PopModalAsync();
                MessagingCenter.Send((App)Application.Current, "UpdateTopCards");
                if (IsTourney)
                    MessagingCenter.Send((App)Application.Current, "RemoveTourneyWatcherTables", ActiveTableID); // a watched tournament leaves the Watcher tab
                // Disposing closes the socket, so it comes last, after the lists and the tab bar
                // have been updated.
                Dispose();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable CloseGameTable " + ex.Message);
            }
        }

        void LobbyClicked(object sender, EventArgs e)
        {
            try
            {
                // Only leaves the screen: there is no Dispose and no removal from ActiveGameList,
                // so the table stays open in the background.
                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable LobbyClicked " + ex.Message);
            }
        }

        // Another open table takes this one's place on the screen.
        async void TabCardCommand(int TableID)
        {
            try
            {
                // Tapping this table's own tab, or an id that is not among the open tables, does
                // nothing.
                if (TableID == objTable.tableid || !ModCommon.ActiveGameList.TryGetValue(TableID.ToString(), out GameTable ObjGameTable))
                    return;
                // The shared current table is switched before the navigation, so it already names
                // the table being shown.
                ModCommon.ImplemultiTable.CurrentGameTable = ObjGameTable;
                // The same INavigation is used for both the pop of this page and the push of the
                // other.
                INavigation ObjNavigation = Navigation;
                await ObjNavigation.PopModalAsync();
                await ObjNavigation.PushModalAsync(ObjGameTable);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable TabCardCommand " + ex.Message);
            }
        }

        // The slider icon opens the round menu; the watcher and the unseated get hand details and reload disabled.
        void SliderOpenClose()
        {
            try
            {
                if (ObjMenuControl == null)
                {
                    ObjMenuControl = new CSTGameTableMenuControl();
                    ObjMenuControl.OnNewSliderClicked += ObjMenuControl_OnNewSliderClicked;
                    Grid.SetRowSpan(ObjMenuControl, 2);
                    MainGridLayout.Children.Add(ObjMenuControl);
                }
                // A watcher is someone at a tourney table who holds no seat (MySeatNo 0).
                ObjMenuControl.IsTournamentWatcher(IsTourney && objGameTablesViewModel.MySeatNo == 0);
                ObjMenuControl.IsActiveThreshold(objGameTablesViewModel.MySeatNo > 0);
                ObjMenuControl.IsVisible = true;
                // The menu receives the current sit-out state, which decides how the menu shows
                // sit-out for me.
                ObjMenuControl.ShowHideMenuControl(true, ActionControl.IsPlayerSitout);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable SliderOpenClose " + ex.Message);
            }
        }

        void ObjMenuControl_OnNewSliderClicked(string MenuItem)
        {
            try
            {
                // "SliderClose" hides the menu and "Blank" is ignored; every other item collapses
                // the menu before acting, and an unknown item does nothing more.
                if (MenuItem == "SliderClose")
                    ObjMenuControl.IsVisible = false;
                if (MenuItem == "SliderClose" || MenuItem == "Blank")
                    return;
                ObjMenuControl.ShowHideMenuControl(false, ActionControl.IsPlayerSitout);
                switch (MenuItem)
                {
                    case "CREDIT":
                        // Passes my own seat with the PLAYER state, so the profile branch is
                        // skipped and RESERVESEAT is sent for my seat, which the server answers
                        // with the reload form.
                        PlayerControl_OnSeatHereClicked(objGameTablesViewModel.MySeatNo, PlayerState.PLAYER);
                        break;
                    case "SETTINGS":
                        PopupNavigation.Instance.PushAsync(new SettingPopup());
                        break;
                    case "STATS":
                        OpenOwnProfile();
                        break;
                    case "CASHIER":
                        Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                        break;
                    case "VISUALIZER":
                        PopupNavigation.Instance.PushAsync(new SelectHandForVisualizer());
                        break;
                    case "HANDHISTORY":
                        PopupNavigation.Instance.PushAsync(new PlayerHandHistory { TableId = objTable.tableid });
                        break;
                    case "INFO":
                        if (IsTourney)
                            ShowTourneyInfo();
                        else
                            ShowTableInfo();
                        break;
                    case "SITOUT":
                        SendTableCommand(new[] { ActionControl.IsPlayerSitout ? "BACK" : "SITOUT", App.objMainUserViewModel.UserEmail });
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable OnNewSliderClicked " + ex.Message);
            }
        }

        // INFO at a cash table: it becomes the table in play, its values come from the server, and GameTableInfoPopup shows them.
        async void ShowTableInfo()
        {
            try
            {
                // Sets the app-wide table and game before the fetch; a non-numeric GameID throws
                // and is only logged.
                App.BroadcastMessage.StartGamePlay.TableID = objTable.tableid;
                App.currentGameId = (GameType)Convert.ToInt32(objTable.GameID);
                // If the details cannot be fetched, an alert is shown and the info popup does not
                // open.
                if (!await App.TableInfoPopupVM.GetTableDetails(objTable.tableid, (int)App.currentGameId))
                {
                    await App.AlertPopup.ShowAlert("Alert", "Unable to connect to server!", Constants.AppEnums.AlertButtonType.Ok);
                    return;
                }
                await PopupNavigation.Instance.PushAsync(new GameTableInfoPopup { BindingContext = App.TableInfoPopupVM });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable ShowTableInfo " + ex.Message);
            }
        }
    }
}
