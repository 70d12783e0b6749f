/*
 * Builds the visual tree for one tournament entry in the lobby list, as a fixed-height grid whose
 * views all bind to properties of the entry's binding context. LoadDataTemplate creates new views
 * on every call, so each list item gets its own tree rather than shared instances. A dark box
 * fills the card, and the rows stack down it: header picture, name, start time, player count, a
 * strip of feature badges, then a status line. Several bindings go through converters looked up by
 * key in the application resources, so those keys must be registered before the first item is
 * built.
 */
using Xamarin.Forms;

using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.Lobby
{
	public partial class NewTourneyLobby : ContentPage
	{
		private sealed partial class TourneyItemTemplate
		{
			internal object LoadDataTemplate()
			{
				// The outer 3-unit columns act as gutters, and the two 50-star columns split the
				// rest of the width evenly. Row 0 is a 2-unit spacer. The fixed row heights add up
				// to 204 units, and with six 4-unit row gaps the card is 228 units tall.
				Grid statusGrid = new Grid
				{
					Padding = 0,
					RowSpacing = 4,
					ColumnSpacing = 0,
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(2) },
						new RowDefinition { Height = new GridLength(75) },
						new RowDefinition { Height = new GridLength(30) },
						new RowDefinition { Height = new GridLength(25) },
						new RowDefinition { Height = new GridLength(25) },
						new RowDefinition { Height = new GridLength(22) },
						new RowDefinition { Height = new GridLength(25) }
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(3) },
						new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(3) }
					}
				};

				// The grid draws its children in the order they are added, so adding this box
				// first keeps it beneath everything else. It spans rows 1 to 6 and both content
				// columns, which leaves the spacer row and the gutters uncovered.
				var headerBox = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
				{
					CornerRadius = 0,
					BackgroundColor = Color.FromHex("#0B0E21"),
					BorderColor = Color.FromHex("#181617"),
					BorderThickness = 1,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow(headerBox, 1);
				Grid.SetRowSpan(headerBox, 6);
				Grid.SetColumn(headerBox, 1);
				Grid.SetColumnSpan(headerBox, 2);
				statusGrid.Children.Add(headerBox);

				var headerImage = new Image
				{
					Aspect = Aspect.Fill,
					HeightRequest = 75,
					WidthRequest = 245,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				// The "as" cast yields null if the resource is not an IValueConverter, and in that
				// case the binding passes HeaderImageURL through unconverted.
				headerImage.SetBinding(Image.SourceProperty, new Binding("HeaderImageURL", converter: Application.Current.Resources["SetTourneyHeaderImage"] as IValueConverter));
				Grid.SetRow(headerImage, 1);
				Grid.SetColumn(headerImage, 1);
				Grid.SetColumnSpan(headerImage, 2);
				statusGrid.Children.Add(headerImage);

				var nameLabel = new Label
				{
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = 20,
					Margin = new Thickness(7, 0, 0, 0)
				};
				// Text colour comes from ColorCode through a converter, rather than being fixed
				// like the other labels.
				nameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: Application.Current.Resources["TourneyNameColor"] as IValueConverter));
				nameLabel.SetBinding(Label.TextProperty, new Binding("TourName"));
				Grid.SetRow(nameLabel, 2);
				Grid.SetColumn(nameLabel, 1);
				Grid.SetColumnSpan(nameLabel, 2);
				statusGrid.Children.Add(nameLabel);

				var clockImage = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 15,
					HeightRequest = 15,
					Margin = new Thickness(5, 0, -5, 0),
					HorizontalOptions = LayoutOptions.Start
				};
				// The "." path binds to the source object itself, so the icon shows the
				// AnimationCLS value read when the template is built, not a property of the entry.
				clockImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Clock));
				// The clock icon and the start-time label share this converter on IsSTT, so they
				// always show or hide together.
				clockImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: Application.Current.Resources["StartTimeVisibility"] as IValueConverter));
				Grid.SetRow(clockImage, 3);
				Grid.SetColumn(clockImage, 1);
				statusGrid.Children.Add(clockImage);

				// The 28-unit left margin places the text just past the clock icon in the same
				// cell. The icon starts at 5 and is 15 wide, ending at 20.
				var startTimeLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(28, 0, 0, 0),
					TextColor = Color.White,
					FontSize = 12
				};
				// StartAndTime is formatted by the UTCTimeConverter resource. This label spans
				// both content columns so longer times are not clipped at the half-width column.
				startTimeLabel.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: Application.Current.Resources["UTCTimeConverter"] as IValueConverter));
				startTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: Application.Current.Resources["StartTimeVisibility"] as IValueConverter));
				Grid.SetRow(startTimeLabel, 3);
				Grid.SetColumn(startTimeLabel, 1);
				Grid.SetColumnSpan(startTimeLabel, 2);
				statusGrid.Children.Add(startTimeLabel);

				// The user icon uses the same placement as the clock icon, so the players label
				// below lines up with the start-time label.
				var userImage = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 15,
					HeightRequest = 15,
					Margin = new Thickness(5, 0, -5, 0),
					HorizontalOptions = LayoutOptions.Start
				};
				userImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User1));
				Grid.SetRow(userImage, 4);
				Grid.SetColumn(userImage, 1);
				statusGrid.Children.Add(userImage);

				var playersLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(28, 2, 0, 0),
					TextColor = Color.White,
					FontSize = 12
				};
				// Unlike the start-time row, this row has no visibility binding, so the player
				// count is shown for every entry.
				playersLabel.SetBinding(Label.TextProperty, new Binding("Players"));
				Grid.SetRow(playersLabel, 4);
				Grid.SetColumn(playersLabel, 1);
				statusGrid.Children.Add(playersLabel);

				// The badge strip gets no column span, so it is limited to the left content
				// column. Its children are laid out left to right in the order they are added.
				StackLayout tourneyMsg = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Margin = new Thickness(5, 0, 0, 2),
					Spacing = 3,
					HorizontalOptions = LayoutOptions.Start
				};
				Grid.SetRow(tourneyMsg, 5);
				Grid.SetColumn(tourneyMsg, 1);

				var sngImage = new Image
				{
					WidthRequest = 35,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				};
				sngImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_SNG));
				// IsSTT is bound here with no converter, whereas the clock and start time pass it
				// through StartTimeVisibility.
				sngImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT"));
				tourneyMsg.Children.Add(sngImage);

				var gameTypeImage = new Image
				{
					WidthRequest = 35,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start
				};
				// This is the only badge whose image comes from the entry itself (ShowGameType)
				// rather than from an AnimationCLS value. It has no visibility binding.
				gameTypeImage.SetBinding(Image.SourceProperty, new Binding("ShowGameType"));
				tourneyMsg.Children.Add(gameTypeImage);

				var rebuyImage = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					WidthRequest = 15,
					HeightRequest = 15
				};
				rebuyImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_TourneyR));
				// The rebuy and add-on badges both use the AssignRImage converter, applied to
				// ReBuys and AddOns respectively, to decide visibility.
				rebuyImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("ReBuys", converter: Application.Current.Resources["AssignRImage"] as IValueConverter));
				tourneyMsg.Children.Add(rebuyImage);

				var addOnImage = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					WidthRequest = 15,
					HeightRequest = 15
				};
				addOnImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_TourneyA));
				addOnImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("AddOns", converter: Application.Current.Resources["AssignRImage"] as IValueConverter));
				tourneyMsg.Children.Add(addOnImage);

				var fastImage = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					WidthRequest = 15,
					HeightRequest = 15
				};
				fastImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Fast));
				// From here on, each badge binds IsVisible straight to a property of the entry
				// with no converter, so those properties must already supply booleans.
				fastImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFast"));
				tourneyMsg.Children.Add(fastImage);

				var turboImage = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					WidthRequest = 15,
					HeightRequest = 15
				};
				turboImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Turbo));
				turboImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourbo"));
				tourneyMsg.Children.Add(turboImage);

				var privateImage = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					WidthRequest = 15,
					HeightRequest = 15
				};
				privateImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Private));
				privateImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPassword"));
				tourneyMsg.Children.Add(privateImage);

				var reentryImage = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					WidthRequest = 15,
					HeightRequest = 15
				};
				reentryImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Reentry));
				reentryImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsReEntry"));
				tourneyMsg.Children.Add(reentryImage);

				var lateRegImage = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					WidthRequest = 15,
					HeightRequest = 15
				};
				lateRegImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_LateReg));
				lateRegImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLateReg"));
				tourneyMsg.Children.Add(lateRegImage);

				var bountyImage = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					WidthRequest = 15,
					HeightRequest = 15
				};
				bountyImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Bounty));
				bountyImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBounty"));
				tourneyMsg.Children.Add(bountyImage);

				var doubleUpImage = new Image
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					WidthRequest = 15,
					HeightRequest = 15
				};
				doubleUpImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_DoubleUp));
				doubleUpImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDoubleUp"));
				tourneyMsg.Children.Add(doubleUpImage);

				// The strip is added to the grid only after all its badges are in place. Its row
				// and column were set earlier, when it was created.
				statusGrid.Children.Add(tourneyMsg);

				var statusLabel = new Label
				{
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Start,
					FontSize = 14,
					Margin = new Thickness(7, -5, 0, 5)
				};
				statusLabel.SetBinding(Label.TextProperty, new Binding("Status"));
				Grid.SetRow(statusLabel, 6);
				Grid.SetColumn(statusLabel, 1);
				Grid.SetColumnSpan(statusLabel, 2);
				statusGrid.Children.Add(statusLabel);

				// The result is returned as object, and the caller receives the Grid built above.
				return statusGrid;
			}
		}
	}
}
