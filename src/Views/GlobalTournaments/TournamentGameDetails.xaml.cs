/*
 * Builds the row template for a list of tournament tables, with one template whose factory makes a
 * fresh cell each time it runs. Each cell is a two-row Grid holding images and labels. Five
 * properties of the row's binding context fill in the row: IsPlayerSeated, TableID, Cnt, TTChips
 * and CurrentLevel. The grid is placed inside a NativeControls.RippleViewCell, and that cell is
 * what the template produces.
 */
using Xamarin.Forms;

namespace ZenraVel.Views.GlobalTournaments
{
    public partial class TournamentGameDetails : ContentPage
    {
        /// <summary>
        /// Returns the template without creating any views yet. The views are only built when the
        /// list runs the factory for a cell, so this method does no layout work itself.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // The lambda runs once per cell the list creates. Because of that, every cell gets its
            // own view instances and bindings, and nothing is shared between rows.
            return new DataTemplate(() =>
            {


                // Draws the table background in column 1. It spans both rows, so it is centred
                // over the full 60-unit height of the row.
                var tableImage = new Image();

                tableImage.SetValue(Grid.RowProperty, 0);
                tableImage.SetValue(Grid.RowSpanProperty, 2);
                tableImage.SetValue(Grid.ColumnProperty, 1);
                tableImage.SetValue(Image.SourceProperty, ImageSource.FromFile("Tournamenttable"));
                tableImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
                tableImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);

                // A 15 by 15 marker pinned to the top-right corner of column 1. Its source never
                // changes; only its visibility is bound.
                var upImage = new Image();
                upImage.SetValue(Grid.RowProperty, 0);
                upImage.SetValue(Grid.RowSpanProperty, 2);
                upImage.SetValue(Grid.ColumnProperty, 1);
                upImage.SetValue(Image.SourceProperty, ImageSource.FromFile("RunningTurney"));
                upImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                upImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
                // Shows the marker when IsPlayerSeated is true and hides it otherwise.
                upImage.SetBinding(Image.IsVisibleProperty, new Binding("IsPlayerSeated"));
                upImage.SetValue(Image.WidthRequestProperty, 15d);
                upImage.SetValue(Image.HeightRequestProperty, 15d);

                // The table number sits in the same cell as tableImage. It is added after the
                // image, so it is drawn on top of it. White 10-point centred text keeps it inside
                // the image.
                var table = new Label();

                table.SetValue(Grid.RowProperty, 0);
                table.SetValue(Grid.RowSpanProperty, 2);
                table.SetValue(Grid.ColumnProperty, 1);
                table.SetValue(Label.FontSizeProperty, 10d);
                table.SetBinding(Label.TextProperty, "TableID");
                table.SetValue(Label.TextColorProperty, Color.White);
                table.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                table.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
                // Thickness takes left, top, right, bottom in that order. This shifts the text 3
                // right and 5 up from the centre of the cell.
                table.SetValue(View.MarginProperty, new Thickness(3, 0, 0, 5));


                // Profile icon in column 2. StartAndExpand keeps it against the left edge of that
                // column, next to the player count.
                var profileImage = new Image();
                profileImage.SetValue(Grid.RowProperty, 0);
                profileImage.SetValue(Grid.RowSpanProperty, 2);
                profileImage.SetValue(Grid.ColumnProperty, 2);
                profileImage.SetValue(Image.SourceProperty, ImageSource.FromFile("ProfileTourney"));
                profileImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
                profileImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);

                // The player count spans columns 3 and 4, two 8-star columns, so it gets 16 of the
                // 105 stars.
                var noOfPlayers = new Label();

                noOfPlayers.SetValue(Grid.RowProperty, 0);
                noOfPlayers.SetValue(Grid.RowSpanProperty, 2);
                noOfPlayers.SetValue(Grid.ColumnProperty, 3);
                noOfPlayers.SetValue(Grid.ColumnSpanProperty, 2);
                noOfPlayers.SetValue(Label.FontSizeProperty, 14d);
                noOfPlayers.SetBinding(Label.TextProperty, "Cnt");
                noOfPlayers.SetValue(Label.TextColorProperty, Color.White);
                noOfPlayers.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                noOfPlayers.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                noOfPlayers.SetValue(View.MarginProperty, new Thickness(4, 0, 0, 0));

