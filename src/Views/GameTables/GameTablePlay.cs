using System;
using System.Globalization;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.GameTables.SubViews;

namespace ZenraVel.Views.GameTables
{
    // Playing the hand: my turn's buttons and bet bar, the pre-play choice, the action panels and the hand's result.
    public partial class GameTable
    {
        /// <summary>
        /// Each call adds the handlers again, so calling this twice runs every command's handling
        /// twice.
        /// </summary>
        void AddPlayActions()
        {
            objBaseGameTableAction.UpdatePlayerControl += PlayerActionButton.NotifyPlayerControl;
            objBaseGameTablePrePlayeAction.UpdatePlayerControl += PlayerPrePlayButton.NotifyPlayerControl;
            objGameTablesViewModel.UpdateGameTableAllCommands += ObjBaseGameTableAction_UpdatePlayerControl;
        }

        // MOVEPLAYERACTION\t<seat>\t<actions>\t<amounts>\t<pot>\t<pre-flop>\t<big blind>\t<my chips>: on my turn, a pre-play choice
        // that still fits is sent at once, else the buttons and the bet bar show. WINNINGTEXT\t<seat>\t<amount>\t<text>: the result.
        private Task ObjBaseGameTableAction_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                string[] d = e.objCommandDetails;
                if (e.command == "WINNINGTEXT")
                {
                    // The hand is over, so the pre-play panel is hidden and its stored choice
                    // cleared before the next MOVEPLAYERACTION reads it.
                    objBaseGameTablePrePlayeAction.NotifyPlayerControl(0, "HIDEPREPLAY", new[] { "" });
                    PlayerPrePlayButton.ClearPrePlay();
                    ActionControl.WinningText = d[2];
                    if (!ActionControl.IsPlayerSitout && (ActionControl.ControlPNLType == GameActionPanel.HIDEPANEL || ActionControl.ControlPNLType == GameActionPanel.WININGPANEL))
                        ActionControl.ControlPNLType = GameActionPanel.WININGPANEL;
                }
                // ACTIONPANEL\t<seat>\t<panel>\t<text>: the server's panel (post blinds, run it twice, wait list and my rank in it).
                if (e.command == "ACTIONPANEL")
                {
                    // The panel text is optional; without field 2 it is empty.
                    ActionControl.JoinWaitListText = d.Length > 2 ? d[2] : "";
                    // An unknown panel name makes Enum.Parse throw; that is logged below, and the
                    // panel stays as it was while the text above has already changed.
                    ActionControl.ControlPNLType = (GameActionPanel)Enum.Parse(typeof(GameActionPanel), d[1]);
                }
                if ((e.command == "CALLOUT" || e.command == "HIDECARDSFOLD") && e.playerSeatNo == objGameTablesViewModel.MySeatNo)
                    ObjPlayerCards.IsSelected = false; // my turn ended: the tab's bell stops
                bool IsMySeatEmptied = e.command == "EMPTYSEAT" && e.playerSeatNo == objGameTablesViewModel.MySeatNo;
                if (e.command == "WINNINGTEXT" || IsMySeatEmptied) // the hand is over for me: my turn's buttons go
                {
                    objBaseGameTableAction.NotifyPlayerControl(0, "HIDECONTROL", new[] { "" });
                    ShowHideBetBar(false);
                    ObjPlayerCards.IsSelected = false;
                }
                if (IsMySeatEmptied) // my seat is gone (a tournament's end): my cards with it
                    ObjPlayerCards.ClearCards();
                // Everything below is for my own turn only.
                if (e.command != "MOVEPLAYERACTION" || e.playerSeatNo != objGameTablesViewModel.MySeatNo)
                    return Task.CompletedTask;
                // A winning panel left from the last hand closes when my new turn starts.
                if (ActionControl.ControlPNLType == GameActionPanel.WININGPANEL)
                    ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                IsActionTaken = false;
                objBaseGameTablePrePlayeAction.NotifyPlayerControl(0, "HIDEPREPLAY", new[] { "" });
                // The choice is read and then cleared, so it applies to this turn only.
                string PrePlay = PlayerPrePlayButton.PrePlayAction;
                PlayerPrePlayButton.ClearPrePlay();
                // "K" in the actions field means a check is possible.
                bool CanCheck = d[1].Contains("K");
                // Only the first of the comma-separated amounts is the call, e.g. "20,40,1000"
                // gives "20".
                string CallAmount = d[2].Split(',')[0];
                // CHECKFOLD checks if it can, else folds; CHECKCALL and CALLANY check whenever a
                // check is possible.
                if (PrePlay == "CHECKFOLD" || (PrePlay == "CHECKCALL" && CanCheck) || (PrePlay == "CALLANY" && CanCheck))
                    SendTableCommand(new[] { CanCheck ? "CHECK" : "FOLD", App.objMainUserViewModel.UserEmail });
                else if (PrePlay == "CALLANY" || (PrePlay == "CHECKCALL" && Convert.ToDouble(CallAmount, CultureInfo.InvariantCulture) == PlayerPrePlayButton.PrePlayAmount))
                    SendTableCommand(new[] { "CALL", App.objMainUserViewModel.UserEmail });
                else
                {
                    objBaseGameTableAction.NotifyPlayerControl(e.playerSeatNo, "MOVEPLAYERACTION", d);
                    BetBar.ChangeBetBarValues(d[1], d[2], d[3], Convert.ToBoolean(d[4]), Convert.ToDouble(d[5], CultureInfo.InvariantCulture), objTable.StakeType, d[6]);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable ActionCommand " + e.command + " " + ex.Message);
            }
            return Task.CompletedTask;
        }

