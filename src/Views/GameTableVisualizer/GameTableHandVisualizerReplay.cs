/*
 * Builds the hand replayer's table in code and replays one recorded hand. The builder methods
 * place the seats, board cards, pot, dealer button, winner star and control bar on MainGridLayout
 * through At. DealCards sets the seat order that Seat relies on. OpenHand picks a hand from Hands
 * and binds a new view model. ShowActions redraws the whole table for the first ActionIndex
 * actions, so stepping either way is a call with another count. Play drives ShowActions from a
 * timer, and IsPlaying and PlayRun decide when a running timer stops.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.GameTableVisualizer;
using ZenraVel.Views.GameTables;

namespace ZenraVel.Views.GameTableVisualizer
{
    // The replayer's table (seats, board, pot, controls) and the replay: the hand's actions one at a time at the chosen speed.
    public partial class GameTableHandVisualizer
    {
        public List<HandVisualizerDataList> Hands = new List<HandVisualizerDataList>();
        public int HandIndex;
        /// <summary>
        /// How many of the hand's actions are applied; ShowActions keeps it between 0 and the
        /// action count.
        /// </summary>
        int ActionIndex;
        /// <summary>
        /// Milliseconds per step. The speed label shows SpeedIndex + 1, so the default index 1
        /// reads x2 at 1000 ms.
        /// </summary>
        static readonly int[] Speeds = { 2000, 1000, 500 };
        int SpeedIndex = 1;
        bool IsPlaying;
        /// <summary>
        /// Raised by each Play, so a timer from an earlier Play sees a different number and stops.
        /// </summary>
        int PlayRun;

        /// <summary>
        /// Centres the view, then offsets it by the design coordinates scaled to the screen and
        /// rounded to one decimal; with DisplayScaleX 1.5, x = -90 gives -135. The two-row span
        /// lays it over the table and the control row alike.
        /// </summary>
        View At(View v, double x, double y)
        {
            v.HorizontalOptions = v.VerticalOptions = LayoutOptions.Center;
            v.TranslationX = Math.Round(App.DisplayScaleX * x, 1);
            v.TranslationY = Math.Round(App.DisplayScaleY * y, 1);
            Grid.SetRowSpan(v, 2);
            MainGridLayout.Children.Add(v);
            return v;
        }

        public void PlayerChips()
        {
            lblMainPot = (Label)At(new Label { TextColor = Color.White, FontSize = 12 }, 0, -60);
            MainPot = (CSTImageChip)At(new CSTImageChip { PlayerChipSource = "Chip" }, 0, -80);
        }

        // At the hand's end, the pot that its winners took shows beside the main pot.
        public void PlayerSidePots()
        {
            SidePot1 = (CSTImageChip)At(new CSTImageChip { PlayerChipSource = "Chip", IsVisible = false }, 60, -80);
        }

        public void DealerButton()
        {
            DealerBtn = (Image)At(new Image { Source = "DealerButton", IsVisible = false }, 0, 0);
        }

        // The seats in the order the controls stand round the table.
        public void DealCards() => PlayerPositionArray = Enumerable.Range(1, 10).ToList();

        public void AddCommunityCards()
        {
            var cards = new[] { TableCard1 = new CSTImageFrame(), TableCard2 = new CSTImageFrame(), TableCard3 = new CSTImageFrame(), TableCard4 = new CSTImageFrame(), TableCard5 = new CSTImageFrame() };
            // Offsets of (i - 2) * 45 give -90, -45, 0, 45 and 90, five cards centred across the
            // table.
            for (int i = 0; i < 5; i++)
                At(cards[i], (i - 2) * 45, -20);
        }

        public void AddPlayerControls()
        {
            PlayerSeatCoordinate = new Dictionary<int, PlayerChipCoOrdinates>();
            var seats = new List<CSTVisualizerPlayerControl>();
            for (int n = 1; n <= 10; n++)
            {
                // Seats step 36 degrees around an ellipse 260 by 120, starting from a quarter
                // turn. Seat 1 sits at (0, 120), straight below the centre since Y grows downward;
                // seat 2 sits at about (-153, 97).
                double angle = Math.PI / 2 + 2 * Math.PI * (n - 1) / 10;
                PlayerSeatCoordinate[n] = new PlayerChipCoOrdinates { X = 260 * Math.Cos(angle), Y = 120 * Math.Sin(angle) };
                var seat = new CSTVisualizerPlayerControl { IsVisible = false };
                // A seat's opacity follows its IsFolded value through ObjOpacityConverter.
                seat.SetBinding(VisualElement.OpacityProperty, new Binding(nameof(seat.IsFolded), source: seat, converter: ObjOpacityConverter));
                At(seat, PlayerSeatCoordinate[n].X, PlayerSeatCoordinate[n].Y);
                seats.Add(seat);
            }
            (Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10) = (seats[0], seats[1], seats[2], seats[3], seats[4], seats[5], seats[6], seats[7], seats[8], seats[9]);
        }

        /// <summary>
        /// Finds seat n in PlayerPositionArray and takes the control at that index, so with
        /// DealCards' order 1 to 10, seat n is Player n. A seat not in the array gives index -1 and
        /// throws.
        /// </summary>
        CSTVisualizerPlayerControl Seat(int n) => new[] { Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10 }[PlayerPositionArray.IndexOf(n)];

        // The winner's star shows when the replay reaches the end of the hand.
        public void EmojiMover() => EmojiMover1 = (Image)At(new Image { Source = "WinnerStar", IsVisible = false }, 0, 0);

        public void AddActionButtons()
        {
            var bar = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            Image Button(string source, TapGestureRecognizer tap, EventHandler handler)
            {
                var image = new Image { Source = source, WidthRequest = 40 };
                tap.Tapped += handler;
                image.GestureRecognizers.Add(tap);
                bar.Children.Add(image);
                return image;
            }
            // Previous opens HandIndex + 1 and Next opens HandIndex - 1 because the list is newest
            // first. OpenHand ignores indexes outside the list, so both do nothing at the ends.
            BtnPrevious = Button("VisualizerPrevious", PreviousRecognizer, (s, e) => OpenHand(HandIndex + 1));
            // Stepping stops playback first, so the timer does not move the table after a manual
            // step.
            BtnBackward = Button("VisualizerBackward", BackwardRecognizer, (s, e) => { IsPlaying = false; ShowActions(ActionIndex - 1); });
            BtnStop = Button("VisualizerStop", StopRecognizer, (s, e) => IsPlaying = false);
            BtnPlay = Button("VisualizerPlay", PlayRecognizer, (s, e) => Play());
            BtnReplay = Button("VisualizerReplay", ReplayRecognizer, (s, e) => { ShowActions(0); Play(); });
            BtnForward = Button("VisualizerForward", ForwardRecognizer, (s, e) => { IsPlaying = false; ShowActions(ActionIndex + 1); });
            BtnNext = Button("VisualizerNext", NextRecognizer, (s, e) => OpenHand(HandIndex - 1));
            lblVisualizerSpeed = new Label { TextColor = Color.White, VerticalOptions = LayoutOptions.Center };
            var speedTap = new TapGestureRecognizer();
            // Cycles the index 1, 2, 0: x2 at 1000 ms, then x3 at 500 ms, then x1 at 2000 ms. A
            // playback already running keeps the interval it started with.
            speedTap.Tapped += (s, e) => { SpeedIndex = (SpeedIndex + 1) % Speeds.Length; lblVisualizerSpeed.Text = "x" + (SpeedIndex + 1); };
            lblVisualizerSpeed.GestureRecognizers.Add(speedTap);
            lblVisualizerSpeed.Text = "x" + (SpeedIndex + 1);
            bar.Children.Add(lblVisualizerSpeed);
            IconClose = new Image { Source = "Icon_PopupPageClose", WidthRequest = 40 };
            // Stopping first makes any pending timer tick return false once the page is closed.
            CloseIconRecognizer.Tapped += async (s, e) => { IsPlaying = false; await Navigation.PopModalAsync(); };
            IconClose.GestureRecognizers.Add(CloseIconRecognizer);
            bar.Children.Add(IconClose);
            Grid.SetRow(bar, 1);
            MainGridLayout.Children.Add(bar);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            OpenHand(HandIndex);
        }

        // Next and Previous: the neighbouring hands of the search (the list is newest first).
        void OpenHand(int index)
        {
            try
            {
                if (index < 0 || index >= Hands.Count) return;
                IsPlaying = false;
                HandIndex = index;
                objTable = Hands[index];
                SetGameType();
                objGameTablesViewModel = new GameTableVisualizerViewModel
                {
                    TableBackground = IsOmahaTable ? "OmahaTable" : "TexasTable",
                    IsTourney = IsTourney,
                    TableNameId = objTable.TableName,
                    MyRank = IsTourney ? objTable.MyRank : null,
                    RebuyCount = objTable.Rebuys,
                    LevelTime = "Level " + objTable.Level,
                    Blinds = objTable.SmallBlind.ToString(CultureInfo.InvariantCulture) + "/" + objTable.BigBlind.ToString(CultureInfo.InvariantCulture),
                };
                BindingContext = objGameTablesViewModel;
                // Each opened hand starts with no actions applied.
                ShowActions(0);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OpenHand " + ex.Message);
            }
        }

        // The table after the first count actions; after the last one the winners are paid.
        void ShowActions(int count)
        {
            // Clamped, so -1 gives 0, and 50 on a 30-action hand gives 30.
            ActionIndex = Math.Max(0, Math.Min(count, objTable.Actions.Count));
            var done = objTable.Actions.Take(ActionIndex).ToList();
            for (int n = 1; n <= 10; n++)
            {
                var player = objTable.Players.FirstOrDefault(p => p.Seat == n);
                var last = done.LastOrDefault(a => a.Seat == n);
                // An empty seat passes a null player, and a seat with no action yet passes a null
                // last action. Folded means any FOLDS action by that seat so far.
                Seat(n).Show(player, last, done.Any(a => a.Seat == n && a.Action == "FOLDS"));
            }
            int round = done.Count == 0 ? 0 : done.Last().GameStatus;
            var board = new[] { TableCard1, TableCard2, TableCard3, TableCard4, TableCard5 };
            // After the last action the whole board shows. Before that, no cards show in round 0,
            // and after it round + 2 do: 3 for round 1, 4 for round 2 and 5 for round 3, never
            // more than the board holds.
            int shown = ActionIndex == objTable.Actions.Count ? objTable.Board.Count : round == 0 ? 0 : round + 2;
            for (int i = 0; i < 5; i++)
                board[i].CardSource = i < shown && i < objTable.Board.Count ? ModCommon.PlayerCardDeck + ModCommon.GetDeckCard(objTable.Board[i]) + ".png" : null;
            // Per round, each seat counts once, with its largest amount, so a bet of 10 raised to
            // 30 in one round adds 30, not 40.
            ObjMainPot = done.GroupBy(a => (a.GameStatus, a.Seat)).Sum(g => g.Max(a => a.Amount));
            lblMainPot.Text = "Pot : " + ObjMainPot.ToString("0.##", CultureInfo.InvariantCulture);
            MainPot.PlayerChipValue = ObjMainPot;
            bool ended = ActionIndex == objTable.Actions.Count;
            // The filter passes no seats until the hand has ended. Then each winner seat shows an
            // equal share, so a pot of 90 with two winners gives 45 each.
            foreach (var seat in objTable.WinnerSeats.Where(s => ended))
                Seat(seat).ShowWinner(objTable.Pot / objTable.WinnerSeats.Count);
            SidePot1.IsVisible = EmojiMover1.IsVisible = ended;
            if (ended) SidePot1.PlayerChipValue = objTable.Pot;
            objGameTablesViewModel.HandNumber = objTable.GameNumber + (ended ? "  " + objTable.Winner + " wins " + objTable.Pot.ToString("0.##", CultureInfo.InvariantCulture) + (string.IsNullOrEmpty(objTable.HandStrength) ? "" : " with " + objTable.HandStrength) : "");
        }

        // Play steps through the actions at the chosen speed until Stop or the end.
        void Play()
        {
            if (IsPlaying) return;
            IsPlaying = true;
            // Taken before the timer starts so its callback can tell whether a newer Play has
            // replaced it.
            int run = ++PlayRun;
            Device.StartTimer(TimeSpan.FromMilliseconds(Speeds[SpeedIndex]), () =>
            {
                // Returning false ends the timer. It ends on Stop, on a newer run, or below when
                // the last action has been shown.
                if (!IsPlaying || run != PlayRun) return false;
                ShowActions(ActionIndex + 1);
                IsPlaying = ActionIndex < objTable.Actions.Count;
                return IsPlaying;
            });
        }

        public void Dispose()
        {
            // Any playback timer stops at its next tick.
            IsPlaying = false;
            handle.Dispose();
        }
    }
}
