/*
 * Shows the signed-in player's hands at one table, fetched on each appearance by posting the user
 * id and TableId to the hand-history endpoint. The first hand of the reply fills the detail view
 * with its rounds. The history button swaps the detail for the list of all hands. Tapping a row
 * shows that hand's rounds, with a return button that goes back to the first hand. The classes
 * after the page are the shapes the reply is parsed into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using ZenraVel.Views.ActionButton;
using ZenraVel.Views.CommanPages;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    // The player's hands at this table from the server: the last hand's rounds, the list of hands, a hand's rounds.
    public partial class PlayerHandHistory
    {
        SubmitImage OnClickHandHistoryImage, OnClickReturnImage;
        Grid LastHandDetails, HandHistoryListGrid;
        Label lblHandStartTime, lblHandNumber, lblHandBlinds, lblTourId, lblNoHandsPlayed;
        ListView LastHandDetailsListView, HandHistoryListview;
        LoadingPage PageLoader;
        public int TableId;
        public bool IsPageOpen;
        /// <summary>
        /// Replaced on each load; the list view's ItemsSource is this same list object.
        /// </summary>
        List<HandHistoryItem> Hands = new List<HandHistoryItem>();

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                PageLoader.IsVisible = true;
                string json = await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/GetHandHistory", new { App.objMainUserViewModel.UserId, TableId });
                // A reply that parses to null, or has no Hands, becomes an empty list, so the
                // later Count and FirstOrDefault calls need no null check.
                Hands = ModCommon.DeserializeObject<HandHistoryData>(json)?.Hands ?? new List<HandHistoryItem>();
                HandHistoryListview.ItemsSource = Hands;
                // FirstOrDefault gives null when there are no hands, and ShowHand then shows the
                // no-hands label instead of the detail grid.
                ShowHand(Hands.FirstOrDefault(), false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerHandHistory OnAppearing " + ex.Message);
            }
            // Kept outside the try so the loader is hidden after a failed request too.
            PageLoader.IsVisible = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        void ShowHand(HandHistoryItem hand, bool fromList)
        {
            // The detail grid and the no-hands label are opposites. fromList picks the button: the
            // history button for the first hand, the return button for a hand picked from the
            // list.
            LastHandDetails.IsVisible = hand != null;
            lblNoHandsPlayed.IsVisible = hand == null;
            HandHistoryListGrid.IsVisible = false;
            OnClickHandHistoryImage.IsVisible = !fromList;
            OnClickReturnImage.IsVisible = fromList;
            LastHandDetails.BindingContext = hand;
            LastHandDetailsListView.ItemsSource = hand?.Rounds;
        }

        void OnClickHandHistory(object sender, TouchCompletedEventArgs e)
        {
            LastHandDetails.IsVisible = false;
            // With no hands the list grid stays hidden and the no-hands label shows in its place.
            HandHistoryListGrid.IsVisible = Hands.Count > 0;
            lblNoHandsPlayed.IsVisible = Hands.Count == 0;
            OnClickHandHistoryImage.IsVisible = false;
            OnClickReturnImage.IsVisible = true;
        }

        void OnClickReturn(object sender, TouchCompletedEventArgs e) => ShowHand(Hands.FirstOrDefault(), false);

        void HandHistoryListview_ItemTapped(object sender, ItemTappedEventArgs e) => ShowHand(e.Item as HandHistoryItem, true);

        async void OnBtnClosePopup(object sender, EventArgs e)
        {
            try
            {
                // Pops only while a popup is open, so a close tap with an empty popup stack does
                // nothing.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerHandHistory OnBtnClosePopup " + ex.Message);
            }
        }

        public void Dispose() => Hands.Clear();

        /// <summary>
        /// Each round row gets this page as its parent value, and the row template's loaded content
        /// is cast to View.
        /// </summary>
        View CreateHandActionCell() => (View)new HandActionTemplates.HandActionRowTemplate { parentValues = new object[] { this } }.LoadDataTemplate();

        private sealed partial class HandHistoryItemTemplate { internal object[] parentValues; }

        private sealed partial class HandActionTemplates { internal sealed partial class HandActionRowTemplate { internal object[] parentValues; } }

        // The layout's row loaders: a round of the shown hand, a hand of the list.
        sealed class LastHandDetailsTemplate
        {
            internal object[] parentValues;
            /// <summary>
            /// root must be set before LoadDataTemplate is called, because the cell is built by the
            /// page.
            /// </summary>
            internal PlayerHandHistory root;
            internal object LoadDataTemplate() => root.CreateHandHistoryCell();
        }

        sealed class HandHistoryTemplate
        {
            internal object[] parentValues;
            internal PlayerHandHistory root;
            /// <summary>
            /// Builds a new row loader on each call and passes it the same parent values.
            /// </summary>
            internal object LoadDataTemplate() => new HandHistoryItemTemplate { parentValues = parentValues }.LoadDataTemplate();
        }
    }

    public class HandHistoryData
    {
        public int ResultFlag { get; set; }
        public List<HandHistoryItem> Hands { get; set; }
    }

    // A hand as the server sends it; the list row shows the player's cards and the board.
    public class HandHistoryItem
    {
        public int HHCurentHandNo { get; set; }
        public DateTime HHCurentHandStartDate { get; set; }
        public string HHCurentHandBlinds { get; set; }
        public string HHTourId { get; set; }
        public string PlayerName { get; set; }
        /// <summary>
        /// Both lists start empty, so the card properties below still work when the reply leaves
        /// them out.
        /// </summary>
        public List<int> Cards { get; set; } = new List<int>();
        public List<int> Board { get; set; } = new List<int>();
        public List<HandRound> Rounds { get; set; }
        public int HandNumber => HHCurentHandNo;
        /// <summary>
        /// The image name is the deck prefix, the card code as GetDeckCard renders it, and .png. It
        /// is null when the hand holds fewer cards.
        /// </summary>
        public string MyCard1 => Cards.Count > 0 ? ModCommon.PlayerCardDeck + ModCommon.GetDeckCard(Cards[0]) + ".png" : null;
        public string MyCard2 => Cards.Count > 1 ? ModCommon.PlayerCardDeck + ModCommon.GetDeckCard(Cards[1]) + ".png" : null;
        /// <summary>
        /// Board cards stay as raw codes and are null past the number dealt; after only a flop,
        /// OpenCard4 and OpenCard5 are null.
        /// </summary>
        public int? OpenCard1 => Board.Count > 0 ? Board[0] : (int?)null;
        public int? OpenCard2 => Board.Count > 1 ? Board[1] : (int?)null;
        public int? OpenCard3 => Board.Count > 2 ? Board[2] : (int?)null;
        public int? OpenCard4 => Board.Count > 3 ? Board[3] : (int?)null;
        public int? OpenCard5 => Board.Count > 4 ? Board[4] : (int?)null;
    }

    public class HandRound
    {
        public int GameStatus { get; set; }
        public string ActionValues { get; set; }
        public double ActionAmount { get; set; }
        public List<HandRoundAction> GHH { get; set; }
    }

    public class HandRoundAction
    {
        public string PlayerPosition { get; set; }
        public string Nickname { get; set; }
        public string ActionType { get; set; }
        public double ActionAmount { get; set; }
        public double PlayerCurrentCredit { get; set; }
    }
}
