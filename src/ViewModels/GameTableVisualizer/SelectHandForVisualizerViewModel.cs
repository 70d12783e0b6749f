/*
 * Searches the server for past hands and shapes each one for the hand replayer's list. The search
 * view model posts the user id, the date range, the game id and the result filter. It stores the
 * returned hands and shows a loader that also disables the filters while the request runs. Each
 * deserialized hand row derives its display values from its own players, board and actions: the
 * current user's seat, one opponent, card image names and a chip rank. A separate view model holds
 * the replayer's table header values, and only its hand number notifies the view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZenraVel.UtilityClasses;

namespace ZenraVel.ViewModels.GameTableVisualizer
{
    // The hand replayer's search: the dates, the game type, won, lost or all hands, and the hands the server finds.
    public class SelectHandForVisualizerViewModel : BaseViewModel
    {
        DateTime startDate = DateTime.Today, endDate = DateTime.Today;
        int handResult;
        bool isShowLoader;
        string selectedGameName = "All Games";
        public int GameID;
        public List<HandVisualizerDataList> Hands = new List<HandVisualizerDataList>();

        /// <summary>
        /// Setting a date also notifies its formatted twin, so a label bound to the V_ property
        /// refreshes together with the picker.
        /// </summary>
        public DateTime StartDate { get => startDate; set { SetProperty(ref startDate, value); OnPropertyChanged(nameof(V_StartDate)); } }
        public DateTime EndDate { get => endDate; set { SetProperty(ref endDate, value); OnPropertyChanged(nameof(V_EndDate)); } }
        /// <summary>
        /// Uses the invariant culture and the pattern month-day-year joined by dashes, whatever the
        /// device's locale.
        /// </summary>
        public string V_StartDate => StartDate.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
        public string V_EndDate => EndDate.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
        public string SelectedGameName { get => selectedGameName; set => SetProperty(ref selectedGameName, value); }
        /// <summary>
        /// EnableVisualizerFilters is the inverse of the loader, so the filter controls stay
        /// disabled for exactly as long as a search runs.
        /// </summary>
        public bool IsShowLoader { get => isShowLoader; set { SetProperty(ref isShowLoader, value); OnPropertyChanged(nameof(EnableVisualizerFilters)); } }
        public bool EnableVisualizerFilters => !IsShowLoader;
        // 0 all hands, 1 won, 2 lost.
        public int HandResult
        {
            get => handResult;
            // Each of the three tab images depends on this value, so all three are notified.
            // Setting 1 switches the won image to its selected file and the other two to their
            // plain files.
            set { SetProperty(ref handResult, value); OnPropertyChanged(nameof(MyWonHandImageSource)); OnPropertyChanged(nameof(MyLostHandImageSource)); OnPropertyChanged(nameof(AllHandsImageSource)); }
        }
        public string MyWonHandImageSource => HandResult == 1 ? "VisualizerMyWonHandsSelected.png" : "VisualizerMyWonHands.png";
        public string MyLostHandImageSource => HandResult == 2 ? "VisualizerMyLostHandsSelected.png" : "VisualizerMyLostHands.png";
        public string AllHandsImageSource => HandResult == 0 ? "VisualizerAllHandsSelected.png" : "VisualizerAllHands.png";

        public async Task<List<HandVisualizerDataList>> Search()
        {
            try
            {
                IsShowLoader = true;
                string json = await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/GetHandVisualizerList", new { App.objMainUserViewModel.UserId, FromDate = StartDate, ToDate = EndDate, GameID, HandResult });
                // A null answer gives an empty list rather than null, so callers can bind the
                // result directly.
                Hands = ModCommon.DeserializeObject<HandVisualizerData>(json)?.Hands ?? new List<HandVisualizerDataList>();
            }
            catch (Exception ex)
            {
                // On failure Hands keeps the previous search's list; the loader is still cleared
                // below and that older list is returned.
                ModCommon.TraceLog("Error SelectHandForVisualizerViewModel Search " + ex.Message);
            }
            IsShowLoader = false;
            return Hands;
        }
    }

    // The replayer's table info.
    public class GameTableVisualizerViewModel : BaseViewModel
    {
        string handNumber;
        public string MainTableBackground { get; set; } = "MainTableBackground";
        public string TableBackground { get; set; }
        public string TableNameId { get; set; }
        public string Blinds { get; set; }
        public bool IsTourney { get; set; }
        // A tournament hand's rank, rebuys and level; no sponsor logo comes with a hand (the table's logo shows).
        public string SponserLogo { get; set; }
        public string MyRank { get; set; }
        public int RebuyCount { get; set; }
        public string LevelTime { get; set; }
        public string HandNumber { get => handNumber; set => SetProperty(ref handNumber, value); }
    }

    public class HandVisualizerData
    {
        public List<HandVisualizerDataList> Hands { get; set; }
    }

    public class HandVisualizerPlayer
    {
        public int Seat { get; set; }
        public int UserId { get; set; }
        public string Name { get; set; }
        public List<int> Cards { get; set; } = new List<int>();
        public double Stack { get; set; }
    }

    public class HandVisualizerAction
    {
        public int GameStatus { get; set; }
        public int Seat { get; set; }
        public string Action { get; set; }
        public double Amount { get; set; }
        public double Credit { get; set; }
    }

    // A hand to replay: the search row shows its number, date, winner, pot, the player's and an opponent's cards and the board.
    public class HandVisualizerDataList
    {
        public long GameNumber { get; set; }
        public bool IsAnonymous { get; set; }
        public string GameID { get; set; }
        public int TableId { get; set; }
        public string TableName { get; set; }
        public int Level { get; set; }
        public int Rebuys { get; set; }
        public DateTime GameDate { get; set; }
        public double Pot { get; set; }
        public double SmallBlind { get; set; }
        public double BigBlind { get; set; }
        public string Winner { get; set; }
        public string HandStrength { get; set; }
        public List<int> WinnerSeats { get; set; } = new List<int>();
        public List<int> Board { get; set; } = new List<int>();
        public List<HandVisualizerPlayer> Players { get; set; } = new List<HandVisualizerPlayer>();
        public List<HandVisualizerAction> Actions { get; set; } = new List<HandVisualizerAction>();

        /// <summary>
        /// Gives the image name of the card at index i. It returns null when the list is null or
        /// has no card at i, so a board of three cards leaves the fourth and fifth images null.
        /// </summary>
        static string Card(List<int> cards, int i) => cards != null && cards.Count > i ? ModCommon.PlayerCardDeck + ModCommon.GetDeckCard(cards[i]) + ".png" : null;
        /// <summary>
        /// The logged-in user's row, matched by user id; null when the user did not play this hand.
        /// </summary>
        HandVisualizerPlayer Me => Players.FirstOrDefault(p => p.UserId == App.objMainUserViewModel.UserId);
        /// <summary>
        /// The other player with the most known cards. OrderByDescending keeps list order among
        /// ties, so when no one's cards are known this is the first other player. When Me is null,
        /// every player is a candidate.
        /// </summary>
        HandVisualizerPlayer Opponent => Players.Where(p => p != Me).OrderByDescending(p => p.Cards.Count).FirstOrDefault();
        public bool IsEnablePlayButton => Actions.Count > 0;
        public bool PlayButtonVisibility => Actions.Count > 0;
        public string V_GameNumber => Convert.ToString(GameNumber);
        public string V_HandStrength => HandStrength;
        public DateTime share_GameDate => GameDate;
        public string V_Winner => Winner;
        public double V_Pot => Pot;
        public HandVisualizerDataList ObjHandDetail => this;
        public bool HHFaceCardsVisibility => Players.Count > 0;
        // The card before each player's own cards: none, each row shows only that player's cards.
        public string HHFaceCards => "";
        // My place by chips among the hand's players.
        public string MyRank => "Rank " + (Players.Count(p => p.Stack > Me?.Stack) + 1) + "/" + Players.Count;
        public string V_OppName1 => Me?.Name;
        public string V_OppName2 => Opponent?.Name;
        public bool V_OppName1Visibility => Me != null;
        public bool V_OppName2Visibility => Opponent != null;
        public string V_Opp1Card1 => Card(Me?.Cards, 0);
        public string V_Opp1Card2 => Card(Me?.Cards, 1);
        public string V_Opp2Card1 => Card(Opponent?.Cards, 0);
        public string V_Opp2Card2 => Card(Opponent?.Cards, 1);
        public string V_BoardCard1 => Card(Board, 0);
        public string V_BoardCard2 => Card(Board, 1);
        public string V_BoardCard3 => Card(Board, 2);
        public string V_BoardCard4 => Card(Board, 3);
        public string V_BoardCard5 => Card(Board, 4);
    }
}
