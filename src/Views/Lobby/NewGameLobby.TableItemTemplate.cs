/*
 * Builds the cell for one table row entirely in code. The cell is a RippleViewCell holding a
 * two-row, five-column grid. The grid carries a stretched background, the table name with its
 * feature icons below it, a game-type icon, blinds and MinMax text, and a seats progress bar with
 * a player count over it. Nearly every visual binds to a property of the row's binding context.
 * Converters are fetched by key through FindResource, which searches the parentValues elements
 * before the application resources.
 */
using Xamarin.Forms;
using ZenraVel.NativeControls;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.Lobby
{
	public partial class NewGameLobby : global::Xamarin.Forms.ContentPage, global::System.IDisposable
	{
		private sealed partial class TableItemTemplate
		{
			/// <summary>
			/// Each call builds a new cell and grid, so no row shares controls with another row.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var cell = new RippleViewCell();

				var rowGrid = new Grid
				{
					RowSpacing = 1d,
					ColumnSpacing = 0d,
					Margin = new Thickness(2d, 4d, 2d, 4d)
				};
				// Star widths 37:14:27:20:18 add up to 116, so with 232 units of width each star
				// is worth 2: column 0 gets 74, column 1 gets 28, column 2 gets 54, column 3 gets
				// 40 and column 4 gets 36.
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(37d, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(14d, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(27d, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20d, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18d, GridUnitType.Star) });
				// The rows are a fixed 40 and 25 high, and RowSpacing adds 1, so the grid content
				// is 66 high before its vertical margins of 4 and 4.
				rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40d) });
				rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25d) });

				var background = new Image
				{
					Aspect = Aspect.Fill,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetColumn(background, 0);
				Grid.SetRow(background, 0);
				// A path of "." with an explicit source binds to the source object itself, so
				// every row shows the same AnimationCLS.newrowbg image whatever its data is.
				background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.newrowbg));
				// The background spans both rows and all five columns and is added first, so every
				// later child draws over it.
				Grid.SetRowSpan(background, 2);
				Grid.SetColumnSpan(background, 5);
				rowGrid.Children.Add(background);

				var tableNameLabel = new Label
				{
					LineBreakMode = LineBreakMode.TailTruncation,
					FontSize = 14d,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(10d, 5d, 0d, 0d)
				};
				Grid.SetRow(tableNameLabel, 0);
				Grid.SetColumn(tableNameLabel, 0);
				tableNameLabel.SetBinding(Label.TextProperty, new Binding("TableName"));
				// If the converter lookup returns null or something that isn't an IValueConverter,
				// the `as` cast gives null and ColorCode is bound without conversion.
				tableNameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: FindResource("TableNameColor") as IValueConverter));
				rowGrid.Children.Add(tableNameLabel);

				var gameTypeIcon = new Image
				{
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0d, 2d, 0d, 0d),
					WidthRequest = 40d
				};
				Grid.SetRow(gameTypeIcon, 0);
				// Spanning both rows with Center alignment keeps the icon vertically centred
				// across the whole row height.
				Grid.SetRowSpan(gameTypeIcon, 2);
				Grid.SetColumn(gameTypeIcon, 1);
				gameTypeIcon.SetBinding(Image.SourceProperty, new Binding("GameID", converter: FindResource("GameIDToGameTypeIconConverter") as IValueConverter));
				rowGrid.Children.Add(gameTypeIcon);

				var featureStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 5d,
					Margin = new Thickness(10d, -5d, 0d, 5d),
					FlowDirection = FlowDirection.MatchParent
				};
				Grid.SetRow(featureStack, 1);
				Grid.SetColumn(featureStack, 0);
				featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_Badbeat, "IsBadBeatJackpot"));
				featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_Private, "IsPassword"));
				featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_Anonymous, "IsAnonymous"));
				featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_Runittwice, "IsRITTable"));
				featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_Fast, "IsFast"));
				featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_Turbo, "IsTourbo"));
				// The Waiting icon gets no visibility path, so it stays visible next to the
				// WaitingPlrs count.
				featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_Waiting, null));

				var waitingLabel = new Label
				{
					TextColor = Color.FromRgb(157, 183, 215),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0d, 0d, 0d, 0d)
				};
				waitingLabel.SetBinding(Label.TextProperty, new Binding("WaitingPlrs"));
				featureStack.Children.Add(waitingLabel);
				rowGrid.Children.Add(featureStack);

				var blindsGrid = new Grid
				{
					ColumnSpacing = 5d,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetRow(blindsGrid, 0);
				Grid.SetRowSpan(blindsGrid, 2);
				Grid.SetColumn(blindsGrid, 2);
				blindsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				blindsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				var blindsSpan = new Span
				{
					FontFamily = "RobotoRegular",
					FontSize = 13d,
					TextColor = Color.White,
					FontAttributes = FontAttributes.None
				};
				// Blinds and MinMax share BigNumberToKMBConverter, but only Blinds also carries
				// the "{0:F2}" string format.
				blindsSpan.SetBinding(Span.TextProperty, new Binding("Blinds", converter: FindResource("BigNumberToKMBConverter") as IValueConverter, stringFormat: "{0:F2}"));
				var blindsText = new FormattedString();
				blindsText.Spans.Add(blindsSpan);
				blindsGrid.Children.Add(new Label { FormattedText = blindsText });
				rowGrid.Children.Add(blindsGrid);

				var minMaxGrid = new Grid
				{
					ColumnSpacing = 5d,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetRow(minMaxGrid, 0);
				Grid.SetRowSpan(minMaxGrid, 2);
				Grid.SetColumn(minMaxGrid, 3);
				var minMaxSpan = new Span
				{
					FontFamily = "RobotoRegular",
					FontAttributes = FontAttributes.None,
					FontSize = 13d,
					TextColor = Color.White
				};
				minMaxSpan.SetBinding(Span.TextProperty, new Binding("MinMax", converter: FindResource("BigNumberToKMBConverter") as IValueConverter));
				var minMaxText = new FormattedString();
				minMaxText.Spans.Add(minMaxSpan);
				minMaxGrid.Children.Add(new Label { FormattedText = minMaxText });
				rowGrid.Children.Add(minMaxGrid);

				var seatsProgress = new NativeProgressbar();
				Grid.SetRow(seatsProgress, 0);
				Grid.SetRowSpan(seatsProgress, 2);
				Grid.SetColumn(seatsProgress, 4);
				// MaxValue comes from Maxplayers and ProgressValue from AvlPlayers; the label
				// added next shares column 4 and both rows, so it draws on top of the bar.
				seatsProgress.SetBinding(NativeProgressbar.MaxValueProperty, new Binding("Maxplayers"));
				seatsProgress.SetBinding(NativeProgressbar.ProgressValueProperty, new Binding("AvlPlayers"));
				rowGrid.Children.Add(seatsProgress);

				var playersLabel = new Label();
				Grid.SetRow(playersLabel, 0);
				Grid.SetRowSpan(playersLabel, 2);
				Grid.SetColumn(playersLabel, 4);
				// SetDynamicResource re-applies the style if the LobbyTableStatuslabelStyle
				// resource is later replaced.
				playersLabel.SetDynamicResource(VisualElement.StyleProperty, "LobbyTableStatuslabelStyle");
				var playersSpan = new Span
				{
					FontFamily = "RobotoRegular",
					FontAttributes = FontAttributes.Bold
				};
				playersSpan.SetBinding(Span.TextProperty, new Binding("TotalPlayers"));
				var playersText = new FormattedString();
				playersText.Spans.Add(playersSpan);
				playersLabel.FormattedText = playersText;
				rowGrid.Children.Add(playersLabel);

				cell.View = rowGrid;
				return cell;
			}

			/// <summary>
			/// Makes a 15x15 centred icon whose source is the given ImageSource itself. When
			/// visibilityPath is given, IsVisible follows that boolean-named property of the row
			/// data; when it is null, the icon stays visible.
			/// </summary>
			private static Image CreateFeatureIcon(ImageSource source, string visibilityPath)
			{
				var icon = new Image
				{
					WidthRequest = 15d,
					HeightRequest = 15d,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				icon.SetBinding(Image.SourceProperty, new Binding(".", source: source));
				if (visibilityPath != null)
					icon.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath));
				return icon;
			}

			/// <summary>
			/// Returns the first match for key, trying the parentValues entries in order and
			/// skipping any that aren't VisualElements or have no Resources. It then tries the
			/// current Application's resources, and returns null when neither has the key.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
							return value;
					}
				}
				// The null-conditional check avoids an exception when no Application is current or
				// it has no resource dictionary.
				if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
					return appValue;
				return null;
			}
		}
	}
}
