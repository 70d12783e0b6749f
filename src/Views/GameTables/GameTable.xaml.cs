/*
 * Builds, in code, the community card slots and the seat layer of the game table page, and adds
 * them to MainGridLayout, which must already exist before either method runs. AddCommunityCards
 * places five fixed card frames in a row, then five hidden Image views bound to TableDealCard that
 * start above that row. Only when IsRITTable is true does it add a second row of five frames below
 * the first. AddPlayerControls builds a transparent one-cell grid holding the tab bar and ten seat
 * controls, routes their events to this page's handlers, and lays that grid over MainGridLayout.
 * Each call creates new views, adds them as new children and points the fields at the new
 * instances.
 */
using System;
using ZenraVel.Views.GameTables.SubViews;
using Xamarin.Forms;

namespace ZenraVel.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        #region AddCommunityCards
        /// <summary>
        /// Creates every community card view and places it as a child of MainGridLayout. The five
        /// fixed frames are added before the five animating images, and the grid draws later
        /// children on top, so a dealt image passes over the fixed cards rather than under them.
        /// </summary>
        public void AddCommunityCards()
        {
            #region Fixed Community Cards
            // Sets the starting vertical offset for the animating images, 120 scaled units above
            // the center, rounded to one decimal. For example, DisplayScaleY 1.5 gives -180.0.
            // This field must be set before the images below are built, because their TranslationY
            // reads it.
            defualtCardYLocation = Math.Round(120F * App.DisplayScaleY * -1, 1);
            // The fixed frames sit at DefaultX offsets from the center, 33 scaled units apart.
            // With DisplayScaleX 1.2 the values are 79.2, 39.6, 0, -39.6 and -79.2 for cards 5 to
            // 1, so TableCard5 is rightmost and TableCard1 leftmost. DefaultY is a fixed -30 and,
            // unlike X, is not scaled.
            TableCard5 = new CSTImageFrame()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = Math.Round(66F * App.DisplayScaleX, 1),
                DefaultY = -30
            };
            // Row 0 with span 2 and column 0 centers the frame over the whole main grid area
            // instead of one row. Every card and overlay in this file uses the same placement, so
            // all DefaultX, DefaultY and Translation offsets are measured from one shared center
            // point.
            Grid.SetRow(TableCard5, 0);
            Grid.SetRowSpan(TableCard5, 2);
            Grid.SetColumn(TableCard5, 0);
            MainGridLayout.Children.Add(TableCard5);

            // Second from the right, at +33 scaled units. It uses the same fixed DefaultY of -30
            // as the rest of this row.
            TableCard4 = new CSTImageFrame()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = Math.Round(33F * App.DisplayScaleX, 1),
                DefaultY = -30
            };
            Grid.SetRow(TableCard4, 0);
            Grid.SetRowSpan(TableCard4, 2);
            Grid.SetColumn(TableCard4, 0);
            MainGridLayout.Children.Add(TableCard4);

            // Middle card of the row, with no horizontal offset.
            TableCard3 = new CSTImageFrame()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = 0,
                DefaultY = -30
            };
            Grid.SetRow(TableCard3, 0);
            Grid.SetRowSpan(TableCard3, 2);
            Grid.SetColumn(TableCard3, 0);
            MainGridLayout.Children.Add(TableCard3);

            // Mirrors TableCard4 on the left side of the center.
            TableCard2 = new CSTImageFrame()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = Math.Round(-33F * App.DisplayScaleX, 1),
                DefaultY = -30
            };
            Grid.SetRow(TableCard2, 0);
            Grid.SetRowSpan(TableCard2, 2);
            Grid.SetColumn(TableCard2, 0);
            MainGridLayout.Children.Add(TableCard2);

            // Leftmost card, mirroring TableCard5.
            TableCard1 = new CSTImageFrame()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = Math.Round(-66F * App.DisplayScaleX, 1),
                DefaultY = -30
            };
            Grid.SetRow(TableCard1, 0);
            Grid.SetRowSpan(TableCard1, 2);
            Grid.SetColumn(TableCard1, 0);
            MainGridLayout.Children.Add(TableCard1);

            // All five frames start showing CLEARIMAGE, so the row is present but empty until card
            // values are assigned elsewhere.
            TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
            #endregion
            #region Animating Community Cards
            // Animating image for the first dealt card. It starts fully transparent (Opacity 0),
            // so it is invisible until something raises its opacity. Its size is 30 by 42 scaled
            // units, for example 36.0 by 63.0 at scales 1.2 and 1.5. TranslationX 0 together with
            // the shared Y offset means all five images start stacked at the same point above the
            // center.
            TableCard01 = new Image()
            {
                Opacity = 0,
                WidthRequest = Math.Round(30 * App.DisplayScaleX, 1),
                HeightRequest = Math.Round(42 * App.DisplayScaleY, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round(defualtCardYLocation, 1),
            };
            // The source is bound to TableDealCard on the inherited BindingContext. All five
            // images use this same path, so they always show the same picture, and it changes for
            // all of them at once when that property changes.
            TableCard01.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard01, 0);
            Grid.SetRowSpan(TableCard01, 2);
            Grid.SetColumn(TableCard01, 0);
            MainGridLayout.Children.Add(TableCard01);

            // Same setup as TableCard01: hidden, stacked at the start point, and bound to the same
            // source.
            TableCard02 = new Image()
            {
                Opacity = 0,
                WidthRequest = Math.Round(30 * App.DisplayScaleX, 1),
                HeightRequest = Math.Round(42 * App.DisplayScaleY, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round(defualtCardYLocation, 1),
            };
            TableCard02.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard02, 0);
            Grid.SetRowSpan(TableCard02, 2);
            Grid.SetColumn(TableCard02, 0);
            MainGridLayout.Children.Add(TableCard02);

            // Third animating image, identical to the others apart from its field.
            TableCard03 = new Image()
            {
                Opacity = 0,
                WidthRequest = Math.Round(30 * App.DisplayScaleX, 1),
                HeightRequest = Math.Round(42 * App.DisplayScaleY, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round(defualtCardYLocation, 1),
            };
            TableCard03.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard03, 0);
            Grid.SetRowSpan(TableCard03, 2);
            Grid.SetColumn(TableCard03, 0);
            MainGridLayout.Children.Add(TableCard03);

            // Fourth animating image, identical to the others.
            TableCard04 = new Image()
            {
                Opacity = 0,
                WidthRequest = Math.Round(30 * App.DisplayScaleX, 1),
                HeightRequest = Math.Round(42 * App.DisplayScaleY, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round(defualtCardYLocation, 1),
            };
            TableCard04.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard04, 0);
            Grid.SetRowSpan(TableCard04, 2);
            Grid.SetColumn(TableCard04, 0);
            MainGridLayout.Children.Add(TableCard04);

            // Fifth and last animating image. It is added after the other four, so it draws on top
            // of them while they are stacked.
            TableCard05 = new Image()
            {
                Opacity = 0,
                WidthRequest = Math.Round(30 * App.DisplayScaleX, 1),
                HeightRequest = Math.Round(42 * App.DisplayScaleY, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round(defualtCardYLocation, 1),
            };
            TableCard05.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard05, 0);
            Grid.SetRowSpan(TableCard05, 2);
            Grid.SetColumn(TableCard05, 0);
            MainGridLayout.Children.Add(TableCard05);
            #endregion
            #region RIT Community Cards
            // The second row is only created for RIT tables. When IsRITTable is false, none of the
            // TableRITCard fields are assigned here, so any code that uses them must respect the
            // same condition.
            if (IsRITTable)
            {
                // The second row reuses the X offsets of the first row, so each RIT card sits
                // directly under the matching fixed card. Its DefaultY is 18 scaled units below
                // the center, for example 27.0 at DisplayScaleY 1.5, compared with the unscaled
                // -30 of the first row.
                TableRITCard5 = new CSTImageFrame()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(66F * App.DisplayScaleX, 1),
                    DefaultY = Math.Round(18F * App.DisplayScaleY, 1)
                };
                // Uses the same full-area placement as the fixed cards, so the offsets share their
                // center point.
                Grid.SetRow(TableRITCard5, 0);
                Grid.SetRowSpan(TableRITCard5, 2);
                Grid.SetColumn(TableRITCard5, 0);
                MainGridLayout.Children.Add(TableRITCard5);

                TableRITCard4 = new CSTImageFrame()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(33F * App.DisplayScaleX, 1),
                    DefaultY = Math.Round(18F * App.DisplayScaleY, 1)
                };
                Grid.SetRow(TableRITCard4, 0);
                Grid.SetRowSpan(TableRITCard4, 2);
                Grid.SetColumn(TableRITCard4, 0);
                MainGridLayout.Children.Add(TableRITCard4);

                // Middle card of the second row, lined up under TableCard3.
                TableRITCard3 = new CSTImageFrame()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = 0,
                    DefaultY = Math.Round(18F * App.DisplayScaleY, 1)
                };
                Grid.SetRow(TableRITCard3, 0);
                Grid.SetRowSpan(TableRITCard3, 2);
                Grid.SetColumn(TableRITCard3, 0);
                MainGridLayout.Children.Add(TableRITCard3);

                TableRITCard2 = new CSTImageFrame()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(-33F * App.DisplayScaleX, 1),
                    DefaultY = Math.Round(18F * App.DisplayScaleY, 1)
                };
                Grid.SetRow(TableRITCard2, 0);
                Grid.SetRowSpan(TableRITCard2, 2);
                Grid.SetColumn(TableRITCard2, 0);
                MainGridLayout.Children.Add(TableRITCard2);

                // Leftmost card of the second row, lined up under TableCard1.
                TableRITCard1 = new CSTImageFrame()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(-66F * App.DisplayScaleX, 1),
                    DefaultY = Math.Round(18F * App.DisplayScaleY, 1)
                };
                Grid.SetRow(TableRITCard1, 0);
                Grid.SetRowSpan(TableRITCard1, 2);
                Grid.SetColumn(TableRITCard1, 0);
                MainGridLayout.Children.Add(TableRITCard1);

                // Clears the second row just as the first row is cleared. Each call is
                // independent, so the 1-to-5 order here, unlike 5-to-1 above, has no effect.
                TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
            }
            #endregion
        }
        #endregion
        #region Add Player Controls
        /// <summary>
        /// Builds the overlay that holds the tab bar and the ten seats, then adds it to
        /// MainGridLayout. Because it is added as a later child, it draws above anything added
        /// earlier, including the community cards if AddCommunityCards ran first.
        /// </summary>
        public void AddPlayerControls()
        {
            #region Player Control Layout
            // A transparent grid, so the table and cards underneath stay visible through the areas
            // that have no controls.
            PlayerControlSet = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
            };
            // With no existing definitions, inserting at index 0 creates the single row and
            // column. A 100-star size on the only row and column makes that one cell take all
            // available space, and every child goes into cell 0,0.
            PlayerControlSet.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            PlayerControlSet.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            #region Mutlti Table Tab Bar
            // The tab bar is pinned to the top of the overlay and is 40 scaled units tall. The -3
            // top padding pulls its content slightly upward.
            MultiTableTabBarView = new CSTMultiTableTabBar()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TranslationX = 0,
                TranslationY = 0,
                HeightRequest = 40F * App.DisplayScaleY,
                Padding = new Thickness(0, -3, 0, 0)
            };
            // Close and lobby clicks go straight to this page's handlers. TabCardCommand is
            // wrapped in a lambda that passes its single argument through unchanged.
            MultiTableTabBarView.CloseBtnClicked += OnCloseClicked;
            MultiTableTabBarView.LobbyClicked += LobbyClicked;
            MultiTableTabBarView.TabCardCommand += (obj) => TabCardCommand(obj);
            // Added before the seats, so a seat control that overlaps the tab bar draws above it.
            PlayerControlSet.Children.Add(MultiTableTabBarView, 0, 0);
            #endregion
            #endregion
            #region Player Controls Panel

            // Seats are numbered 1 to 10 through PlayerSeatPosition. Each starts in the HIDE
            // state, centered with zero translation, so the ten controls stay hidden and stacked
            // at the center until their state and translation are changed.
            Player1 = new CSTPlayerControl()
            {
                PlayerSeatPosition = 1,
                PlayerControlState = UtilityClasses.PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0
            };

            Player2 = new CSTPlayerControl()
            {
                PlayerSeatPosition = 2,
                PlayerControlState = UtilityClasses.PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0
            };

            Player3 = new CSTPlayerControl()
            {
                PlayerSeatPosition = 3,
                PlayerControlState = UtilityClasses.PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0
            };

            Player4 = new CSTPlayerControl()
            {
                PlayerSeatPosition = 4,
                PlayerControlState = UtilityClasses.PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0
            };

            Player5 = new CSTPlayerControl()
            {
                PlayerSeatPosition = 5,
                PlayerControlState = UtilityClasses.PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0
            };

            Player6 = new CSTPlayerControl()
            {
                PlayerSeatPosition = 6,
                PlayerControlState = UtilityClasses.PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0
            };

            Player7 = new CSTPlayerControl()
            {
                PlayerSeatPosition = 7,
                PlayerControlState = UtilityClasses.PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0
            };

            Player8 = new CSTPlayerControl()
            {
                PlayerSeatPosition = 8,
                PlayerControlState = UtilityClasses.PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0
            };

            Player9 = new CSTPlayerControl()
            {
                PlayerSeatPosition = 9,
                PlayerControlState = UtilityClasses.PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0
            };

            // The tenth seat has the highest position value and is otherwise the same as the rest.
            Player10 = new CSTPlayerControl()
            {
                PlayerSeatPosition = 10,
                PlayerControlState = UtilityClasses.PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0
            };

            // All ten seats share one handler, which receives the event's two arguments as they
            // are. The handler therefore has to tell seats apart from those arguments, not from
            // which subscription fired.
            Player1.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player2.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player3.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player4.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player5.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player6.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player7.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player8.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player9.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player10.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);

            // All ten seats occupy the same single cell, and their positions come only from their
            // translations. Later additions draw above earlier ones, so Player10 is on top where
            // seats overlap.
            PlayerControlSet.Children.Add(Player1, 0, 0);
            PlayerControlSet.Children.Add(Player2, 0, 0);
            PlayerControlSet.Children.Add(Player3, 0, 0);
            PlayerControlSet.Children.Add(Player4, 0, 0);
            PlayerControlSet.Children.Add(Player5, 0, 0);
            PlayerControlSet.Children.Add(Player6, 0, 0);
            PlayerControlSet.Children.Add(Player7, 0, 0);
            PlayerControlSet.Children.Add(Player8, 0, 0);
            PlayerControlSet.Children.Add(Player9, 0, 0);
            PlayerControlSet.Children.Add(Player10, 0, 0);

            // The overlay uses the same row 0, span 2, column 0 placement as the cards, so it
            // covers the same area and shares their center point.
            Grid.SetRow(PlayerControlSet, 0);
            Grid.SetRowSpan(PlayerControlSet, 2);
            Grid.SetColumn(PlayerControlSet, 0);
            MainGridLayout.Children.Add(PlayerControlSet);
            #endregion
        }

        #endregion
    }
}
