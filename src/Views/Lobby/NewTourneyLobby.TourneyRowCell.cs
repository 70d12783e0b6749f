/*
 * Builds the visual template for one tournament row in a list. LoadDataTemplate assembles a fresh
 * grid of images and labels on each call and wraps it in a RippleViewCell. Most controls bind to
 * properties of the row's binding context. Some pass through value converters that FindConverter
 * looks up first in the page's resources and then in the application's. The static helpers
 * CreateBadge, CreateIcon and CreateInfoLabel give repeated controls a shared size, alignment and
 * margin, so changing a helper restyles every control built with it.
 */
namespace ZenraVel.Views.Lobby
{
    using ZenraVel.NativeControls;
    using ZenraVel.UtilityClasses;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("D:\\Xamarin\\ZENRAVEL\\MisaZa\\MisaZa\\Views\\Lobby\\NewTourneyLobby.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : global::Xamarin.Forms.ContentPage, global::System.IDisposable
    {
        
        /// <summary>
        /// Each call returns a new cell tree whose bindings resolve against the cell's binding
        /// context, so nothing is shared between rows except the fixed image sources from
        /// AnimationCLS.
        /// </summary>
        private Cell LoadDataTemplate()
        {
            var rowGrid = new Grid
            {
                RowSpacing = 1,
                ColumnSpacing = 0,
                Margin = new Thickness(2, 4, 2, 4)
            };
            // Star widths split the width left after the 2-unit side margins in a 45:25:15:15
            // ratio; for a 404-unit row that leaves 400, giving columns of 180, 100, 60 and 60.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            // Row 0 has zero height and holds nothing, so content sits in rows 1 and 2; with
            // RowSpacing 1 the content height is 0 + 1 + 40 + 1 + 40 = 82.
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var background = new Image
            {
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(background, 0);
            Grid.SetRow(background, 1);
            // The "." path with an explicit source binds the image to that fixed object rather
            // than to the row's data.
            background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.newrowbg));
            // Spanning both content rows and all four columns places the background behind every
            // control added after it, since later children draw on top.
            Grid.SetRowSpan(background, 2);
            Grid.SetColumnSpan(background, 4);
            rowGrid.Children.Add(background);

            var nameLabel = new Label
            {
                FontSize = 14,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 5, 0, 0)
            };
            nameLabel.SetBinding(Label.TextProperty, "TourName");
            // The text colour comes from the row's ColorCode through the TourneyNameColor
            // converter. FindConverter throws if the key is in neither resource dictionary.
            nameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: FindConverter("TourneyNameColor")));
            Grid.SetRow(nameLabel, 1);
            Grid.SetColumn(nameLabel, 0);
            rowGrid.Children.Add(nameLabel);

            var badges = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(badges, 2);
            Grid.SetColumn(badges, 0);

            // The first badge is 35 wide while the later flag badges are 15, and each shows only
            // when its bound flag is true.
            badges.Children.Add(CreateBadge(AnimationCLS.Image_SNG, 35, "IsSTT"));

            var gameTypeImage = new Image
            {
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -5, 0, 5)
            };
            gameTypeImage.SetBinding(Image.SourceProperty, "ShowGameType");
            badges.Children.Add(gameTypeImage);

            badges.Children.Add(CreateBadge(AnimationCLS.Image_LateReg, 15, "IsLateReg"));
            badges.Children.Add(CreateBadge(AnimationCLS.Image_Private, 15, "IsPassword"));
            badges.Children.Add(CreateBadge(AnimationCLS.Image_Turbo, 15, "IsTourbo"));
            badges.Children.Add(CreateBadge(AnimationCLS.Image_Fast, 15, "IsFast"));
            badges.Children.Add(CreateBadge(AnimationCLS.Image_Reentry, 15, "IsReEntry"));
            badges.Children.Add(CreateBadge(AnimationCLS.Image_Bounty, 15, "IsBounty"));
            badges.Children.Add(CreateBadge(AnimationCLS.Image_DoubleUp, 15, "IsDoubleUp"));
            rowGrid.Children.Add(badges);

            // The start-time and status labels share column 2 (spanning into column 3) of row 1.
            // Status is visible when IsSTT is true. The start-time label's visibility comes from
            // the StartTimeVisibility converter applied to the same flag.
            var startTimeLabel = CreateInfoLabel(TextAlignment.Start, new Thickness(0, 5, 0, -5));
            Grid.SetColumn(startTimeLabel, 2);
            Grid.SetColumnSpan(startTimeLabel, 2);
            Grid.SetRow(startTimeLabel, 1);
            startTimeLabel.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: FindConverter("UTCTimeConverter")));
            startTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: FindConverter("StartTimeVisibility")));
            startTimeLabel.LineBreakMode = LineBreakMode.NoWrap;
            rowGrid.Children.Add(startTimeLabel);

            var statusLabel = CreateInfoLabel(TextAlignment.Start, new Thickness(0, 5, 0, -5));
            Grid.SetColumn(statusLabel, 2);
            Grid.SetColumnSpan(statusLabel, 2);
            Grid.SetRow(statusLabel, 1);
            statusLabel.SetBinding(Label.TextProperty, "Status");
            statusLabel.SetBinding(VisualElement.IsVisibleProperty, "IsSTT");
            statusLabel.LineBreakMode = LineBreakMode.NoWrap;
            rowGrid.Children.Add(statusLabel);

            var cupImage = CreateIcon(AnimationCLS.Image_Cup, new Thickness(11, 5, 0, -5));
            Grid.SetColumn(cupImage, 1);
            Grid.SetRow(cupImage, 1);
            rowGrid.Children.Add(cupImage);

            // The left margin of 29 clears the cup icon, which runs from 11 to 26 in the same
            // cell. The right margin of -16 lets the amount run 16 units into column 2.
            var winningLabel = CreateInfoLabel(TextAlignment.Start, new Thickness(29, 5, -16, -5));
            Grid.SetColumn(winningLabel, 1);
            Grid.SetRow(winningLabel, 1);
            winningLabel.SetBinding(Label.TextProperty, "WinningAmt");
            rowGrid.Children.Add(winningLabel);

            var buyInLabel = CreateInfoLabel(TextAlignment.Start, new Thickness(11, -5, -16, 5));
            Grid.SetColumn(buyInLabel, 1);
            Grid.SetRow(buyInLabel, 2);
            buyInLabel.SetBinding(Label.TextProperty, "BuyInPts");
            rowGrid.Children.Add(buyInLabel);

            var userImage = CreateIcon(AnimationCLS.Image_User, new Thickness(0, -5, 0, 5));
            Grid.SetColumn(userImage, 2);
            Grid.SetRow(userImage, 2);
            rowGrid.Children.Add(userImage);

            // The 16/-16 horizontal margins shift the centred player count 16 units right, keeping
            // it clear of the 15-wide user icon at the start of the cell.
            var playersLabel = CreateInfoLabel(TextAlignment.Center, new Thickness(16, -5, -16, 5));
            Grid.SetColumn(playersLabel, 2);
            Grid.SetRow(playersLabel, 2);
            playersLabel.SetBinding(Label.TextProperty, "Players");
            rowGrid.Children.Add(playersLabel);

            var statusImage = new Image
            {
                HeightRequest = 22,
                WidthRequest = 22,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(5, -10, 5, 10)
            };
            Grid.SetColumn(statusImage, 3);
            Grid.SetRow(statusImage, 1);
            Grid.SetRowSpan(statusImage, 2);
            // The Status value passes through the InverseBoolConverter resource before being used
            // as this image's source.
            statusImage.SetBinding(Image.SourceProperty, new Binding("Status", converter: FindConverter("InverseBoolConverter")));
            rowGrid.Children.Add(statusImage);

            return new RippleViewCell { View = rowGrid };
        }

        /// <summary>
        /// The icon is bound as a fixed source, while visibilityPath is resolved against the row's
        /// binding context.
        /// </summary>
        private static Image CreateBadge(ImageSource icon, double width, string visibilityPath)
        {
            var badge = new Image
            {
                WidthRequest = width,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -5, 0, 5)
            };
            badge.SetBinding(Image.SourceProperty, new Binding(".", source: icon));
            badge.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return badge;
        }

        /// <summary>
        /// Unlike CreateBadge, there is no visibility binding, so the icon is shown for every row;
        /// only the margin varies between callers.
        /// </summary>
        private static Image CreateIcon(ImageSource icon, Thickness margin)
        {
            var image = new Image
            {
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = margin
            };
            image.SetBinding(Image.SourceProperty, new Binding(".", source: icon));
            return image;
        }

        /// <summary>
        /// Shared style for the small white text in the row.
        /// </summary>
        private static Label CreateInfoLabel(TextAlignment horizontalAlignment, Thickness margin)
        {
            return new Label
            {
                FontSize = 11,
                TextColor = Color.White,
                HorizontalTextAlignment = horizontalAlignment,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = margin
            };
        }

        /// <summary>
        /// A key defined in the page's resources takes precedence over the same key in the
        /// application's.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (IValueConverter)value;
            // The ResourceDictionary indexer throws KeyNotFoundException for a missing key. Either
            // cast throws InvalidCastException if the resource is not an IValueConverter.
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