        void BetBar_OnBetbarValueChange(string ActionType, float ActionValue)
        {
            PlayerActionButton.SetBetRaiseValue(ActionValue);
        }

        // An action button: a fold when a check is possible asks first; else the action goes to the server and my turn ends.
        void OnButtonClickEvent(string ButtonType, double ButtonValue)
        {
            try
            {
                // A fold while a check is possible asks first; nothing is sent until the popup
                // answers, and its choice goes with value 0.
                if (ButtonType == "FOLD" && PlayerActionButton.ActionType.Contains("K"))
                {
                    var ObjFoldCheckPopup = new FoldCheckPopup();
                    ObjFoldCheckPopup.PopupCommand += ObjCommand => SendAction(ObjCommand[0], 0);
                    PopupNavigation.Instance.PushAsync(ObjFoldCheckPopup);
                    return;
                }
                SendAction(ButtonType, ButtonValue);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable OnButtonClickEvent " + ex.Message);
            }
        }

        void SendAction(string ButtonType, double ButtonValue)
        {
            IsActionTaken = true;
            objBaseGameTableAction.NotifyPlayerControl(0, "HIDECONTROL", new[] { "" });
            ShowHideBetBar(false);
            // The invariant culture keeps a "." in the value whatever the device locale, e.g. 12.5
            // goes as "12.5", not "12,5".
            SendTableCommand(new[] { ButtonType, App.objMainUserViewModel.UserEmail, ButtonValue.ToString(CultureInfo.InvariantCulture) });
        }

        // A panel's button (BACK, STANDUP, SITBACK, SHOW, MUCK, SITOUT, ...) goes to the server by its type; the panel closes.
        void ActionControl_OnButtonClickEvent(string ButtonType, double ButtonValue)
        {
            try
            {
                // |= keeps isStandup once set; no other button clears it.
                objGameTablesViewModel.isStandup |= ButtonType == "STANDUP";
                SendTableCommand(new[] { ButtonType, App.objMainUserViewModel.UserEmail });
                // The panel closes only after the send; if the send throws, it stays open.
                ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable ActionControl_OnButtonClickEvent " + ex.Message);
            }
        }

        void ShowMuckButtons()
        {
            ActionControl.ControlPNLType = GameActionPanel.SHOWMUCKPANEL;
        }
    }
}
