/*
 * Builds one row cell for a hand-history list in code rather than XAML. LoadDataTemplate makes a
 * NativeViewCell whose view is a ten-column grid. On that grid it layers a background image, seven
 * overlapping hole-card images, five board-card images and four labels, with the images and two of
 * the labels bound to properties of the row's data. AddToGrid puts every view in row 0.
 * CreateOpenCard gets its converter through FindResource, which looks in the parentValues elements
 * first and then in application resources.
 */
using System;
using ZenraVel.NativeControls;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        public PlayerHandHistory()
        {
            // Loads the page's XAML-defined content; it must run before any named elements from
            // that markup are used.
            InitializeComponent();
        }

        private sealed partial class HandHistoryItemTemplate
        {
            internal object LoadDataTemplate()
            {
                var cell = new NativeViewCell();
                // The cell gets its own name scope so that the "ClubGrid" name registered below is
                // found within this cell only.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                var clubGrid = new Grid
                {
                    StyleId = "ClubGrid",
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(0)
                };
                ((INameScope)nameScope).RegisterName("ClubGrid", clubGrid);

                // Star widths add up to 104, so column 1 gets 15/104 of the row width and each of
                // the board columns 4 to 8 gets 12/104. No view starts in columns 3 or 9, so they
                // act only as gaps.
                foreach (var width in new[] { 1, 15, 20, 5, 12, 12, 12, 12, 12, 3 })
                {
                    clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                }
                clubGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(82) });
                // No view is placed in this 3-unit row because AddToGrid always uses row 0, so it
                // works as spacing between rows.
                clubGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });

                var background = new Image
                {
                    Aspect = Aspect.Fill,
                    Source = "HandCardsBG",
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(5, 5, 5, 5)
                };
                // Added first so that it is drawn behind the cards and labels. It spans all ten
                // columns.
                AddToGrid(clubGrid, background, 0, 10);

                // The first three cards share column 1. The left margins 2, 15 and 28 fan them out
                // to the right, and each matching negative right margin keeps the card's slot the
                // same size.
                AddToGrid(clubGrid, CreateCard("MyCard1", new Thickness(2, 0, -2, 0), 0), 1, 1);
                AddToGrid(clubGrid, CreateCard("MyCard2", new Thickness(15, 0, -15, 0), 0), 1, 1);
                AddToGrid(clubGrid, CreateCard("MyCard3", new Thickness(28, 0, -28, 0), 0), 1, 1);
                // The cards in column 2 use TranslationX and uneven margins to overlap one another
                // and the column 1 cards.
                AddToGrid(clubGrid, CreateCard("MyCard4", new Thickness(1.5, 0, -1.5, 0), -12), 2, 1);
                AddToGrid(clubGrid, CreateCard("MyCard5", new Thickness(14.5, 0, -14.5, 0), -12), 2, 1);
                AddToGrid(clubGrid, CreateCard("MyCard6", new Thickness(18.5, 0, -14.5, 0), 0), 2, 1);
                AddToGrid(clubGrid, CreateCard("MyCard7", new Thickness(22, 0, -35, 0), 0), 2, 1);

                // The board cards are bound through a resource converter, unlike the hole cards,
                // which bind their source path directly.
                AddToGrid(clubGrid, CreateOpenCard("OpenCard1"), 4, 1);
                AddToGrid(clubGrid, CreateOpenCard("OpenCard2"), 5, 1);
                AddToGrid(clubGrid, CreateOpenCard("OpenCard3"), 6, 1);
                AddToGrid(clubGrid, CreateOpenCard("OpenCard4"), 7, 1);
                AddToGrid(clubGrid, CreateOpenCard("OpenCard5"), 8, 1);

                var handNumberLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 8,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(10, 5, 0, 0)
                };
                handNumberLabel.SetBinding(Label.TextProperty, new Binding("HandNumber", stringFormat: "Hands ID: {0}"));
                AddToGrid(clubGrid, handNumberLabel, 0, 10);

                var playerNameLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 8,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(10, 0, 0, 6)
                };
                playerNameLabel.SetBinding(Label.TextProperty, "PlayerName");
                // Spans columns 0 to 5, so a long name is clipped or wrapped before the board-card
                // area on the right.
                AddToGrid(clubGrid, playerNameLabel, 0, 6);

                var centerLabel = new Label
                {
                    Text = "",
                    TextColor = Color.White,
                    FontSize = 8,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, 5)
                };
                // Text is fixed at empty and has no binding in this method.
                AddToGrid(clubGrid, centerLabel, 0, 10);

                var rightLabel = new Label
                {
                    Text = "",
                    TextColor = Color.FromHex("#F56360"),
                    FontSize = 8,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 0, 10, 5)
                };
                AddToGrid(clubGrid, rightLabel, 0, 10);

                cell.View = clubGrid;
                return cell;
            }

            private static void AddToGrid(Grid grid, View view, int column, int columnSpan)
            {
                Grid.SetRow(view, 0);
                Grid.SetColumn(view, column);
                // Span 1 is already the grid's default, so it is only set when the view covers
                // more columns.
                if (columnSpan > 1)
                {
                    Grid.SetColumnSpan(view, columnSpan);
                }
                grid.Children.Add(view);
            }

            private static Image CreateCard(string path, Thickness margin, double translationX)
            {
                var card = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 33,
                    HeightRequest = 46,
                    Margin = margin,
                    TranslationX = translationX
                };
                card.SetBinding(Image.SourceProperty, path);
                return card;
            }

            private Image CreateOpenCard(string path)
            {
                var card = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 33,
                    HeightRequest = 46
                };
                // If no resource has this key, the cast gives null and the binding passes values
                // through with no conversion.
                var cardConverter = FindResource("cardConverter") as IValueConverter;
                card.SetBinding(Image.SourceProperty, new Binding(path, converter: cardConverter));
                return card;
            }

            /// <summary>
            /// Looks in each element of parentValues in order and returns the first match. Only
            /// after that does it check application-level resources. It returns null when neither
            /// source has the key or when parentValues is null.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }
                return null;
            }
        }
    }
}
