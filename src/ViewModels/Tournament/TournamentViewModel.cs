/*
 * Loads tournament data from the server through WebServiceCall.GetDataFromAPI. Each request
 * carries a TourneyLobbyFilter with a tournament id and the signed-in user's id. GetTourneyLobby
 * fetches every tournament once into AllTourneys. ShowTourneyLobby then rebuilds the bound Items
 * from that cached list by the GameType and Filter fields, so a tab or filter change needs no new
 * request. The other calls fetch one tournament's info, the player's registration status and the
 * ticket list, and log failures through ModCommon.TraceLog instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.WebCall;

namespace ZenraVel.ViewModels.Tournament
{
    // The tournaments from the server: the lobby list, one tournament's details, its registration and bounty.
    public class TournamentViewModel : BaseViewModel
    {
        /// <summary>
        /// TourID is the tournament that GetTournamentInfo and TourTicketList ask about; the lobby
        /// request does not use it and sends id 0 instead.
        /// </summary>
        public TournamentViewModel(int TourID)
        {
            this.TourID = TourID;
            // Pull-to-refresh reloads the whole lobby, and GetTourneyLobby clears IsRefreshing
            // when it finishes, which stops the spinner.
            RefreshCommand = new Command(async () => await GetTourneyLobby());
        }

        public int TourID { get; set; }
        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        public double TourneyChips { get; set; }
        public double VipPoints { get; set; }
        public string IsFreeRoll { get; set; }
        public string WithOutTicket { get; set; }
        /// <summary>
        /// Filled by GetTournamentRegStatus, which also copies its WithOutTicket into the property
        /// of that name.
        /// </summary>
        public TourRegData playerRegStatus { get; set; }
        public List<TourTicket> tourTickets { get; set; }

        string buyIn, registerTicketNote, ticketName, bountyType, bountyFees, bountyPool, bountyDesc, bountyPlayer;
        double tourFeeTotal;
        public string BuyIn { get { return buyIn; } set { SetProperty(ref buyIn, value); } }
        public string RegisterTicketNote { get { return registerTicketNote; } set { SetProperty(ref registerTicketNote, value); } }
        public string TicketName { get { return ticketName; } set { SetProperty(ref ticketName, value); } }
        public double TourFeeTotal { get { return tourFeeTotal; } set { SetProperty(ref tourFeeTotal, value); } }
        public string BountyType { get { return bountyType; } set { SetProperty(ref bountyType, value); } }
        public string BountyFees { get { return bountyFees; } set { SetProperty(ref bountyFees, value); } }
        public string BountyPool { get { return bountyPool; } set { SetProperty(ref bountyPool, value); } }
        public string BountyDesc { get { return bountyDesc; } set { SetProperty(ref bountyDesc, value); } }
        public string BountyPlayer { get { return bountyPlayer; } set { SetProperty(ref bountyPlayer, value); } }

        // The lobby: all tournaments, and the ones the game-type tab (AT, TX, OH) and the filter let through.
        List<TournamentInfo> AllTourneys = new List<TournamentInfo>();
        /// <summary>
        /// GameType and Filter are plain fields with no change notice, so after setting them
        /// ShowTourneyLobby must be called to rebuild Items.
        /// </summary>
        public string GameType = "AT";
        public string Filter = "All";
        ObservableCollection<TournamentInfo> items = new ObservableCollection<TournamentInfo>();
        bool isRefreshing, isVisibleGestureAnimation = true;
        public ObservableCollection<TournamentInfo> Items { get { return items; } set { SetProperty(ref items, value); } }
        public bool IsRefreshing { get { return isRefreshing; } set { SetProperty(ref isRefreshing, value); } }
        public Command RefreshCommand { get; }
        // The hint to turn the list shows until it has been turned once.
        public bool IsVisibleGestureAnimation { get { return isVisibleGestureAnimation; } set { SetProperty(ref isVisibleGestureAnimation, value); } }

        /// <summary>
        /// The id is sent as text; the lobby request passes 0, where no single tournament is meant.
        /// </summary>
        TourneyLobbyFilter TourFilter(long tourId) => new TourneyLobbyFilter { TourId = tourId.ToString(), UserId = App.objMainUserViewModel.UserId };

        public async Task GetTourneyLobby()
        {
            try
            {
                IsBusy = true;
                // The reply is a dictionary whose Tourneys entry holds the list. If that entry is
                // missing or the call throws, AllTourneys keeps its earlier contents and Items is
                // not rebuilt.
                AllTourneys = ModCommon.DeserializeObject<Dictionary<string, List<TournamentInfo>>>(await WebServiceCall.GetDataFromAPI("GetTourneyLobby", TourFilter(0)))["Tourneys"];
                ShowTourneyLobby();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel GetTourneyLobby " + ex.Message);
            }
            finally
            {
                // Runs on success and failure alike, so both the busy flag and the refresh spinner
                // are cleared.
                IsBusy = false;
                IsRefreshing = false;
            }
        }

        public void ShowTourneyLobby()
        {
            // A tournament passes the tab if the tab is AT, or if its GameID is TexasHoldem for TX
            // and Omaha for any other tab. It passes the filter if: Sit & Go and it has IsSTT;
            // Scheduled and it lacks IsSTT; Freeroll and IsFreeRoll is "Y"; Bounty and it has
            // IsBounty; or the filter is anything else, such as All. For example, tab OH with
            // Bounty keeps only Omaha bounty tournaments. Items is replaced by a new collection
            // rather than edited.
            Items = new ObservableCollection<TournamentInfo>(AllTourneys.Where(t => (GameType == "AT" || t.GameID == (int)(GameType == "TX" ? UtilityClasses.GameType.TexasHoldem : UtilityClasses.GameType.Omaha))
                && (Filter == "Sit & Go" ? t.IsSTT : Filter == "Scheduled" ? !t.IsSTT : Filter == "Freeroll" ? t.IsFreeRoll == "Y" : Filter != "Bounty" || t.IsBounty)));
        }

        public async Task<TournamentInfo> GetTournamentInfo()
        {
            try
            {
                IsBusy = true;
                // Returns null if the request or the parsing fails.
                return ModCommon.DeserializeObject<TournamentInfo>(await WebServiceCall.GetDataFromAPI("GetTournamentInfo", TourFilter(TourID)));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel GetTournamentInfo " + ex.Message);
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async Task<TourRegData> GetTournamentRegStatus(long TourId)
        {
            try
            {
                // If this throws, the method returns whatever playerRegStatus held from an earlier
                // call, which is null before any success.
                playerRegStatus = ModCommon.DeserializeObject<TourRegData>(await WebServiceCall.GetDataFromAPI("GetTournamentRegStatus", TourFilter(TourId)));
                WithOutTicket = playerRegStatus.WithOutTicket;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel GetTournamentRegStatus " + ex.Message);
            }
            return playerRegStatus;
        }

        public async Task<List<TourTicket>> TourTicketList()
        {
            try
            {
                // Takes the Tickets entry of the reply. The list is only returned, not stored in
                // tourTickets, and null means the call failed.
                return ModCommon.DeserializeObject<Dictionary<string, List<TourTicket>>>(await WebServiceCall.GetDataFromAPI("GetTourTicketList", TourFilter(TourID)))["Tickets"];
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel TourTicketList " + ex.Message);
                return null;
            }
        }
    }
}
