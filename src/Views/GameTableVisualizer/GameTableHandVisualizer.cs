/*
 * Builds a full-screen card-table replay page entirely in code and switches a set of table-type
 * flags from the loaded hand data. The constructor runs a fixed sequence of builder methods. Each
 * one creates its elements and adds them to one root grid, then the grid becomes the page content.
 * Elements are placed by translation offsets scaled with App.DisplayScaleY, and most get their
 * text or image from bindings on the page's BindingContext. SetGameType may run only after
 * objTable is assigned; it then sets the table flags and corrects the player-name offset that
 * TableInfo computed earlier.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenraVel.UtilityClasses;
using ZenraVel.Models;
using ZenraVel.Views.GameTables;
using ZenraVel.ViewModels;
using System.Diagnostics;
using System.Timers;
using System.Net.Http;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Services;
using Plugin.Settings;
using Xamarin.Essentials;
using ZenraVel.ViewModels.GameTableVisualizer;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace ZenraVel.Views.GameTableVisualizer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {

        #region UI DECLARATION

        /// <summary>
        /// Root layout created by TableBackground. Every other builder adds its children to it, so
        /// it must exist before any of them runs.
        /// </summary>
        Grid MainGridLayout;

        //BACKGROUND
        Image MainTableBackgroundImage;
        Image BackgroundImage;
        Image SponserLogo;

        // TABLE INFO
        Label lblMyRank, lblTableName, lblBlinds, lblHandnumber, lblRebuy, lblGPS;
        Label LevelTime, PlayerName;

        // CHIPS
        Label lblMainPot;
        /// <summary>
        /// Chip display for the main pot, separate from the per-seat chips and the side pots below.
        /// </summary>
        CSTImageChip MainPot;
        /// <summary>
        /// One chip display per seat, ten seats in all across this line and the next.
        /// </summary>
        CSTImageChip PlayerChip1, PlayerChip2, PlayerChip3, PlayerChip4, PlayerChip5;
        CSTImageChip PlayerChip6, PlayerChip7, PlayerChip8, PlayerChip9, PlayerChip10;

        // SIDEPOTS
        CSTImageChip SidePot1, SidePot2, SidePot3, SidePot4, SidePot5;
        CSTImageChip SidePot6, SidePot7, SidePot8, SidePot9;

        // DEALER BUTTON
        Image DealerBtn;

        // DEALCARDS
        Image DealCards1, DealCards2, DealCards3, DealCards4, DealCards5;
        Image DealCards6, DealCards7, DealCards8, DealCards9, DealCards10;

        // Table cards
        CSTImageFrame TableCard5, TableCard4, TableCard3, TableCard2, TableCard1;
        Image TableCard01, TableCard02, TableCard03, TableCard04, TableCard05;

        // Run It Twice cards
        CSTImageFrame TableRITCard5, TableRITCard4, TableRITCard3, TableRITCard2, TableRITCard1;

        // PLAYER CONTROLS
        Grid playercontrolset;
        /// <summary>
        /// One player control per seat, numbered 1 to 10 like the chip, deal-card and emoji fields.
        /// </summary>
        CSTVisualizerPlayerControl Player1, Player2, Player3, Player4, Player5;
        CSTVisualizerPlayerControl Player6, Player7, Player8, Player9, Player10;

        // EMOJIS
        Image EmojiMover1, EmojiMover2, EmojiMover3, EmojiMover4, EmojiMover5;
        Image EmojiMover6, EmojiMover7, EmojiMover8, EmojiMover9, EmojiMover10;

        // ACTION BUTTONS
        Image BtnPlay, BtnStop, BtnReplay, BtnForward, BtnBackward, BtnNext, BtnPrevious,
              IconMenu, IconClose;
        Label lblVisualizerSpeed;


        #endregion UI DECLARATION

        #region GLOBAL VARIABLE DECLARATION

        GameTableVisualizerViewModel objGameTablesViewModel;
        public BaseGameTable objBaseGameTable, objBaseGameTableAllCommandAction, objBaseGamePlayerAllCommandAction;
        List<int> PlayerPositionArray;
        public Dictionary<int, PlayerChipCoOrdinates> PlayerDealerCoordinate, TempPlayerDealerCoordinate;
        public Dictionary<int, PlayerChipCoOrdinates> PlayerChipCoordinate, PlayerSeatCoordinate;

        /// <summary>
        /// Converter instance passed to the SponserLogo image binding in TableBackground.
        /// </summary>
        GameTableSPONSERLOGOFromURL SetTableSponserLogo = new GameTableSPONSERLOGOFromURL();

        OpacityConverter ObjOpacityConverter = new OpacityConverter();

        int Count = 1;
        string ActionButtons = string.Empty;

        #region HAND DETAILS
        /// <summary>
        /// Side-pot amounts as floats, keyed by an int index.
        /// </summary>
        public Dictionary<int, float> sidePotArray = new Dictionary<int, float>();
        public Dictionary<int, int> moveSidePotArray = new Dictionary<int, int>();
        Dictionary<int, float> splitPotList = new Dictionary<int, float>();

        LastHandDetailsList CurrentHandDeatials;
        AskCreditData ObjCreditData = new AskCreditData();

        string ShowMuckOtherUserName;

        /// <summary>
        /// IsTourney is also read by the PlayerName offset. TableInfo reads it during construction,
        /// before SetGameType can set it, and SetGameType reads it again afterwards.
        /// </summary>
        public bool IsTourney, IsAnonymous;
        /// <summary>
        /// All of these default to false. SetGameType sets them to true for particular game IDs and
        /// clears some of them only in cases "23" to "26".
        /// </summary>
        bool IsAutoMuck, IsRITTable, IsOmahaTable, IsTexasTourney, IsOmahaTourney, IsOmahaTable5, IsOmahaTable6, IsOmahaTable7, IsActionTaken;
        public bool VisualizerOpenFromTable;

        int levelChangeCounter, tourneyCounter;

        System.Timers.Timer levelChangeTimer, TournamentStartTimer;

        int SplitPotCount;

        long HandNum;
        double currentHandRake;
        double ObjMainPot;

        int DealerSeatNo;
        double defualtCardYLocation;

        /// <summary>
        /// One tap recognizer per icon or playback button, all created when the page is
        /// constructed.
        /// </summary>
        TapGestureRecognizer CloseIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer MenuIconRecognizer = new TapGestureRecognizer();

        public string RefererID= string.Empty;

        TapGestureRecognizer PreviousRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer BackwardRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer StopRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer PlayRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer ReplayRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer ForwardRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer NextRecognizer = new TapGestureRecognizer();
        /// <summary>
        /// Hand data for the table. It must be assigned before SetGameType is called, because that
        /// method reads its GameID and IsAnonymous.
        /// </summary>
        HandVisualizerDataList objTable;
        bool IsExist, OpenRITCardGroup1 = false, OpenRITCardGroup2 = false, OpenCardGroup1 = false, OpenCardGroup2 = false;
        bool isRoundCommand;

        #endregion HAND DETAILS

        bool disposed;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        #endregion GLOBAL VARIABLE DECLARATION

        #region CONSTRUCTOR DECLARATION

        /// <summary>
        /// The builder order matters: TableBackground creates MainGridLayout, and every later
        /// builder adds into that grid. Children added later are drawn above earlier ones, so the
        /// background comes first and the action buttons last.
        /// </summary>
        public GameTableHandVisualizer()
        {
            // If any builder throws, the rest are skipped and the exception is logged through
            // ModCommon.TraceLog. Content is then never assigned, so the page stays blank.
            try
            {
                TableBackground();
                TableInfo();
                PlayerChips();
                PlayerSidePots();
                DealerButton();
                DealCards();
                AddCommunityCards();
                AddPlayerControls();
                EmojiMover();
                AddActionButtons();

                // Content is assigned only after every builder has added its children.
                Content = MainGridLayout;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format(
                   "CreateGameTable - Message = {0} , STACKSTARCE = {1}",
                                    ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Maps the GameID string to table-type flags. Several IDs share a mapping: "2" and "3" set
        /// only IsOmahaTable, "14" adds IsRITTable, and "8"/"9" and "10"/"11" mark Texas and Omaha
        /// tourneys. An ID with no case, such as "1", leaves every flag unchanged. Most cases only
        /// set flags to true, so calling the method again with a different ID keeps flags set by
        /// the earlier call.
        /// </summary>
        public void SetGameType()
        {
            var ObjGameType = objTable.GameID;
            switch (ObjGameType)
            {
                case "2":
                    IsOmahaTable = true;
                    break;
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
                case "8":
                    IsTourney = true;
                    IsTexasTourney = true;
                    break;
                case "9":
                    IsTourney = true;
                    IsTexasTourney = true;
                    break;
                case "10":
                    IsTourney = true;
                    IsOmahaTourney = true;
                    break;
                case "11":
                    IsTourney = true;
                    IsOmahaTourney = true;
                    break;
                case "18":
                    IsOmahaTable5 = true;
                    break;
                case "19":
                    IsRITTable = true;
                    IsOmahaTable5 = true;
                    break;
                case "21":
                    IsOmahaTable5 = true;
                    break;
                // Cases "23" to "26" are the only ones that explicitly clear flags. They keep
                // IsOmahaTable6 and IsOmahaTable7 mutually exclusive and reset IsRITTable for the
                // non-RIT IDs "23" and "25".
                case "23":
                    IsOmahaTable6 = true;
                    IsOmahaTable7 = false;
                    IsRITTable = false;
                    break;
                case "24":
                    IsRITTable = true;
                    IsOmahaTable6 = true;
                    IsOmahaTable7 = false;
                    break;
                case "25":
                    IsOmahaTable7 = true;
                    IsOmahaTable6 = false;
                    IsRITTable = false;
                    break;
                case "26":
                    IsOmahaTable7 = true;
                    IsRITTable = true;
                    IsOmahaTable6 = false;
                    break;
                default:
                    break;
            };

            IsAnonymous = objTable.IsAnonymous;
            // This repeats the offset rule from TableInfo. That calculation ran in the constructor
            // while IsTourney was still false, so tourney tables need it recalculated here. For
            // example, with DisplayScaleY 1.5 the label moves from 97.5 to 142.5. That clears the
            // Rebuy (65) and LevelTime (75) rows, which show only on tourneys.
            PlayerName.TranslationY = IsTourney ? Math.Round(App.DisplayScaleY * 95, 1) : Math.Round(App.DisplayScaleY * 65, 1);
        }
        #endregion CONSTRUCTOR DECLARATION


        #region TABLE COMPONENTS

        /// <summary>
        /// Creates the root grid and layers three images over both of its rows. The full-page
        /// background goes first, then the centred table image, then the sponsor logo, so each
        /// later image draws above the one before.
        /// </summary>
        public void TableBackground()
        {
            MainGridLayout = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

            };
            // Star heights of 92 and 8 split the page height in that ratio between the two rows.
            // Spanning elements below cover both rows.
            MainGridLayout.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(92, GridUnitType.Star) });
            MainGridLayout.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            MainGridLayout.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            // AspectFill scales the image to cover the whole grid and crops whatever overflows.
            MainTableBackgroundImage = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill,

            };
            // The source comes from the context's MainTableBackground value, and the binding has a
            // ".png" string format.
            MainTableBackgroundImage.SetBinding(Image.SourceProperty, new Binding("MainTableBackground", stringFormat: "{0}.png"));
            Grid.SetRow(MainTableBackgroundImage, 0);
            Grid.SetRowSpan(MainTableBackgroundImage, 2);
            Grid.SetColumn(MainTableBackgroundImage, 0);
            MainGridLayout.Children.Add(MainTableBackgroundImage);

            // Background for tables
            BackgroundImage = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
            };
            BackgroundImage.SetBinding(Image.SourceProperty, new Binding("TableBackground", stringFormat: "{0}.png"));
            Grid.SetRow(BackgroundImage, 0);
            Grid.SetRowSpan(BackgroundImage, 2);
            Grid.SetColumn(BackgroundImage, 0);
            MainGridLayout.Children.Add(BackgroundImage);

            SponserLogo = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,

                WidthRequest = 160,
                HeightRequest = 82,
            };
            // The logo value goes through SetTableSponserLogo to produce the image source. The
            // size request stays fixed at 160 by 82 whatever the display scale.
            SponserLogo.SetBinding(Image.SourceProperty, new Binding("SponserLogo", converter: SetTableSponserLogo));
            Grid.SetRow(SponserLogo, 0);
            Grid.SetRowSpan(SponserLogo, 2);
            Grid.SetColumn(SponserLogo, 0);
            MainGridLayout.Children.Add(SponserLogo);
        }

        /// <summary>
        /// Adds the text overlays. Rank sits at the top-left, and the other labels are centred and
        /// stacked downward by scaled Y offsets of 35, 45, 55, 65 and 75. For example, with
        /// DisplayScaleY 2 those become 70, 90, 110, 130 and 150. Opacity is low so the labels stay
        /// faint over the table art.
        /// </summary>
        public void TableInfo()
        {
            lblMyRank = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                Opacity = 0.8,
                FontSize = 12,
                TranslationX = 15,
                TranslationY = Math.Round(App.DisplayScaleY * 40, 1),
            };
            lblMyRank.SetBinding(Label.TextProperty, new Binding("MyRank"));
            Grid.SetRow(lblMyRank, 0);
            Grid.SetRowSpan(lblMyRank, 2);
            Grid.SetColumn(lblMyRank, 0);
            MainGridLayout.Children.Add(lblMyRank);

            lblTableName = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * 35, 1),
            };
            // Shows the context's TableNameId at the 35 offset, the top of the centred stack.
            lblTableName.SetBinding(Label.TextProperty, new Binding("TableNameId"));
            Grid.SetRow(lblTableName, 0);
            Grid.SetRowSpan(lblTableName, 2);
            Grid.SetColumn(lblTableName, 0);
            MainGridLayout.Children.Add(lblTableName);

            lblBlinds = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * 45, 1),
            };
            // The "Blinds:" prefix comes from the string format on the bound value.
            lblBlinds.SetBinding(Label.TextProperty, new Binding("Blinds", stringFormat: "Blinds:{0}"));
            Grid.SetRow(lblBlinds, 0);
            Grid.SetRowSpan(lblBlinds, 2);
            Grid.SetColumn(lblBlinds, 0);
            MainGridLayout.Children.Add(lblBlinds);

            lblHandnumber = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * 55, 1),
            };
            // Shows the context's HandNumber with a "Hand Number : " prefix at the 55 offset.
            lblHandnumber.SetBinding(Label.TextProperty, new Binding("HandNumber", stringFormat: "Hand Number : {0}"));
            Grid.SetRow(lblHandnumber, 0);
            Grid.SetRowSpan(lblHandnumber, 2);
            Grid.SetColumn(lblHandnumber, 0);
            MainGridLayout.Children.Add(lblHandnumber);

            lblRebuy = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * 65, 1),
            };
            // Rebuy shares the 65 offset with the non-tourney player-name position. It is visible
            // only when the context reports a tourney, and in that case the name label moves down.
            lblRebuy.SetBinding(Label.TextProperty, new Binding("RebuyCount", stringFormat: "Rebuy : {0}"));
            // This binds to an IsTourney value on the BindingContext, not to the page's IsTourney
            // field that SetGameType sets.
            lblRebuy.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
            Grid.SetRow(lblRebuy, 0);
            Grid.SetRowSpan(lblRebuy, 2);
            Grid.SetColumn(lblRebuy, 0);
            MainGridLayout.Children.Add(lblRebuy);

            lblGPS = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = 12,
                Text = "",
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * 65, 1),
            };
            Grid.SetRow(lblGPS, 0);
            Grid.SetRowSpan(lblGPS, 2);
            Grid.SetColumn(lblGPS, 0);

            // Level time uses yellow text and, like Rebuy, is visible only for tourneys.
            LevelTime = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Yellow,
                Opacity = 0.4,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * 75, 1),
            };
            LevelTime.SetBinding(Label.TextProperty, new Binding("LevelTime"));
            LevelTime.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
            Grid.SetRow(LevelTime, 0);
            Grid.SetRowSpan(LevelTime, 2);
            Grid.SetColumn(LevelTime, 0);
            MainGridLayout.Children.Add(LevelTime);

            // Tourney tables put the name at 95 and others at 65. Here IsTourney still holds its
            // default false, so SetGameType recomputes the offset later.
            PlayerName = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.4,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = IsTourney ? Math.Round(App.DisplayScaleY * 95, 1) : Math.Round(App.DisplayScaleY * 65, 1),
            };
            // This binding names an explicit source, so it shows UserEmail from
            // App.objMainUserViewModel whatever the page's BindingContext is.
            PlayerName.SetBinding(Label.TextProperty, new Binding("UserEmail", source: App.objMainUserViewModel));
            Grid.SetRow(PlayerName, 0);
            Grid.SetRowSpan(PlayerName, 2);
            Grid.SetColumn(PlayerName, 0);
            MainGridLayout.Children.Add(PlayerName);
        }

        #endregion TABLE COMPONENTS
    }
}
