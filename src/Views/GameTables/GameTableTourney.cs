/*
 * Builds a tournament table's overlays, fills them from the table server's TOURNEYDEAL,
 * TOURNEYREBUY and TOURNEYWINNER commands, and opens the tournament information popup.
 * AddTourneyViews must run first: it creates all four overlays hidden, adds them to MainGridLayout
 * and subscribes ObjTourneyCommand to the view model's command event. That handler then loads and
 * shows the matching overlay. A winner notice also closes any deal or rebuy offer still open.
 */
using System;
using System.Globalization;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Tournament;
using ZenraVel.Views.Cashier;
using ZenraVel.Views.CocossharpGameTable.POPUPPAGES;
using ZenraVel.Views.GameTables.SubViews;

namespace ZenraVel.Views.GameTables
{
    // A tournament table's overlays: the deal, the rebuy / add-on offer, the finished notice; and its information popup.
    public partial class GameTable
    {
        TourneyDealDetailsView ObjTourneyDealView;
        TourneyAddOnRebuyView ObjTourneyAddOnRebuyView;
        TournamentWinnerView ObjTournamentWinnerView;
        TourneyWinnerPanel ObjTourneyWinnerPanel;
        /// <summary>
        /// Kept so ShowTourneyInfo can ignore taps while the last info popup is open.
        /// </summary>
        TourneyInfo ObjTourneyInfo;

        void AddTourneyViews()
        {
            ObjTourneyDealView = new TourneyDealDetailsView { IsVisible = false };
            ObjTourneyAddOnRebuyView = new TourneyAddOnRebuyView { IsVisible = false };
            ObjTourneyWinnerPanel = new TourneyWinnerPanel { IsVisible = false };
            ObjTournamentWinnerView = new TournamentWinnerView { IsVisible = false };
            ObjTourneyDealView.PopupCommand += SendTableCommand;
            // Deposit opens the cashier over the table, the offer staying open; every answer goes to the table server.
            ObjTourneyAddOnRebuyView.PopupCommand += (ObjCommand) => { if (ObjCommand[0] == "DEPOSIT") Navigation.PushModalAsync(new CashierHomePage("DEPOSIT")); SendTableCommand(ObjCommand); };
            foreach (View ObjView in new View[] { ObjTourneyDealView, ObjTourneyAddOnRebuyView, ObjTourneyWinnerPanel, ObjTournamentWinnerView })
            {
                // Each overlay spans two rows of MainGridLayout.
                Grid.SetRowSpan(ObjView, 2);
                MainGridLayout.Children.Add(ObjView);
            }
            objGameTablesViewModel.UpdateGameTableAllCommands += ObjTourneyCommand;
        }

        // TOURNEYDEAL, TOURNEYREBUY and TOURNEYWINNER from the table server (field 0 is the seat).
        System.Threading.Tasks.Task ObjTourneyCommand(CmdEventArgs e)
        {
            try
            {
                string[] d = e.objCommandDetails;
                switch (e.command)
                {
                    case "TOURNEYDEAL":
                        // ReadyToDeal is set even when the offer is then closed.
                        ObjTourneyDealView.ReadyToDeal = d[4];
                        if (d[2] == d[3]) { ObjTourneyDealView.ClosePopup(); break; } // no time left: the deal is off
                        // Fields 2 and 3 must be integers; a value that isn't throws, is logged,
                        // and the view stays hidden. E.g. 10 and 30 load and show the offer; 30
                        // and 30 close it.
                        ObjTourneyDealView.LoadTourneyDealInfo(d[1], Convert.ToInt32(d[2]), Convert.ToInt32(d[3]));
                        ObjTourneyDealView.IsVisible = true;
                        break;
                    case "TOURNEYREBUY":
                        // Field 4 serves as both rebuy cost and add-on amount, field 5 as both
                        // chips added and add-on chips; field 7 disables the rebuy only when it is
                        // exactly "True".
                        ObjTourneyAddOnRebuyView.LoadTourneyAddonRebuyInfo(new TournamentRebuyAddOnData
                        {
                            HeaderText = d[1], TotalTime = Convert.ToInt32(d[2]), EligibleBalance = d[3], RubuyCost = d[4], ChipsToAdded = d[5], TotalRebuys = d[6],
                            IsDeactivateRebuy = d[7] == "True", AddOnChips = d[5], AddOnAmount = d[4]
                        });
                        ObjTourneyAddOnRebuyView.IsVisible = true;
                        break;
                    case "TOURNEYWINNER":
                        // The panel gets field 2 only when it parses above zero, else "0": "12.5"
                        // stays, "-5" or "0.00" becomes "0". Invariant culture reads the dot as
                        // the decimal point on any device locale.
                        ObjTourneyWinnerPanel.AddMessage(d[1], Convert.ToDouble(d[2], CultureInfo.InvariantCulture) > 0 ? d[2] : "0", d[3]);
                        ObjTourneyWinnerPanel.IsVisible = true;
                        ObjTournamentWinnerView.AddMessage(d[1], Convert.ToDouble(d[2], CultureInfo.InvariantCulture), d[4]);
                        ObjTournamentWinnerView.IsVisible = true;
                        // The tournament is over for this player, so pending deal and rebuy offers
                        // close.
                        ObjTourneyDealView.ClosePopup();
                        ObjTourneyAddOnRebuyView.ClosePopup();
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable TourneyCommand " + e.command + " " + ex.Message);
            }
            // The work is synchronous and a completed task is returned every time, even after an
            // error.
            return System.Threading.Tasks.Task.CompletedTask;
        }

        // The slide menu's INFO at a tournament table; My Position is the player's rank in the tournament's player list.
        public async void ShowTourneyInfo()
        {
            try
            {
                if (ObjTourneyInfo != null && ObjTourneyInfo.IsPageOpen)
                    return;
                // The page is stored with IsPageOpen set before the await, so a second tap during
                // the fetch stops at the guard above.
                ObjTourneyInfo = new TourneyInfo { TourneyId = objTable.TourneyID, IsPageOpen = true };
                TourneyPlayerData ObjMe = (await new TournamentViewModel(Convert.ToInt32(objTable.TourneyID)).GetTournamentInfo())?.PlayersList?.Find(p => p.Players == App.objMainUserViewModel.UserName);
                // E.g. Sr 4 gives "Rank 4"; a failed fetch, a missing list or a name not found
                // leaves MyRank null.
                ObjTourneyInfo.MyRank = ObjMe == null ? null : "Rank " + ObjMe.Sr;
                PopupNavigation.Instance.PushAsync(ObjTourneyInfo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable ShowTourneyInfo " + ex.Message);
            }
        }
    }
}
