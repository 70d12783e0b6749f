/*
 * Builds the row template for a list of tournament players: each row is a grid with an avatar, the
 * player's name, payout, ranking, table ID, chip count and an optional bounty, all bound to
 * properties of the row's data item. Converters for the profile image and the winner text colour
 * are looked up by key through FindStaticResource, page resources first and then application
 * resources. The lookup runs inside the template's factory, so it happens each time a row is
 * created, not when CreatePlayerCellTemplate is called.
 */
using ZenraVel.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZenraVel.Views.GlobalTournaments
{
    /// <summary>
    /// TournamentGameDetails
    /// </summary>
    public partial class TournamentGameDetails : ContentPage
    {
        /// <summary>
        /// Shared grey for every secondary detail label, so they stay consistent with each other.
        /// </summary>
        private static readonly Color DetailTextColor = Color.FromRgb(173, 175, 174);

        private DataTemplate CreatePlayerCellTemplate()
        {
            // The factory runs once per realised row, so each cell gets its own controls and
            // bindings; nothing here is shared between rows.
            return new DataTemplate(() =>
            {
                var avatarBackground = new Image
                {
                    Source = ImageSource.FromFile("AvatarBg"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The background spans all four rows of column 1, the 15-star avatar column; the
                // profile image is placed in the same cells and added to the grid later, so it
                // draws on top.
                Grid.SetRow(avatarBackground, 0);
                Grid.SetRowSpan(avatarBackground, 4);
                Grid.SetColumn(avatarBackground, 1);

                var profileImage = new NativeProfileImage();
                Grid.SetRow(profileImage, 0);
                Grid.SetRowSpan(profileImage, 4);
                Grid.SetColumn(profileImage, 1);
                // If neither resource dictionary holds the key, FindStaticResource returns null,
                // the `as` cast stays null, and the URL is bound without conversion.
                profileImage.SetBinding(Image.SourceProperty,
                    new Binding("ProfileImageURL", converter: FindStaticResource("SetProfileImage") as IValueConverter));

                var playerName = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.End,
                    FontSize = 15,
                    Margin = new Thickness(5, 0, 0, 0),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                Grid.SetRow(playerName, 0);
                Grid.SetColumn(playerName, 2);
                // The name spans columns 2 and 3 of row 0, and the payout label is placed in row 0
                // column 3, so both draw in that cell; NoWrap keeps the name to one line.
                Grid.SetColumnSpan(playerName, 2);
                playerName.SetBinding(Label.TextProperty, new Binding("Players"));
                // Colour is derived from the Chips value rather than the name, through the
                // converter found under "WinnerTextColor".
                playerName.SetBinding(Label.TextColorProperty,
                    new Binding("Chips", converter: FindStaticResource("WinnerTextColor") as IValueConverter));

                var payout = new Label
                {
                    TextColor = DetailTextColor,
                    FontSize = 11,
                    VerticalTextAlignment = TextAlignment.End,
                    Margin = new Thickness(5, 0, 0, 0),
                    HorizontalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(payout, 0);
                Grid.SetColumn(payout, 3);
                payout.SetBinding(Label.TextProperty, new Binding("TicketPayout", stringFormat: "Payout : {0}"));

                var ranking = new Label
                {
                    TextColor = DetailTextColor,
                    FontSize = 11,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                Grid.SetRow(ranking, 1);
                Grid.SetColumn(ranking, 2);
                ranking.SetBinding(Label.TextProperty, new Binding("Sr", stringFormat: "Ranking: {0}"));

                var tableId = new Label
                {
                    TextColor = DetailTextColor,
                    FontSize = 11,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                Grid.SetRow(tableId, 1);
                Grid.SetColumn(tableId, 3);
                tableId.SetBinding(Label.TextProperty, new Binding("ShowTableId", stringFormat: "Table ID : {0}"));

                var chips = new Label
                {
                    TextColor = DetailTextColor,
                    FontSize = 11,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                Grid.SetRow(chips, 2);
                Grid.SetColumn(chips, 2);
                chips.SetBinding(Label.TextProperty, new Binding("Chips", stringFormat: "Chips: {0}"));

                var bounty = new Label
                {
                    TextColor = DetailTextColor,
                    FontSize = 11,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                Grid.SetRow(bounty, 2);
                Grid.SetColumn(bounty, 3);
                bounty.SetBinding(Label.TextProperty, new Binding("Bounty", stringFormat: "Bounty: {0}"));
                // The bounty label is shown only while the item's IsBounty is true.
                bounty.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBounty"));

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    BackgroundColor = Color.FromRgb(33, 33, 33),
                    Margin = new Thickness(0, 4, 0, 4),
                    Padding = new Thickness(0)
                };
                // Star widths 2, 15, 38, 44 and 1 sum to 100, so each is a percentage of the row
                // width; for example, column 3 gets 44% of it. Columns 0 and 4 hold no children
                // and act as side gutters.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Fixed heights of 30, 15, 15 and 5 give each row 65 units; row 3 holds only the
                // avatar span, padding it below the detail lines.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
                grid.Children.Add(avatarBackground);
                grid.Children.Add(profileImage);
                grid.Children.Add(playerName);
                grid.Children.Add(payout);
                grid.Children.Add(ranking);
                grid.Children.Add(tableId);
                grid.Children.Add(chips);
                grid.Children.Add(bounty);

                var nameCell = new NativeViewCell();
                // Each cell gets its own name scope, so "BG_PlayerAvatar" resolves to that row's
                // avatar background rather than clashing across rows.
                var nameScope = new NameScope();
                NameScope.SetNameScope(nameCell, nameScope);
                ((INameScope)nameScope).RegisterName("BG_PlayerAvatar", avatarBackground);
                // StyleId is set to the same name only when nothing has set it already, so an
                // existing StyleId is kept.
                if (avatarBackground.StyleId == null)
                {
                    avatarBackground.StyleId = "BG_PlayerAvatar";
                }

                nameCell.View = grid;
                return nameCell;
            });
        }

        /// <summary>
        /// Returns the page's own resource when the key exists there, so it overrides an
        /// application resource with the same key; returns null when neither dictionary has the key
        /// or neither dictionary exists.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            var application = Application.Current;
            if (application?.Resources != null && application.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
