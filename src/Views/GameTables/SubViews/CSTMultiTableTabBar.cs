/*
 * Builds a horizontal tab bar for switching between game tables: a lobby icon on the left, a
 * horizontally scrolling strip of per-table card previews in the middle, and a close icon on the
 * right. The constructor runs AddControl, which lays out the three columns and calls
 * AddListViewControl to build the strip and its item template. Taps on the icons and on any
 * preview go through three gesture recognizers to the LobbyClicked, CloseBtnClicked and
 * TabCardCommand events. A preview tap passes its table's TableID. AddMessaginCenterForTopCards
 * works on the strip created during construction.
 */
using System;
using Xamarin.Forms;
using System.Net.Http;
using ModernHttpClient;
using Newtonsoft.Json;
using Lottie.Forms;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.GameTables.SubViews
{
    public class CSTMultiTableTabBar : Grid,IDisposable
    {
        /// <summary>
        /// One converter instance is shared by the seven card-visibility bindings in every
        /// generated preview cell.
        /// </summary>
        MultiTableCardConverter ObjMultiTableCardConverter = new MultiTableCardConverter();



        Image IconUser;
        Image IconClose;
        ScrollView ScrlGameTableList;
        CSTStackLayout GameTableListHeader;
        DataTemplate ListDataTemplate;

        /// <summary>
        /// Each recognizer forwards to one handler. CardItemRecognizer is attached to the tap
        /// overlay of every preview cell, so its handler tells cells apart by the sender's
        /// BindingContext.
        /// </summary>
        TapGestureRecognizer HomeIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer CloseIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer CardItemRecognizer = new TapGestureRecognizer();


        /// <summary>
        /// Raised with the TableID of the tapped preview. It is not raised when no handler is
        /// attached, because of the null-conditional invoke.
        /// </summary>
        public event TabCardCommandDelegate TabCardCommand;

        public event EventHandler LobbyClicked;
        public event MultiTabBarClose CloseBtnClicked;

        public CSTMultiTableTabBar()
        {
            // The preview cells do not use this context, since CardItemTapped reads their
            // BindingContext as Models.PlayerCards.
            BindingContext = this;
            AddControl();
            RowSpacing = 0;
            ColumnSpacing = 0;
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            VerticalOptions = LayoutOptions.CenterAndExpand;
            Padding = new Thickness(0);
        }

        /// <summary>
        /// Run once by the constructor. Each further call would add another set of row and column
        /// definitions, child views and Tapped subscriptions.
        /// </summary>
        public void AddControl()
        {

            RowDefinitions.Insert(0, new RowDefinition
            {
                Height = new GridLength(100, GridUnitType.Star)
            });  // row 0
            // Star widths of 15/70/15 split the bar proportionally. On a 400-unit-wide bar, the
            // lobby icon column gets 60, the scrolling strip 280 and the close icon column 60.
            ColumnDefinitions.Insert(0, new ColumnDefinition
            {
                Width = new GridLength(15, GridUnitType.Star)
            }); // column 0
            ColumnDefinitions.Insert(1, new ColumnDefinition
            {
                Width = new GridLength(70, GridUnitType.Star)
            }); // column 1
            ColumnDefinitions.Insert(2, new ColumnDefinition
            {
                Width = new GridLength(15, GridUnitType.Star)
            }); // column 2


            HomeIconRecognizer.Tapped += (sender, e) => {
                OnIconLobby(sender, e);
            };

            IconUser = new Image()
            {
                Source = "IconMainLobby_TableTab.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
                HeightRequest = 35,
                WidthRequest = 35
            };

            IconUser.GestureRecognizers.Add(HomeIconRecognizer);

            Grid.SetRow(IconUser, 0);
            Grid.SetColumn(IconUser, 0);
            Children.Add(IconUser);

            // The template built in AddListViewControl attaches this same recognizer to every
            // preview, so the handler is wired once here rather than per cell.
            CardItemRecognizer.Tapped += (sender, e) => {
                CardItemTapped(sender, e);
            };
            AddListViewControl();
            CloseIconRecognizer.Tapped += (sender, e) => {
                OnIconClose();
            };
            IconClose = new Image()
            {
                Source = "IconCross_TableTab.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
                HeightRequest = 35,
                WidthRequest = 35
            };
            IconClose.GestureRecognizers.Add(CloseIconRecognizer);
            Grid.SetRow(IconClose, 0);
            Grid.SetColumn(IconClose, 2);
            Children.Add(IconClose);


        }

        /// <summary>
        /// Builds the middle column: a horizontal ScrollView wrapping a CSTStackLayout whose
        /// ItemContent template produces the preview cells.
        /// </summary>
        public void AddListViewControl()
        {

            ScrlGameTableList = new ScrollView()
            {
                Orientation = ScrollOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                Padding = new Thickness(0)
            };
            GameTableListHeader = new CSTStackLayout()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                TranslationX = 0,
                TranslationY = 0,
                Padding = new Thickness(0)
            };


            // The factory runs for each generated cell, not here. Each cell is a 45-high grid with
            // a 96-wide middle column between two 1-wide columns, about 98 units per preview.
            // Every view is layered in that middle column.
            ListDataTemplate = new DataTemplate(() =>
            {

                Grid ObjGrid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Padding = new Thickness(0),
                };
                ObjGrid.RowDefinitions.Insert(0, new RowDefinition
                {
                    // height 45
                    Height = new GridLength(45, GridUnitType.Absolute)
                });

                ObjGrid.ColumnDefinitions.Insert(0, new ColumnDefinition
                {
                    // width 1
                    Width = new GridLength(1, GridUnitType.Absolute)
                });
                ObjGrid.ColumnDefinitions.Insert(1, new ColumnDefinition
                {
                    // width 96
                    Width = new GridLength(96, GridUnitType.Absolute)
                });
                ObjGrid.ColumnDefinitions.Insert(2, new ColumnDefinition
                {
                    // width 1
                    Width = new GridLength(1, GridUnitType.Absolute)
                });


                Image HighLightImg = new Image
                {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                // The highlight image comes from the item's HighLightCard value and sits beneath
                // the cards, bell and tap overlay, which are added after it in the same cell.
                HighLightImg.SetBinding(Image.SourceProperty, "HighLightCard");
                ObjGrid.Children.Add(HighLightImg, 1, 0);

                // A spacing of -1 overlaps neighbouring cards by one unit. Seven 12-wide cards
                // then take 7 × 12 − 6 = 78 units, which fits inside the 96-wide column.
                StackLayout CardGrid = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = -1, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

                Image ImgCard1 = new Image()
                {
                    // width 12
                    WidthRequest = 12,
                    HeightRequest = 21,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                ImgCard1.SetBinding(Image.SourceProperty, "PlayerCard1");
                // Each card slot binds the same PlayerCardN value twice: once as the image source,
                // and once through ObjMultiTableCardConverter to decide whether the slot is shown.
                ImgCard1.SetBinding(Image.IsVisibleProperty, "PlayerCard1", converter: ObjMultiTableCardConverter);

                CardGrid.Children.Add(ImgCard1);

                Image ImgCard2 = new Image()
                {
                    // width 12
                    WidthRequest = 12,
                    HeightRequest = 21,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                ImgCard2.SetBinding(Image.SourceProperty, "PlayerCard2");
                ImgCard2.SetBinding(Image.IsVisibleProperty, "PlayerCard2", converter: ObjMultiTableCardConverter);

                CardGrid.Children.Add(ImgCard2);

                Image ImgCard3 = new Image()
                {
                    // width 12
                    WidthRequest = 12,
                    HeightRequest = 21,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                ImgCard3.SetBinding(Image.SourceProperty, "PlayerCard3");
                ImgCard3.SetBinding(Image.IsVisibleProperty, "PlayerCard3", converter: ObjMultiTableCardConverter);

                CardGrid.Children.Add(ImgCard3);

                Image ImgCard4 = new Image()
                {
                    // width 12
                    WidthRequest = 12,
                    HeightRequest = 21,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                ImgCard4.SetBinding(Image.SourceProperty, "PlayerCard4");
                ImgCard4.SetBinding(Image.IsVisibleProperty, "PlayerCard4", converter: ObjMultiTableCardConverter);

                CardGrid.Children.Add(ImgCard4);

                Image ImgCard5 = new Image()
                {
                    // width 12
                    WidthRequest = 12,
                    HeightRequest = 21,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                ImgCard5.SetBinding(Image.SourceProperty, "PlayerCard5");
                ImgCard5.SetBinding(Image.IsVisibleProperty, "PlayerCard5", converter: ObjMultiTableCardConverter);

                CardGrid.Children.Add(ImgCard5);

                Image ImgCard6 = new Image()
                {
                    // width 12
                    WidthRequest = 12,
                    HeightRequest = 21,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                ImgCard6.SetBinding(Image.SourceProperty, "PlayerCard6");
                ImgCard6.SetBinding(Image.IsVisibleProperty, "PlayerCard6", converter: ObjMultiTableCardConverter);

                CardGrid.Children.Add(ImgCard6);

                Image ImgCard7 = new Image()
                {
                    // width 12
                    WidthRequest = 12,
                    HeightRequest = 21,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                ImgCard7.SetBinding(Image.SourceProperty, "PlayerCard7");
                ImgCard7.SetBinding(Image.IsVisibleProperty, "PlayerCard7", converter: ObjMultiTableCardConverter);

                CardGrid.Children.Add(ImgCard7);
                ObjGrid.Children.Add(CardGrid, 1, 0);

                AnimationView LottieBell = new AnimationView
                {
                    Animation = "toptablebell3.json",
                    Loop = true,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 40,
                    HeightRequest = 40,
                    AutoPlay = true
                };
                // The looping bell animation's visibility follows the item's IsSelected value.
                LottieBell.SetBinding(IsVisibleProperty, "IsSelected");
                ObjGrid.Children.Add(LottieBell, 1, 0);
                //GestureView
                BoxView GestureView = new BoxView()
                {
                    BackgroundColor = Color.Transparent,
                    Opacity = .5
                };
                // The transparent box is added last, so it is layered above the other views in the
                // middle column and takes the taps. Its BindingContext is what CardItemTapped
                // reads.
                GestureView.GestureRecognizers.Add(CardItemRecognizer);
                ObjGrid.Children.Add(GestureView, 1, 0);
                var ObjViewCell = new ViewCell
                {
                    View = ObjGrid
                };
                return ObjViewCell;

            });
            
            GameTableListHeader.ItemContent = ListDataTemplate;

            ScrlGameTableList.Content = GameTableListHeader;
            // The strip occupies the 70-star middle column, between the lobby icon in column 0 and
            // the close icon in column 2.
            Grid.SetRow(ScrlGameTableList, 0);
            Grid.SetColumn(ScrlGameTableList, 1);
            Children.Add(ScrlGameTableList);
        }


        /// <summary>
        /// Delegates to the strip's CreateMessaginCenter. Any exception is written only to the
        /// debug output and is not rethrown.
        /// </summary>
        public void AddMessaginCenterForTopCards()
        {
            try
            {
                this.GameTableListHeader.CreateMessaginCenter();
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Invokes CloseBtnClicked with no arguments. Exceptions from the call, including those
        /// thrown by handlers, are logged through ModCommon.TraceLog and not rethrown.
        /// </summary>
        void OnIconClose()
        {
            try
            {
                CloseBtnClicked();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error CSTMultiTableTabBar-OnIconClose " + e.Message.ToString());
            }
            
        }

        /// <summary>
        /// Passes the tap's sender and arguments straight to LobbyClicked. Exceptions are logged
        /// through ModCommon.TraceLog and not rethrown.
        /// </summary>
        void OnIconLobby(object sender,EventArgs args)
        {
            try
            {
                LobbyClicked(sender, args);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error CSTMultiTableTabBar-OnIconClose " + e.Message.ToString());
            }
        }

        void CardItemTapped(object sender, EventArgs args)
        {
            try
            {
                // The sender is the tapped cell's overlay BoxView, so its BindingContext is that
                // preview's item.
                var PlayerCards = (Models.PlayerCards)((BoxView)sender).BindingContext;
                // The is test is false when the BindingContext is null, so a tap on an unbound
                // cell raises nothing. A context of another type makes the cast above throw, which
                // the catch logs.
                if (PlayerCards is Models.PlayerCards)
                {
                    TabCardCommand?.Invoke(PlayerCards.TableID);
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error CSTMultiTableTabBar-CardItemTapped " + e.Message.ToString());
            }

        }

        #region IDisposable Support
        /// <summary>
        /// Guards Dispose(bool), so a repeated Dispose call, or the finalizer after an explicit
        /// Dispose, does nothing further.
        /// </summary>
        private bool disposed=false;
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);

        // Destructor
        ~CSTMultiTableTabBar()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the runtime no longer calls the finalizer for this
            // object.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            // The handle is released only on the disposing path, and only the first time, because
            // of the flag check above.
            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion
    }
}
