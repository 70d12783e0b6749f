namespace ZenraVel.Views.GameTables {
    public partial class GameTable : Xamarin.Forms.ContentPage, System.IDisposable {
        /// <summary>
        /// Every seat command goes first to the seat views, then to my table's own handling. The
        /// two separate try blocks let the second part run even if the first fails.
        /// </summary>
        private System.Threading.Tasks.Task ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl(CmdEventArgs e) {
            try {
                try {
                    objBaseGameTable?.NotifyPlayerControl(e.playerSeatNo, e.command, e.objCommandDetails);
                    switch (e.playerSeatNo) {
                    case 1:
                        _ = Player1.OBJPlayerModel.PlayerName;
                        break;
                    case 2:
                        _ = Player2.OBJPlayerModel.PlayerName;
                        break;
                    case 3:
                        _ = Player3.OBJPlayerModel.PlayerName;
                        break;
                    case 4:
                        _ = Player4.OBJPlayerModel.PlayerName;
                        break;
                    case 5:
                        _ = Player5.OBJPlayerModel.PlayerName;
                        break;
                    case 6:
                        _ = Player6.OBJPlayerModel.PlayerName;
                        break;
                    case 7:
                        _ = Player7.OBJPlayerModel.PlayerName;
                        break;
                    case 8:
                        _ = Player8.OBJPlayerModel.PlayerName;
                        break;
                    case 9:
                        _ = Player9.OBJPlayerModel.PlayerName;
                        break;
                    case 10:
                        _ = Player10.OBJPlayerModel.PlayerName;
                        break;
                    }
                } catch (System.Exception ex) {
                    ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GameTableNew -  OnSetToSinglePlayerAction " + ex.Message + ex.StackTrace);
                }
                // Runs whether or not the forwarding above failed.
                try {
                    switch (e.command) {
                    case "SETDETAILS":
                        // SETDETAILS fields: 5 dealer flag (any seat), 7 my cards, 8 my sit-out
                        // flag (my seat only).
                        if (objGameTablesViewModel.MySeatNo == e.playerSeatNo) {
                            // An open credit form closes once my seat's details arrive.
                            if (ObjTableCreditForm != null && ObjTableCreditForm.IsPageOpen) {
                                ObjTableCreditForm.AutoCloseForm();
                            }
                            try {
                                // Cards are space-separated. A first card containing -1 or -2
                                // clears my cards instead of setting them.
                                string[] cards = e.objCommandDetails[7].Split(' ', System.StringSplitOptions.None);
                                if (!cards[0].Contains("-1") && !cards[0].Contains("-2")) {
                                    ObjPlayerCards.PlayerCard1 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(cards[0]));
                                    ObjPlayerCards.PlayerCard2 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(cards[1]));
                                    // Hold'em takes 2 cards, the Omaha tables 4, and the 5, 6 and
                                    // 7 card tables one more each. Too few entries throw, leaving
                                    // the cards set so far.
                                    if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7) {
                                        ObjPlayerCards.PlayerCard3 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(cards[2]));
                                        ObjPlayerCards.PlayerCard4 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(cards[3]));
                                        if (IsOmahaTable5) {
                                            ObjPlayerCards.PlayerCard5 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(cards[4]));
                                        }
                                        if (IsOmahaTable6) {
                                            ObjPlayerCards.PlayerCard5 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(cards[4]));
                                            ObjPlayerCards.PlayerCard6 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(cards[5]));
                                        } else if (IsOmahaTable7) {
                                            ObjPlayerCards.PlayerCard5 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(cards[4]));
                                            ObjPlayerCards.PlayerCard6 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(cards[5]));
                                            ObjPlayerCards.PlayerCard7 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(cards[6]));
                                        }
                                    }
                                    // A new record each time. cards[0] goes to MyCard1, cards[1]
                                    // to MyCard4, cards[2] to MyCard2 and cards[3] to MyCard3.
                                    CurrentHandDeatials = new LastHandDetailsList();
                                    // The record's PlayerName holds the user's email.
                                    CurrentHandDeatials.PlayerName = App.objMainUserViewModel.UserEmail;
                                    CurrentHandDeatials.MyCard1 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(cards[0]));
                                    CurrentHandDeatials.MyCard4 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(cards[1]));
                                    if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7) {
                                        CurrentHandDeatials.MyCard2 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(cards[2]));
                                        CurrentHandDeatials.MyCard3 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(cards[3]));
                                        if (IsOmahaTable5) {
                                            CurrentHandDeatials.MyCard5 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(cards[4]));
                                        }
                                        if (IsOmahaTable6) {
                                            CurrentHandDeatials.MyCard5 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(cards[4]));
                                            CurrentHandDeatials.MyCard6 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(cards[5]));
                                        } else if (IsOmahaTable7) {
                                            CurrentHandDeatials.MyCard5 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(cards[4]));
                                            CurrentHandDeatials.MyCard6 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(cards[5]));
                                            CurrentHandDeatials.MyCard7 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(cards[6]));
                                        }
                                    }
                                } else {
                                    ObjPlayerCards.ClearCards();
                                }
                            } catch (System.Exception ex) {
                                ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GameTable -  SETDETAILS " + ex.Message + ex.StackTrace);
                            }
                            try {
                                if (System.Convert.ToBoolean(e.objCommandDetails[8])) {
                                    objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[]{""});
                                    ShowHideBetBar(false);
                                    ActionControl.IsPlayerSitout = true;
                                    ActionControl.ControlPNLType = ZenraVel.UtilityClasses.GameActionPanel.IAMBACKPANEL;
                                }
                            } catch (System.Exception ex) {
                                ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GameTable SETDETAILS " + ex.Message + ex.StackTrace);
                            }
                        }
                        try {
                            // The dealer chip moves to whichever seat has field 5 set; both paths
                            // leave the switch.
                            if (System.Convert.ToBoolean(e.objCommandDetails[5])) {
                                SetDealerChip(System.Convert.ToInt32(e.playerSeatNo));
                            }
                            break;
                        } catch (System.Exception ex) {
                            ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GameTable SETDETAILS " + ex.Message + ex.StackTrace);
                            break;
                        }
                    case "CALLOUT":
                        // On my own callout, the bottom menu closes only if it is showing.
                        if (objGameTablesViewModel.MySeatNo != e.playerSeatNo || !slideUp.IsVisible) {
                            break;
                        }
                        ShowBottomMenuAnimation(false);
                        break;
                    case "SETMYASEATNUMBER":
                        HideActionControlButtons();
                        if (objGameTablesViewModel.MySeatNo <= 0) {
                            break;
                        }
                        objGameTablesViewModel.SeatNoForReserve = -1;
                        ObjTableSettingPopup_OnButtonClickEvent("", 0d);
                        break;
                    case "MOVEPLAYERACTION":
                        try {
                            // While my cards are not highlighted, they are selected only when the
                            // turn is mine.
                            if (ObjPlayerCards != null && ObjPlayerCards.HighLightCard != ZenraVel.Models.GameTableCard.HIGHTLIGHT) {
                                ObjPlayerCards.IsSelected = objGameTablesViewModel.MySeatNo == e.playerSeatNo;
                            }
                            if (slideUp.IsVisible) {
                                ShowBottomMenuAnimation(false);
                            }
                            break;
                        } catch (System.Exception ex) {
                            ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GameTable -  MOVEPLAYERACTION " + ex.Message + ex.StackTrace);
                            break;
                        }
                    case "HIDECARDSFOLD":
                        if (objGameTablesViewModel.MySeatNo != e.playerSeatNo) {
                            break;
                        }
                        // My fold marks the action taken and hides both panels and the bet bar.
                        IsActionTaken = true;
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new[]{""});
                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[]{""});
                        ShowHideBetBar(false);
                        AddRemovePanGesture(true);
                        break;
                    // No seat check: any seat's PREPLAY hides my controls and hands fields 2 and 3
                    // to the pre-play panel.
                    case "PREPLAY":
                        IsActionTaken = true;
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new[]{""});
                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[]{""});
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "PREPLAY", new[]{e.objCommandDetails[2], e.objCommandDetails[3]});
                        ShowHideBetBar(false);
                        break;
                    // Everything else closes before the show/muck panel opens; field 2 is the
                    // other player's name.
                    case "SHOWMUCK":
                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[]{""});
                        ShowHideBetBar(false);
                        HideActionControlButtons();
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new[]{""});
                        ShowMuckOtherUserName = e.objCommandDetails[2];
                        ShowMuckButtons();
                        break;
                    case "CHAT":
                        try {
                            try {
                                // A muted player's chat is dropped; this break leaves the switch.
                                // If the lookup fails, it is logged and the chat still shows.
                                int playerId = GetPlayerComponent(e.playerSeatNo).PlayerId;
                                if (ZenraVel.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote.ContainsKey(playerId) && ZenraVel.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote[playerId].IsMutePlayer) {
                                    break;
                                }
                            } catch (System.Exception ex) {
                                ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GameTable case CHAT: " + ex.Message + ex.StackTrace);
                            }
                            string avatar = "";
                            string senderName = "";
                            string[] chatParts = e.objCommandDetails[1].Split('>');
                            // My own chat is matched by email and shown under it. Another's comes
                            // from his seat, and seat 0 leaves the name empty.
                            if (App.objMainUserViewModel.UserEmail == chatParts[0].Trim()) {
                                senderName = chatParts[0].Trim();
                                avatar = App.objMainUserViewModel.ProfileImageSource;
                            } else if (e.playerSeatNo > 0) {
                                senderName = GetPlayerComponent(e.playerSeatNo).PlayerDisplayName;
                                avatar = GetPlayerComponent(e.playerSeatNo).PlayerImageURL;
                            }
                            if (string.IsNullOrEmpty(avatar)) {
                                avatar = "Avatar_icon";
                            }
                            // The literal "//n" stands for a line break.
                            string chatText = chatParts[1].Contains("//n") ? chatParts[1].Replace("//n", "\n") : chatParts[1];
                            if (ObjChatBox != null) {
                                ObjChatBox.ReceiveChat(new[]{senderName, chatText, avatar});
                            }
                            break;
                        } catch (System.Exception ex) {
                            ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GAMETABLE CHAT " + ex.Message);
                            break;
                        }
                    case "MESSAGE":
                        try {
                            if (e.objCommandDetails[1] != null) {
                                if (ObjChatBox != null) {
                                    ObjChatBox.AddMessagesToChat(e.objCommandDetails[1]);
                                }
                                // Matched by text, so these checks must follow the server's
                                // wording. Either wait stops the level timer and shows the wait in
                                // place of the level time.
                                if (e.objCommandDetails[1].Contains("Wait for ADDON time to finish")) {
                                    if (levelChangeTimer != null) {
                                        levelChangeTimer.Stop();
                                    }
                                    objGameTablesViewModel.LevelTime = "Wait for ADDON time to finish.";
                                } else if (e.objCommandDetails[1].Contains("Wait for REBUY time to finish")) {
                                    if (levelChangeTimer != null) {
                                        levelChangeTimer.Stop();
                                    }
                                    objGameTablesViewModel.LevelTime = "Wait for REBUY time to finish.";
                                }
                            }
                            break;
                        } catch (System.Exception ex) {
                            ZenraVel.UtilityClasses.ModCommon.TraceLog("Error CMD-MESSAGE " + ex.Message);
                            break;
                        }
                    // Clears sit-out and closes every panel and the bet bar.
                    case "CLEARSTANDUPNSITOUT":
                        ActionControl.IsPlayerSitout = false;
                        ActionControl.ControlPNLType = ZenraVel.UtilityClasses.GameActionPanel.HIDEPANEL;
                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[]{""});
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new[]{""});
                        ShowHideBetBar(false);
                        break;
                    case "SINGLEBOUNTYUPDATE":
                        ZenraVel.UtilityClasses.ModCommon.TraceLog("COMMAND RECIVIED SINGLEBOUNTYUPDATE = " + e.objCommandDetails?.ToString());
                        break;
                    }
                } catch (System.Exception ex) {
                    ZenraVel.UtilityClasses.ModCommon.TraceLog(string.Format("Error OnSetToSinglePlayerAction command = {0}, Msg = {1}, Stacktrace = {2} ", e.command, ex.Message, ex.StackTrace));
                }
            } catch (System.Exception ex) {
                ZenraVel.UtilityClasses.ModCommon.TraceLog("Error ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl" + ex.Message + ex.StackTrace);
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
