/*
 * Builds a poker table screen in code and routes the table server's commands to it. The
 * constructor first sets the game-type flags from the table's GameID. It then creates the view
 * model, three BaseGameTable notifiers and the player-card record, builds the views into
 * MainGridLayout, subscribes handlers to the view model's command event, and only then starts the
 * socket on a worker task. Table commands update the board, pot, notices and buy-in form, while
 * seat taps and popup results go back to the server as tab-separated lines through
 * SendTableCommand. Disposing closes the view model's socket once.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.GameTables;
using ZenraVel.Views.Chat;
using ZenraVel.Views.CocossharpGameTable.POPUPPAGES;
using ZenraVel.Views.GameTables.SubViews;

namespace ZenraVel.Views.GameTables
{
    // The poker table screen, built in code: its fields, constructor and the handlers its other parts call.
    public partial class GameTable : ContentPage, IDisposable
    {
        #region UI DECLARATION
        Grid MainGridLayout, PlayerControlSet;
        Image MainTableBackgroundImage, SponserLogo, IconChat, imgSlider;
        Label lblTableName, lblBlinds;
        CSTImageChip MainPot;
        CSTNotificationBox ObjNotificationBox;
        Image DealCards1, DealCards2, DealCards3, DealCards4, DealCards5, DealCards6, DealCards7, DealCards8, DealCards9, DealCards10;
        CSTImageFrame TableCard1, TableCard2, TableCard3, TableCard4, TableCard5;
        Image TableCard01, TableCard02, TableCard03, TableCard04, TableCard05;
        CSTImageFrame TableRITCard1, TableRITCard2, TableRITCard3, TableRITCard4, TableRITCard5;
        CSTMultiTableTabBar MultiTableTabBarView;
        CSTPlayerControl Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10;
        Image EmojiMover1, EmojiMover2, EmojiMover3, EmojiMover4, EmojiMover5, EmojiMover6, EmojiMover7, EmojiMover8, EmojiMover9, EmojiMover10;
        CSTGameTableBetBarControl BetBar;
        CSTActionButtons PlayerActionButton;
        CSTPrePlayButton PlayerPrePlayButton;
        CSTActionControl ActionControl;
        View slideUp = new Grid { IsVisible = false };
        TapGestureRecognizer SponserLogoRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer ChatIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer SloderIconRecognizer = new TapGestureRecognizer();
        GameTableSPONSERLOGOFromURL SetTableSponserLogo = new GameTableSPONSERLOGOFromURL();
        #endregion

        #region GLOBAL VARIABLE DECLARATION
        /// <summary>
        /// The table this screen shows; its tableid and GameID drive the game-type flags, the
        /// player-card record and the commands sent to the server.
        /// </summary>
        Table objTable;
        public GameTablesViewModel objGameTablesViewModel;
        /// <summary>
        /// Three separate notifiers: the first feeds all ten seat controls, and the other two
        /// (wired in AddPlayActions) feed the action buttons and the pre-play buttons.
        /// </summary>
        public BaseGameTable objBaseGameTable, objBaseGameTableAction, objBaseGameTablePrePlayeAction;
        public CreditForm ObjTableCreditForm;
        public PlayerCards ObjPlayerCards;
        LastHandDetailsList CurrentHandDeatials;
        ChatBox ObjChatBox;
        System.Timers.Timer levelChangeTimer;
        string ShowMuckOtherUserName;
        public bool IsTourney;
        bool IsRITTable, IsOmahaTable, IsOmahaTourney, IsOmahaTable5, IsOmahaTable6, IsOmahaTable7, IsActionTaken;
        double defualtCardYLocation;
        /// <summary>
        /// Starts at 0, so the first SetDealerChip call with a real seat always counts as a new
        /// hand.
        /// </summary>
        int DealerSeatNo;
        bool disposed;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);
        #endregion

        /// <summary>
        /// The order of steps matters. SetGameType must run before the builders because TableInfo
        /// and the tourney check read IsTourney. TableBackground must run first among the builders
        /// because it creates the grid the others add to. Subscriptions need the ten player
        /// controls to exist already.
        /// </summary>
        public GameTable(Table ObjTable)
        {
            try
            {
                // Stored before SetGameType, which switches on objTable.GameID.
                objTable = ObjTable;
                SetGameType();
                objGameTablesViewModel = new GameTablesViewModel(ObjTable);
                // The bindings made in TableInfo (TableName, Blinds) resolve against this view
                // model.
                BindingContext = objGameTablesViewModel;
                objBaseGameTable = new BaseGameTable();
                objBaseGameTableAction = new BaseGameTable();
                objBaseGameTablePrePlayeAction = new BaseGameTable();
                // The card record carries this table's id, so it is tied to this table.
                ObjPlayerCards = new PlayerCards { TableID = ObjTable.tableid };

                TableBackground();
                TableInfo();
                DealCards();
                AddCommunityCards();
                AddPlayerControls();
                ChatAndMenuIcon();
                EmojiMover();
                AddActionButtons();
                // Tourney-only views are added only when SetGameType marked the table as a
                // tourney.
                if (IsTourney) AddTourneyViews();
                AddTableMenu();
                // Content is set only after every builder has run, so the page appears complete.
                Content = MainGridLayout;

                // Each seat control listens to the same notifier, so one UpdatePlayerControl raise
                // reaches all ten seats, and each control decides whether the update is its own.
                foreach (var ObjPlayer in new[] { Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10 })
                    objBaseGameTable.UpdatePlayerControl += ObjPlayer.NotifyPlayerControl;
                // Several handlers share UpdateGameTableAllCommands and each receives every
                // command; the table handler below acts only on its own command names and ignores
                // the rest.
                objGameTablesViewModel.UpdateGameTableAllCommands += ObjBaseGameTableAllCommandAction_UpdatePlayerControl;
                objGameTablesViewModel.UpdateGameTableAllCommands += ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl;
                objGameTablesViewModel.UpdateGameTableAllCommands += EmojiCommand_UpdateGameTable;
                objGameTablesViewModel.ServerNotReachable += GameTable_ServerNotReachable;
                AddPlayActions();
                // Started last and off the calling thread, so every handler is already subscribed
                // before the first server command can arrive.
                Task.Run(() => objGameTablesViewModel.ConnectSocket());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("CreateGameTable - Message = {0} , STACKSTARCE = {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Sets the game-type flags from GameID; a GameID not listed sets no flag, leaving every
        /// flag at its default false.
        /// </summary>
        public void SetGameType()
        {
            switch (objTable.GameID)
            {
                case "2":
                case "3":
                    IsOmahaTable = true;
                    break;
                case "14":
                    IsRITTable = true;
                    IsOmahaTable = true;
                    break;
                case "13":
                    IsRITTable = true;
                    break;
                case "10":
                case "11":
                    IsTourney = true;
                    IsOmahaTourney = true;
                    break;
                case "8":
                case "9":
                    IsTourney = true;
                    break;
                case "19":
                    IsRITTable = true;
                    IsOmahaTable5 = true;
                    break;
                case "18":
                case "21":
                    IsOmahaTable5 = true;
                    break;
                case "24":
                case "23":
                    // The two IDs share the IsOmahaTable6 flag and differ only in IsRITTable,
                    // which is true for "24" and false for "23".
                    IsRITTable = objTable.GameID == "24";
                    IsOmahaTable6 = true;
                    break;
                case "26":
                case "25":
                    // The same pattern applies here: "26" sets IsRITTable and "25" does not, and
                    // both set IsOmahaTable7.
                    IsRITTable = objTable.GameID == "26";
                    IsOmahaTable7 = true;
                    break;
            }
        }

        #region TABLE COMPONENTS
        public void TableBackground()
        {
            // Creates the root grid that every other builder adds its views to.
            MainGridLayout = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // The two rows split the height 92 to 8 by star sizing; for example, a height of 1000
            // gives rows of 920 and 80.
            MainGridLayout.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(92, GridUnitType.Star) });
            MainGridLayout.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            MainGridLayout.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            MainTableBackgroundImage = new Image
            {
                Source = SettingsImplementationChanges.TABLEBGNAME,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill,
            };
            Grid.SetRow(MainTableBackgroundImage, 0);
            // The background spans both rows, so it lies under the whole screen, including the
            // bottom strip.
            Grid.SetRowSpan(MainTableBackgroundImage, 2);
            MainGridLayout.Children.Add(MainTableBackgroundImage);
        }

        public void TableInfo()
        {
            // Offsets scale with App.DisplayScaleY and are rounded to one decimal; for example, at
            // a scale of 1.5 the name sits at 52.5, the blinds at 67.5 and the pot at -105.
            lblTableName = new Label { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TextColor = Color.White, Opacity = 0.3, FontSize = 12, TranslationY = Math.Round(App.DisplayScaleY * 35, 1) };
            lblTableName.SetBinding(Label.TextProperty, new Binding("TableName"));
            lblBlinds = new Label { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TextColor = Color.White, Opacity = 0.3, FontSize = 12, TranslationY = Math.Round(App.DisplayScaleY * 45, 1) };
            // The bound Blinds value is shown with a prefix; for example, a value X displays as
            // "Blinds:X".
            lblBlinds.SetBinding(Label.TextProperty, new Binding("Blinds", stringFormat: "Blinds:{0}"));
            MainPot = new CSTImageChip { IsVisible = false, IsTourney = IsTourney, TranslationY = Math.Round(App.DisplayScaleY * -70, 1) };
            ObjNotificationBox = new CSTNotificationBox { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            foreach (View ObjView in new View[] { lblTableName, lblBlinds, MainPot, ObjNotificationBox })
            {
                // These views get no row, so they start in row 0 and span both rows, centring over
                // the whole table; they are added after the background, so they draw on top of it.
                Grid.SetRowSpan(ObjView, 2);
                MainGridLayout.Children.Add(ObjView);
            }
        }
        #endregion

        #region Table Commands
        // The table's own commands: the board (TABLECARDS), the pot (MAINPOT), a timed notice (TABLENOTIFICATION) and the buy-in the server asks for (ASKCREDIT).
        private Task ObjBaseGameTableAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                // The fields used start at d[1].
                string[] d = e.objCommandDetails;
                switch (e.command)
                {
                    case "TABLECARDS":
                        // Card codes are space-separated and empty entries are dropped. For
                        // example, "12 40 7" fills the first three frames and clears frames four
                        // and five with CLEARIMAGE. A non-numeric code throws, leaving the later
                        // frames unchanged.
                        string[] Cards = d[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        CSTImageFrame[] TableCards = { TableCard1, TableCard2, TableCard3, TableCard4, TableCard5 };
                        for (int i = 0; i < TableCards.Length; i++)
                            TableCards[i].SetCardValue(i < Cards.Length ? ModCommon.GetDeckCard(Convert.ToInt32(Cards[i])) : GameCardValues.CLEARIMAGE);
                        // [2] the second board of a hand run twice
                        string[] RITCards = d.Length > 2 ? d[2].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                        CSTImageFrame[] RITTableCards = { TableRITCard1, TableRITCard2, TableRITCard3, TableRITCard4, TableRITCard5 };
                        // IsRITTable is part of the loop condition, so on other tables the second
                        // board frames are never touched.
                        for (int i = 0; IsRITTable && i < RITTableCards.Length; i++)
                            RITTableCards[i].SetCardValue(i < RITCards.Length ? ModCommon.GetDeckCard(Convert.ToInt32(RITCards[i])) : GameCardValues.CLEARIMAGE);
                        break;
                    case "MAINPOT":
                        // The invariant culture keeps "12.5" parsing the same way whatever the
                        // device's locale.
                        MainPot.PlayerChipValue = Convert.ToDouble(d[1], CultureInfo.InvariantCulture);
                        break;
                    case "TABLENOTIFICATION": // [1] the notice, [2] how long it shows, in ms
                        // The returned task is discarded, so the handler returns at once while the
                        // notice shows for the given time.
                        _ = ObjNotificationBox.ShowNotificationControl(d[1], Convert.ToInt32(d[2]));
                        break;
                    case "ASKCREDIT":
                        // The fields d[1] to d[5] fill the form's data, and d[6] is the form's
                        // waiting time; a missing field throws and ends up in the catch below.
                        ShowCreditForm(new AskCreditData
                        {
                            SeatNo = e.playerSeatNo,
                            BigBlind = Convert.ToDouble(d[1], CultureInfo.InvariantCulture),
                            Credit = Convert.ToDouble(d[2], CultureInfo.InvariantCulture),
                            Min_Limit = Convert.ToDouble(d[3], CultureInfo.InvariantCulture),
                            Max_Limit = Convert.ToDouble(d[4], CultureInfo.InvariantCulture),
                            TableCredit = Convert.ToDouble(d[5], CultureInfo.InvariantCulture),
                        }, Convert.ToInt32(d[6]));
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable TableCommand " + e.command + " " + ex.Message);
            }
            // All the work is synchronous, so a completed task is returned.
            return Task.CompletedTask;
        }

        // A tap on an empty seat (or on my own seat) asks the server to keep it for me; it answers with ASKCREDIT.
        void PlayerControl_OnSeatHereClicked(int SeatNo, PlayerState State)
        {
            try
            {
                // A seat held by another player opens that player's profile instead of trying to
                // reserve it.
                if (State == PlayerState.PLAYER && SeatNo != objGameTablesViewModel.MySeatNo)
                {
                    OpenOtherProfile(SeatNo);
                    return;
                }
                objGameTablesViewModel.SeatNoForReserve = SeatNo;
                // The line sent is "RESERVESEAT\t<email>\t<seat>\n". When there is no socket
                // client, the null-conditional sends nothing and no error is raised.
                objGameTablesViewModel.objAsyncSocketClient?.SendCommand.Execute(string.Format("RESERVESEAT\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, SeatNo));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable PlayerControl_OnSeatHereClicked " + ex.Message);
            }
        }

        // Buy-in for a free seat, or reload for my own seat.
        public void ShowCreditForm(AskCreditData ObjCreditData, int TimeToWait)
        {
            try
            {
                // Only one credit form at a time: a second request is dropped while a form is
                // still open.
                if (ObjTableCreditForm != null && ObjTableCreditForm.IsPageOpen)
                    return;
                // IsSeated is true when the request is for my own seat; for example, with MySeatNo
                // 3 and a request for seat 3 the form is a reload and its seat button is hidden.
                ObjTableCreditForm = new CreditForm(TimeToWait) { ObjCreditBox = ObjCreditData, IsSeated = ObjCreditData.SeatNo == objGameTablesViewModel.MySeatNo, IsPageOpen = true };
                ObjTableCreditForm.IsShowSeatButton(!ObjTableCreditForm.IsSeated);
                // The form's result goes straight to the server through SendTableCommand.
                ObjTableCreditForm.PopupCommand += SendTableCommand;
                PopupNavigation.Instance.PushAsync(ObjTableCreditForm);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable ShowCreditForm " + ex.Message);
            }
        }

        // A popup's command goes to the table server as one line of tab-separated fields.
        void SendTableCommand(string[] ObjCommand)
        {
            try
            {
                // For example, {"SITOUT", email} is sent as "SITOUT\t<email>\n". As with seat
                // reservation, nothing is sent when there is no socket client.
                objGameTablesViewModel.objAsyncSocketClient?.SendCommand.Execute(string.Join("\t", ObjCommand) + "\n");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable PopupCommand " + ex.Message);
            }
        }
        #endregion

        #region Player Controls
        // The dealer chip moving to another seat is a new hand dealt: the last hand's actions, its winner's text and its Show/Muck panel go.
        public void SetDealerChip(int SeatNo)
        {
            // A repeated call with the same seat only refreshes IsDealer, and no actions are
            // cleared.
            bool IsNewHand = SeatNo != DealerSeatNo;
            DealerSeatNo = SeatNo;
            foreach (var ObjPlayer in new[] { Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10 })
            {
                ObjPlayer.OBJPlayerModel.IsDealer = ObjPlayer.PlayerSeatPosition == SeatNo;
                if (IsNewHand)
                    ObjPlayer.OBJPlayerModel.PlayerAction = "";
            }
            // Only the Show/Muck and winning panels are closed; any other panel stays as it was.
            if (IsNewHand && (ActionControl.ControlPNLType == GameActionPanel.SHOWMUCKPANEL || ActionControl.ControlPNLType == GameActionPanel.WININGPANEL))
                ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
        }

        PlayerModel GetPlayerComponent(int SeatNo)
        {
            // Seats are numbered from 1 and map to array indexes 0 to 9; seat 0 or any seat above
            // 10 throws IndexOutOfRangeException.
            return new[] { Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10 }[SeatNo - 1].OBJPlayerModel;
        }

        public void ShowHideBetBar(bool IsShow)
        {
            BetBar.IsVisible = IsShow;
        }

        void HideActionControlButtons()
        {
            PlayerActionButton.IsVisible = false;
            PlayerPrePlayButton.IsVisible = false;
            ShowHideBetBar(false);
        }
        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A shared flag: when tables are switched, the old page's disappearing and the new
            // page's appearing each set it.
            ModCommon.IsGameTableOpen = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ModCommon.IsGameTableOpen = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls, such as Dispose after CloseGameTable, do
            // nothing.
            if (disposed)
                return;
            if (disposing)
            {
                // Closes the table's socket; the null-conditional covers a constructor that failed
                // before the view model was created.
                objGameTablesViewModel?.CloseSocketConnection();
                handle.Dispose();
            }
            disposed = true;
        }
    }
}