                // Chip icon in the top row only, next to the chip count in the same row.
                var chip = new Image();

                chip.SetValue(Grid.RowProperty, 0);
                chip.SetValue(Grid.ColumnProperty, 5);
                chip.SetValue(Image.SourceProperty, ImageSource.FromFile("chip"));
                chip.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
                chip.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
                // The top of 2 and bottom of -2 move the icon 2 units down, toward the level text
                // in the row below.
                chip.SetValue(View.MarginProperty, new Thickness(0, 2, 0, -2));

                // NoWrap keeps a long TTChips value on its one 30-unit line. Without it, the text
                // would wrap and be clipped by the fixed row height.
                var chipcount = new Label();

                chipcount.SetValue(Grid.RowProperty, 0);
                chipcount.SetValue(Grid.ColumnProperty, 6);
                chipcount.SetValue(Grid.ColumnSpanProperty, 2);
                chipcount.SetValue(Label.FontSizeProperty, 14d);
                chipcount.SetBinding(Label.TextProperty, "TTChips");
                chipcount.SetValue(Label.TextColorProperty, Color.White);
                chipcount.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                chipcount.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                chipcount.SetValue(View.MarginProperty, new Thickness(4, 2, 0, -2));
                chipcount.SetValue(Label.LineBreakModeProperty, LineBreakMode.NoWrap);

                // The level text runs along the bottom row under both the chip icon and the count,
                // across columns 5 to 7.
                var level = new Label();

                level.SetValue(Grid.RowProperty, 1);

                level.SetValue(Grid.ColumnProperty, 5);
                level.SetValue(Grid.ColumnSpanProperty, 3);
                level.SetValue(Label.FontSizeProperty, 14d);
                level.SetBinding(Label.TextProperty, "CurrentLevel");
                level.SetValue(Label.TextColorProperty, Color.White);
                level.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                level.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                // The top of -2 and bottom of 2 lift the text 2 units, the mirror of the downward
                // shift used on the top-row chip views.
                level.SetValue(View.MarginProperty, new Thickness(4, -2, 0, 2));
                level.SetValue(Label.LineBreakModeProperty, LineBreakMode.NoWrap);

                // The arrow uses column 8. Columns 0 and 9 hold no child, so they only pad the
                // edges.
                var arrowimage = new Image();
                arrowimage.SetValue(Grid.RowProperty, 0);
                arrowimage.SetValue(Grid.RowSpanProperty, 2);
                arrowimage.SetValue(Grid.ColumnProperty, 8);
                arrowimage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                arrowimage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                arrowimage.SetValue(Image.SourceProperty, ImageSource.FromFile("IconrightArrow"));



                // The star widths add up to 105, and each column gets its share of the cell width.
                // For example, at a width of 420 each star is 4 units, so column 1 is 100 and
                // column 0 is 8. Both rows are fixed at 30, which makes every cell 60 units tall.
                var grid = new Grid
                {
                    ColumnDefinitions = {
                        new ColumnDefinition {Width = new GridLength (2, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength (25, GridUnitType.Star) },//table text
                        new ColumnDefinition { Width = new GridLength (5, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength (8, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength (8, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength (5, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength (25, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength (20, GridUnitType.Star) },
                    
                        new ColumnDefinition { Width = new GridLength (5, GridUnitType.Star) },
                          new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star)},
                },
                    RowDefinitions =
                {
                        new RowDefinition { Height = new GridLength (30)},
                        new RowDefinition { Height = new GridLength (30)},
                },
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    BackgroundColor = Color.FromRgb(33, 33, 33),
                    Margin = new Thickness(0, 4, 0, 4),
                    Padding = new Thickness(0)
                };
                // Children added later are drawn over earlier ones. Keep tableImage first so that
                // upImage and the table label stay visible on top of it.
                grid.Children.Add(tableImage);
                grid.Children.Add(upImage);
                grid.Children.Add(table);
                grid.Children.Add(profileImage);
                grid.Children.Add(noOfPlayers);
                grid.Children.Add(chip);
                grid.Children.Add(chipcount);
                grid.Children.Add(level);
                grid.Children.Add(arrowimage);
                
                // The grid becomes the cell's View, so the whole row is drawn by the ripple cell.
                return new NativeControls.RippleViewCell { View = grid };
            });
        }
    }
}
