namespace ZenraVel.Views.GameTables {
    public partial class GameTable : Xamarin.Forms.ContentPage, System.IDisposable {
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
                } catch (System.Exception b) {
                    ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GameTableNew -  OnSetToSinglePlayerAction " + ((object)b.Message).ToString() + b.StackTrace);
                }
                try {
                    switch (e.command) {
                    case "SETDETAILS":
                        if (objGameTablesViewModel.MySeatNo == e.playerSeatNo) {
                            if ((object)ObjTableCreditForm != null && ObjTableCreditForm.IsPageOpen) {
                                ObjTableCreditForm.AutoCloseForm();
                            }
                            try {
                                string[] f = e.objCommandDetails[7].Split(' ', System.StringSplitOptions.None);
                                if (!f[0].Contains("-1") && !f[0].Contains("-2")) {
                                    ObjPlayerCards.PlayerCard1 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(f[0]));
                                    ObjPlayerCards.PlayerCard2 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(f[1]));
                                    if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7) {
                                        ObjPlayerCards.PlayerCard3 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(f[2]));
                                        ObjPlayerCards.PlayerCard4 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(f[3]));
                                        if (IsOmahaTable5) {
                                            ObjPlayerCards.PlayerCard5 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(f[4]));
                                        }
                                        if (IsOmahaTable6) {
                                            ObjPlayerCards.PlayerCard5 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(f[4]));
                                            ObjPlayerCards.PlayerCard6 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(f[5]));
                                        } else if (IsOmahaTable7) {
                                            ObjPlayerCards.PlayerCard5 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(f[4]));
                                            ObjPlayerCards.PlayerCard6 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(f[5]));
                                            ObjPlayerCards.PlayerCard7 = ZenraVel.UtilityClasses.ModCommon.GetMultiTabCard(System.Convert.ToInt32(f[6]));
                                        }
                                    }
                                    CurrentHandDeatials = new LastHandDetailsList();
                                    CurrentHandDeatials.PlayerName = App.objMainUserViewModel.UserEmail;
                                    CurrentHandDeatials.MyCard1 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(f[0]));
                                    CurrentHandDeatials.MyCard4 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(f[1]));
                                    if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7) {
                                        CurrentHandDeatials.MyCard2 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(f[2]));
                                        CurrentHandDeatials.MyCard3 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(f[3]));
                                        if (IsOmahaTable5) {
                                            CurrentHandDeatials.MyCard5 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(f[4]));
                                        }
                                        if (IsOmahaTable6) {
                                            CurrentHandDeatials.MyCard5 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(f[4]));
                                            CurrentHandDeatials.MyCard6 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(f[5]));
                                        } else if (IsOmahaTable7) {
                                            CurrentHandDeatials.MyCard5 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(f[4]));
                                            CurrentHandDeatials.MyCard6 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(f[5]));
                                            CurrentHandDeatials.MyCard7 = ZenraVel.UtilityClasses.ModCommon.GetDeckCard(System.Convert.ToInt32(f[6]));
                                        }
                                    }
                                } else {
                                    ObjPlayerCards.ClearCards();
                                }
                            } catch (System.Exception g) {
                                ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GameTable -  SETDETAILS " + ((object)g.Message).ToString() + g.StackTrace);
                            }
                            try {
                                if (System.Convert.ToBoolean(e.objCommandDetails[8])) {
                                    objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[]{""});
                                    ShowHideBetBar(false);
                                    ActionControl.IsPlayerSitout = true;
                                    ActionControl.ControlPNLType = ZenraVel.UtilityClasses.GameActionPanel.IAMBACKPANEL;
                                }
                            } catch (System.Exception h) {
                                ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GameTable SETDETAILS " + ((object)h.Message).ToString() + h.StackTrace);
                            }
                        }
                        try {
                            if (System.Convert.ToBoolean(e.objCommandDetails[5])) {
                                SetDealerChip(System.Convert.ToInt32(e.playerSeatNo));
                            }
                            break;
                        } catch (System.Exception i) {
                            ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GameTable SETDETAILS " + ((object)i.Message).ToString() + i.StackTrace);
                            break;
                        }
                    case "CALLOUT":
                        if (objGameTablesViewModel.MySeatNo != e.playerSeatNo || !((Xamarin.Forms.VisualElement)slideUp).IsVisible) {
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
                            if (ObjPlayerCards != null && ObjPlayerCards.HighLightCard != ZenraVel.Models.GameTableCard.HIGHTLIGHT) {
                                ObjPlayerCards.IsSelected = objGameTablesViewModel.MySeatNo == e.playerSeatNo;
                            }
                            if (((Xamarin.Forms.VisualElement)slideUp).IsVisible) {
                                ShowBottomMenuAnimation(false);
                            }
                            break;
                        } catch (System.Exception k) {
                            ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GameTable -  MOVEPLAYERACTION " + ((object)k.Message).ToString() + k.StackTrace);
                            break;
                        }
                    case "HIDECARDSFOLD":
                        if (objGameTablesViewModel.MySeatNo != e.playerSeatNo) {
                            break;
                        }
                        IsActionTaken = true;
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new[]{""});
                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[]{""});
                        ShowHideBetBar(false);
                        AddRemovePanGesture(true);
                        break;
                    case "PREPLAY":
                        IsActionTaken = true;
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new[]{""});
                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[]{""});
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "PREPLAY", new[]{e.objCommandDetails[2], e.objCommandDetails[3]});
                        ShowHideBetBar(false);
                        break;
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
                                int r = GetPlayerComponent(e.playerSeatNo).PlayerId;
                                if (ZenraVel.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote.ContainsKey(r) && ZenraVel.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote[r].IsMutePlayer) {
                                    break;
                                }
                            } catch (System.Exception s) {
                                ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GameTable case CHAT: " + ((object)s.Message).ToString() + s.StackTrace);
                            }
                            string l;
                            string m;
                            string[] n;
                            string o;
                            string[] p;
                            l = "";
                            m = "";
                            n = e.objCommandDetails[1].Split('>');
                            if (App.objMainUserViewModel.UserEmail == n[0].Trim()) {
                                m = n[0].Trim();
                                l = App.objMainUserViewModel.ProfileImageSource;
                            } else if (e.playerSeatNo > 0) {
                                m = GetPlayerComponent(e.playerSeatNo).PlayerDisplayName;
                                l = GetPlayerComponent(e.playerSeatNo).PlayerImageURL;
                            }
                            if (string.IsNullOrEmpty(l)) {
                                l = "Avatar_icon";
                            }
                            o = n[1].Contains("//n") ? n[1].Replace("//n", "\n") : n[1];
                            p = new[]{m, o, l};
                            if ((object)ObjChatBox != null) {
                                ObjChatBox.ReceiveChat(p);
                            }
                            break;
                        } catch (System.Exception t) {
                            ZenraVel.UtilityClasses.ModCommon.TraceLog("Error GAMETABLE CHAT " + ((object)t.Message).ToString());
                            break;
                        }
                    case "MESSAGE":
                        try {
                            if (e.objCommandDetails[1] != null) {
                                if ((object)ObjChatBox != null) {
                                    ObjChatBox.AddMessagesToChat(((object)e.objCommandDetails[1]).ToString());
                                }
                                if (((object)e.objCommandDetails[1]).ToString().Contains("Wait for ADDON time to finish")) {
                                    if ((object)levelChangeTimer != null) {
                                        levelChangeTimer.Stop();
                                    }
                                    objGameTablesViewModel.LevelTime = "Wait for ADDON time to finish.";
                                } else if (((object)e.objCommandDetails[1]).ToString().Contains("Wait for REBUY time to finish")) {
                                    if ((object)levelChangeTimer != null) {
                                        levelChangeTimer.Stop();
                                    }
                                    objGameTablesViewModel.LevelTime = "Wait for REBUY time to finish.";
                                }
                            }
                            break;
                        } catch (System.Exception v) {
                            ZenraVel.UtilityClasses.ModCommon.TraceLog("Error CMD-MESSAGE " + ((object)v.Message).ToString());
                            break;
                        }
                    case "CLEARSTANDUPNSITOUT":
                        ActionControl.IsPlayerSitout = false;
                        ActionControl.ControlPNLType = ZenraVel.UtilityClasses.GameActionPanel.HIDEPANEL;
                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[]{""});
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new[]{""});
                        ShowHideBetBar(false);
                        break;
                    case "SINGLEBOUNTYUPDATE":
                        ZenraVel.UtilityClasses.ModCommon.TraceLog("COMMAND RECIVIED SINGLEBOUNTYUPDATE = " + ((object)e.objCommandDetails)?.ToString());
                        break;
                    }
                } catch (System.Exception w) {
                    ZenraVel.UtilityClasses.ModCommon.TraceLog(string.Format("Error OnSetToSinglePlayerAction command = {0}, Msg = {1}, Stacktrace = {2} ", (object)e.command, (object)((object)w.Message).ToString(), (object)w.StackTrace));
                }
            } catch (System.Exception x) {
                ZenraVel.UtilityClasses.ModCommon.TraceLog("Error ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl" + ((object)x.Message).ToString() + x.StackTrace);
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
