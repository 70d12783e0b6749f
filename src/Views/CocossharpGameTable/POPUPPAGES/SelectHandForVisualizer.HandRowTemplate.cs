/*
 * Builds in code the row view for a list of hands. The row is a ViewCell holding a one-row grid
 * with the hand ID, the winner's name, the pot and seven card images, all bound to properties of
 * the row's binding context. LoadDataTemplate creates a new cell on each call and hooks its
 * Appearing event to a handler on root. Converters come from FindResource, which checks root's
 * resources before the application's. Every card image binds to the same WinnerCards path; its
 * index is passed as the converter parameter so the converter can pick out that card.
 */
#pragma warning disable 1591

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES {
    using System.Globalization;
    using Xamarin.Forms;
    
    
    public partial class SelectHandForVisualizer : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        private sealed partial class HandRowTemplate
        {
            /// <summary>
            /// Sets how many card images each row gets; the loop hands them the indices 0 to 6 as
            /// converter parameters.
            /// </summary>
            private const int CardCount = 7;

            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                cell.Appearing += root.Cell_OnAppearing;

                var grid = new Grid
                {
                    RowSpacing = 0d,
                    ColumnSpacing = 0d
                };
                // Star widths 20, 25, 20 and 42 sum to 107, so the columns get about 19%, 23%, 19%
                // and 39% of the row width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42, GridUnitType.Star) });
                // A fixed 40-unit row, so every cell has the same height whatever its content.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                var handIdLabel = new Label
                {
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(4d, 0d, 2d, 0d),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                // Paths are resolved against the cell's BindingContext, which is the list item
                // this row shows.
                handIdLabel.SetBinding(Label.TextProperty, new Binding("HandID"));
                grid.Children.Add(handIdLabel, 0, 0);

                var winnerNameLabel = new Label
                {
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0d, 0d, 2d, 0d),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                winnerNameLabel.SetBinding(Label.TextProperty, new Binding("WinnerName"));
                grid.Children.Add(winnerNameLabel, 1, 0);

                var potLabel = new Label
                {
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0d, 0d, 2d, 0d),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                // The string format is applied to the converter's output, so "0.##" only has an
                // effect if that output is numeric.
                potLabel.SetBinding(Label.TextProperty, new Binding(
                    "PotValue",
                    converter: (IValueConverter)FindResource("BigNumberToKMBConverter"),
                    stringFormat: "{0:0.##}"));
                grid.Children.Add(potLabel, 2, 0);

                var cardsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 1d,
                    FlowDirection = FlowDirection.MatchParent,
                    HorizontalOptions = LayoutOptions.Center
                };

                // Both converters are looked up once here and shared by all seven images.
                var faceCardsConverter = (IValueConverter)FindResource("HHFaceCards");
                var faceCardsVisibilityConverter = (IValueConverter)FindResource("HHFaceCardsVisibility");

                for (int cardIndex = 0; cardIndex < CardCount; cardIndex++)
                {
                    // Invariant culture keeps the parameter as plain digits "0" to "6" whatever
                    // the device locale.
                    string cardParameter = cardIndex.ToString(CultureInfo.InvariantCulture);

                    var cardImage = new Image
                    {
                        HeightRequest = 20d,
                        WidthRequest = 15d,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center
                    };
                    cardImage.SetBinding(Image.SourceProperty, new Binding(
                        "WinnerCards",
                        converter: faceCardsConverter,
                        converterParameter: cardParameter));

                    // The first two cards are always shown; the rest depend on the hand.
                    if (cardIndex >= 2)
                    {
                        // Without this binding, images at index 2 and above keep the default
                        // visibility.
                        cardImage.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                            "WinnerCards",
                            converter: faceCardsVisibilityConverter,
                            converterParameter: cardParameter));
                    }

                    cardsLayout.Children.Add(cardImage);
                }

                grid.Children.Add(cardsLayout, 3, 0);

                // Assigning the grid as the cell's View is what makes it render; the cell is
                // returned as object to the caller.
                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Looks in root's own resources first, so a page-level key takes precedence over an
            /// application-level key with the same name.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                // Reached when root has no resources or lacks the key; the ResourceDictionary
                // indexer throws if the key is missing here too.
                return Application.Current.Resources[key];
            }
        }
    }
}
