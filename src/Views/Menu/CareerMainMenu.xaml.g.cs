using Xamarin.Forms;

namespace ZenraVel.Views.Menu {
	public partial class CareerMainMenu : global::Xamarin.Forms.ContentView {
		private void InitializeComponent() {
			var rootStack = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End,
				Spacing = 0
			};

			CareerAllMainMenu = new Grid {
				ColumnSpacing = 0,
				RowSpacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			CareerAllMainMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			CareerAllMainMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			CareerAllMainMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			CareerAllMainMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			CareerAllMainMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			CareerAllMainMenu.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.5, GridUnitType.Star) });
			CareerAllMainMenu.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (15, GridUnitType.Star) });
			CareerAllMainMenu.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (84, GridUnitType.Star) });
			CareerAllMainMenu.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.5, GridUnitType.Star) });

			var background = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
				BackgroundColor = new Color (0.1921568661928177, 0.1921568661928177, 0.1921568661928177, 1.0),
				CornerRadius = 1,
				Margin = new Thickness (0, -5, 0, 13)
			};
			Grid.SetRow (background, 0);
			Grid.SetRowSpan (background, 5);
			Grid.SetColumn (background, 0);
			Grid.SetColumnSpan (background, 4);
			CareerAllMainMenu.Children.Add (background);

			DownLG = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				Source = "IconDownArrow",
				Opacity = 1,
				WidthRequest = 30,
				HeightRequest = 30,
				Margin = new Thickness (5, 2, 0, -2)
			};
			Grid.SetRow (DownLG, 1);
			Grid.SetColumn (DownLG, 1);
			CareerAllMainMenu.Children.Add (DownLG);

			UpLG = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				Source = "IconrightArrow",
				Opacity = 0,
				WidthRequest = 20,
				HeightRequest = 30,
				Margin = new Thickness (5, 0, 0, 0)
			};
			Grid.SetRow (UpLG, 1);
			Grid.SetColumn (UpLG, 1);
			CareerAllMainMenu.Children.Add (UpLG);

			var ringLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				TextColor = Color.White,
				Text = "Ring Game",
				FontSize = 15,
				Margin = new Thickness (5, 2, 0, -2)
			};
			Grid.SetRow (ringLabel, 1);
			Grid.SetColumn (ringLabel, 2);
			CareerAllMainMenu.Children.Add (ringLabel);

			var ringSeparator = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness (1, 0, 1, 10),
				BackgroundColor = new Color (0.15294118225574493, 0.15294118225574493, 0.15294118225574493, 1.0),
				CornerRadius = 0
			};
			Grid.SetRow (ringSeparator, 1);
			Grid.SetColumn (ringSeparator, 0);
			Grid.SetColumnSpan (ringSeparator, 4);
			CareerAllMainMenu.Children.Add (ringSeparator);

			var ringTapArea = new BoxView { BackgroundColor = Color.Transparent };
			Grid.SetRow (ringTapArea, 1);
			Grid.SetColumn (ringTapArea, 1);
			Grid.SetColumnSpan (ringTapArea, 4);
			var ringTap = new TapGestureRecognizer ();
			ringTap.Tapped += OnLobbyClick;
			ringTapArea.GestureRecognizers.Add (ringTap);
			CareerAllMainMenu.Children.Add (ringTapArea);

			LobbyMenu = new Grid {
				Padding = new Thickness (0),
				RowSpacing = 0,
				ColumnSpacing = 0,
				Margin = new Thickness (0, -10, 0, 10)
			};
			Grid.SetRow (LobbyMenu, 2);
			Grid.SetColumn (LobbyMenu, 1);
			Grid.SetColumnSpan (LobbyMenu, 2);
			LobbyMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			LobbyMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			LobbyMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			LobbyMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			LobbyMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			LobbyMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			LobbyMenu.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			LobbyMenu.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

			// Texas Holdem
			RB_TexasImageLB = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0),
				Source = "RadioBtn1",
				Opacity = 0
			};
			Grid.SetRow (RB_TexasImageLB, 0);
			Grid.SetColumn (RB_TexasImageLB, 0);
			LobbyMenu.Children.Add (RB_TexasImageLB);

			RB_TexasImageLB1 = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0),
				Source = "RadioBtn2",
				Opacity = 1
			};
			Grid.SetRow (RB_TexasImageLB1, 0);
			Grid.SetColumn (RB_TexasImageLB1, 0);
			LobbyMenu.Children.Add (RB_TexasImageLB1);

			var texasLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.White,
				Text = "Texas Holdem",
				FontSize = 14,
				Margin = new Thickness (10, 0, -10, 0)
			};
			Grid.SetRow (texasLabel, 0);
			Grid.SetColumn (texasLabel, 1);
			LobbyMenu.Children.Add (texasLabel);

			var texasSeparator = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = new Color (0.15294118225574493, 0.15294118225574493, 0.15294118225574493, 1.0),
				CornerRadius = 0
			};
			Grid.SetRow (texasSeparator, 0);
			Grid.SetRowSpan (texasSeparator, 2);
			Grid.SetColumn (texasSeparator, 0);
			Grid.SetColumnSpan (texasSeparator, 4);
			LobbyMenu.Children.Add (texasSeparator);

			var texasTapArea = new BoxView { BackgroundColor = Color.Transparent };
			Grid.SetRow (texasTapArea, 0);
			Grid.SetColumn (texasTapArea, 0);
			Grid.SetColumnSpan (texasTapArea, 4);
			var texasTap = new TapGestureRecognizer ();
			texasTap.Tapped += OnCashGameTexasClick;
			texasTapArea.GestureRecognizers.Add (texasTap);
			LobbyMenu.Children.Add (texasTapArea);

			// Omaha
			RB_OmahaImageLB = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = "RadioBtn1",
				Opacity = 1,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_OmahaImageLB, 1);
			Grid.SetColumn (RB_OmahaImageLB, 0);
			LobbyMenu.Children.Add (RB_OmahaImageLB);

			RB_OmahaImageLB1 = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = "RadioBtn2",
				Opacity = 0,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_OmahaImageLB1, 1);
			Grid.SetColumn (RB_OmahaImageLB1, 0);
			LobbyMenu.Children.Add (RB_OmahaImageLB1);

			var omahaLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.White,
				Text = "Omaha",
				FontSize = 14,
				Margin = new Thickness (10, 0, -10, 0)
			};
			Grid.SetRow (omahaLabel, 1);
			Grid.SetColumn (omahaLabel, 1);
			LobbyMenu.Children.Add (omahaLabel);

			var omahaSeparator = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.End,
				BackgroundColor = new Color (0.15294118225574493, 0.15294118225574493, 0.15294118225574493, 1.0),
				CornerRadius = 0
			};
			Grid.SetRow (omahaSeparator, 1);
			Grid.SetColumn (omahaSeparator, 0);
			Grid.SetColumnSpan (omahaSeparator, 4);
			LobbyMenu.Children.Add (omahaSeparator);

			var omahaTapArea = new BoxView { BackgroundColor = Color.Transparent };
			Grid.SetRow (omahaTapArea, 1);
			Grid.SetColumn (omahaTapArea, 0);
			Grid.SetColumnSpan (omahaTapArea, 4);
			var omahaTap = new TapGestureRecognizer ();
			omahaTap.Tapped += OnCashGameOmahaClick;
			omahaTapArea.GestureRecognizers.Add (omahaTap);
			LobbyMenu.Children.Add (omahaTapArea);

			// Texas RIT
			RB_TRIT = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = "RadioBtn1",
				Opacity = 1,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_TRIT, 2);
			Grid.SetColumn (RB_TRIT, 0);
			LobbyMenu.Children.Add (RB_TRIT);

			RB_TRIT1 = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = "RadioBtn2",
				Opacity = 0,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_TRIT1, 2);
			Grid.SetColumn (RB_TRIT1, 0);
			LobbyMenu.Children.Add (RB_TRIT1);

			var texasRitLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.White,
				Text = "Texas RIT",
				FontSize = 14,
				Margin = new Thickness (10, 0, -10, 0)
			};
			Grid.SetRow (texasRitLabel, 2);
			Grid.SetColumn (texasRitLabel, 1);
			LobbyMenu.Children.Add (texasRitLabel);

			var texasRitSeparator = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.End,
				BackgroundColor = new Color (0.15294118225574493, 0.15294118225574493, 0.15294118225574493, 1.0),
				CornerRadius = 0
			};
			Grid.SetRow (texasRitSeparator, 2);
			Grid.SetColumn (texasRitSeparator, 0);
			Grid.SetColumnSpan (texasRitSeparator, 4);
			LobbyMenu.Children.Add (texasRitSeparator);

			var texasRitTapArea = new BoxView { BackgroundColor = Color.Transparent };
			Grid.SetRow (texasRitTapArea, 2);
			Grid.SetColumn (texasRitTapArea, 0);
			Grid.SetColumnSpan (texasRitTapArea, 4);
			var texasRitTap = new TapGestureRecognizer ();
			texasRitTap.Tapped += OnCashGameTexasRITClick;
			texasRitTapArea.GestureRecognizers.Add (texasRitTap);
			LobbyMenu.Children.Add (texasRitTapArea);

			// Omaha RIT
			RB_ORIT = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = "RadioBtn1",
				Opacity = 1,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_ORIT, 3);
			Grid.SetColumn (RB_ORIT, 0);
			LobbyMenu.Children.Add (RB_ORIT);

			RB_ORIT1 = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = "RadioBtn2",
				Opacity = 0,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_ORIT1, 3);
			Grid.SetColumn (RB_ORIT1, 0);
			LobbyMenu.Children.Add (RB_ORIT1);

			var omahaRitLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.White,
				Text = "Omaha RIT",
				FontSize = 14,
				Margin = new Thickness (10, 0, -10, 0)
			};
			Grid.SetRow (omahaRitLabel, 3);
			Grid.SetColumn (omahaRitLabel, 1);
			LobbyMenu.Children.Add (omahaRitLabel);

			var omahaRitSeparator = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.End,
				BackgroundColor = new Color (0.15294118225574493, 0.15294118225574493, 0.15294118225574493, 1.0),
				CornerRadius = 0
			};
			Grid.SetRow (omahaRitSeparator, 3);
			Grid.SetColumn (omahaRitSeparator, 0);
			Grid.SetColumnSpan (omahaRitSeparator, 4);
			LobbyMenu.Children.Add (omahaRitSeparator);

			var omahaRitTapArea = new BoxView { BackgroundColor = Color.Transparent };
			Grid.SetRow (omahaRitTapArea, 3);
			Grid.SetColumn (omahaRitTapArea, 0);
			Grid.SetColumnSpan (omahaRitTapArea, 4);
			var omahaRitTap = new TapGestureRecognizer ();
			omahaRitTap.Tapped += OnCashGameOmahaRITClick;
			omahaRitTapArea.GestureRecognizers.Add (omahaRitTap);
			LobbyMenu.Children.Add (omahaRitTapArea);

			// PLO5
			RB_O5Card = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = "RadioBtn1",
				Opacity = 1,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_O5Card, 4);
			Grid.SetColumn (RB_O5Card, 0);
			LobbyMenu.Children.Add (RB_O5Card);

			RB_O5Card1 = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = "RadioBtn2",
				Opacity = 0,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_O5Card1, 4);
			Grid.SetColumn (RB_O5Card1, 0);
			LobbyMenu.Children.Add (RB_O5Card1);

			var omaha5CardLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.White,
				Text = "PLO5",
				FontSize = 14,
				Margin = new Thickness (10, 0, -10, 0)
			};
			Grid.SetRow (omaha5CardLabel, 4);
			Grid.SetColumn (omaha5CardLabel, 1);
			LobbyMenu.Children.Add (omaha5CardLabel);

			var omaha5CardSeparator = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.End,
				BackgroundColor = new Color (0.15294118225574493, 0.15294118225574493, 0.15294118225574493, 1.0),
				CornerRadius = 0
			};
			Grid.SetRow (omaha5CardSeparator, 4);
			Grid.SetColumn (omaha5CardSeparator, 0);
			Grid.SetColumnSpan (omaha5CardSeparator, 4);
			LobbyMenu.Children.Add (omaha5CardSeparator);

			var omaha5CardTapArea = new BoxView { BackgroundColor = Color.Transparent };
			Grid.SetRow (omaha5CardTapArea, 4);
			Grid.SetColumn (omaha5CardTapArea, 0);
			Grid.SetColumnSpan (omaha5CardTapArea, 4);
			var omaha5CardTap = new TapGestureRecognizer ();
			omaha5CardTap.Tapped += OnCashGameOmaha5CardClick;
			omaha5CardTapArea.GestureRecognizers.Add (omaha5CardTap);
			LobbyMenu.Children.Add (omaha5CardTapArea);

			// PLO5 RIT
			RB_ORIT5Card = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = "RadioBtn1",
				Opacity = 1,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_ORIT5Card, 5);
			Grid.SetColumn (RB_ORIT5Card, 0);
			LobbyMenu.Children.Add (RB_ORIT5Card);

			RB_ORIT5Card1 = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = "RadioBtn2",
				Opacity = 0,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_ORIT5Card1, 5);
			Grid.SetColumn (RB_ORIT5Card1, 0);
			LobbyMenu.Children.Add (RB_ORIT5Card1);

			var omahaRit5CardLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.White,
				Text = "PLO5 RIT",
				FontSize = 14,
				Margin = new Thickness (10, 0, -10, 0)
			};
			Grid.SetRow (omahaRit5CardLabel, 5);
			Grid.SetColumn (omahaRit5CardLabel, 1);
			LobbyMenu.Children.Add (omahaRit5CardLabel);

			var omahaRit5CardSeparator = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.End,
				BackgroundColor = new Color (0.15294118225574493, 0.15294118225574493, 0.15294118225574493, 1.0),
				CornerRadius = 0
			};
			Grid.SetRow (omahaRit5CardSeparator, 5);
			Grid.SetColumn (omahaRit5CardSeparator, 0);
			Grid.SetColumnSpan (omahaRit5CardSeparator, 4);
			LobbyMenu.Children.Add (omahaRit5CardSeparator);

			var omahaRit5CardTapArea = new BoxView { BackgroundColor = Color.Transparent };
			Grid.SetRow (omahaRit5CardTapArea, 5);
			Grid.SetColumn (omahaRit5CardTapArea, 0);
			Grid.SetColumnSpan (omahaRit5CardTapArea, 4);
			var omahaRit5CardTap = new TapGestureRecognizer ();
			omahaRit5CardTap.Tapped += OnCashGameOmahaRIT5CardClick;
			omahaRit5CardTapArea.GestureRecognizers.Add (omahaRit5CardTap);
			LobbyMenu.Children.Add (omahaRit5CardTapArea);

			CareerAllMainMenu.Children.Add (LobbyMenu);

			DownGT = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				Source = "IconDownArrow",
				Opacity = 0,
				WidthRequest = 30,
				HeightRequest = 30,
				Margin = new Thickness (5, -7, 0, -5)
			};
			Grid.SetRow (DownGT, 3);
			Grid.SetColumn (DownGT, 1);
			CareerAllMainMenu.Children.Add (DownGT);

			UpGT = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				Source = "IconrightArrow",
				Opacity = 1,
				WidthRequest = 20,
				HeightRequest = 30,
				Margin = new Thickness (5, -7, 0, -5)
			};
			Grid.SetRow (UpGT, 3);
			Grid.SetColumn (UpGT, 1);
			CareerAllMainMenu.Children.Add (UpGT);

			var tournamentLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				TextColor = Color.White,
				Text = "Tournament",
				FontSize = 15,
				Margin = new Thickness (5, 0, 0, 0)
			};
			Grid.SetRow (tournamentLabel, 3);
			Grid.SetColumn (tournamentLabel, 2);
			CareerAllMainMenu.Children.Add (tournamentLabel);

			tornament = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
				HeightRequest = 1,
				Margin = new Thickness (1, 0, 1, 10),
				VerticalOptions = LayoutOptions.End,
				IsVisible = false,
				BackgroundColor = new Color (0.15294118225574493, 0.15294118225574493, 0.15294118225574493, 1.0),
				CornerRadius = 0
			};
			Grid.SetRow (tornament, 3);
			Grid.SetColumn (tornament, 0);
			Grid.SetColumnSpan (tornament, 4);
			CareerAllMainMenu.Children.Add (tornament);

			var tournamentTapArea = new BoxView { BackgroundColor = Color.Transparent };
			Grid.SetRow (tournamentTapArea, 3);
			Grid.SetColumn (tournamentTapArea, 1);
			Grid.SetColumnSpan (tournamentTapArea, 4);
			var tournamentTap = new TapGestureRecognizer ();
			tournamentTap.Tapped += OnGlobalClick;
			tournamentTapArea.GestureRecognizers.Add (tournamentTap);
			CareerAllMainMenu.Children.Add (tournamentTapArea);

			GlobalMenu = new Grid {
				Padding = new Thickness (0),
				RowSpacing = 0,
				ColumnSpacing = 0,
				Margin = new Thickness (0, -10, 0, 10)
			};
			Grid.SetRow (GlobalMenu, 4);
			Grid.SetColumn (GlobalMenu, 1);
			Grid.SetColumnSpan (GlobalMenu, 2);
			GlobalMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			GlobalMenu.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			GlobalMenu.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			GlobalMenu.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

			// SNG
			RB_SNGGTImage = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Source = "RadioBtn1",
				Opacity = 1,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_SNGGTImage, 0);
			Grid.SetColumn (RB_SNGGTImage, 0);
			GlobalMenu.Children.Add (RB_SNGGTImage);

			RB_SNGGTImage1 = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Source = "RadioBtn2",
				Opacity = 0,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_SNGGTImage1, 0);
			Grid.SetColumn (RB_SNGGTImage1, 0);
			GlobalMenu.Children.Add (RB_SNGGTImage1);

			var sngLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.White,
				Text = "SNG",
				FontSize = 14,
				Margin = new Thickness (10, 0, -10, 0)
			};
			Grid.SetRow (sngLabel, 0);
			Grid.SetColumn (sngLabel, 1);
			GlobalMenu.Children.Add (sngLabel);

			var sngSeparator = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = new Color (0.15294118225574493, 0.15294118225574493, 0.15294118225574493, 1.0),
				CornerRadius = 0
			};
			Grid.SetRow (sngSeparator, 0);
			Grid.SetRowSpan (sngSeparator, 2);
			Grid.SetColumn (sngSeparator, 0);
			Grid.SetColumnSpan (sngSeparator, 4);
			GlobalMenu.Children.Add (sngSeparator);

			var sngTapArea = new BoxView { BackgroundColor = Color.Transparent };
			Grid.SetRow (sngTapArea, 0);
			Grid.SetColumn (sngTapArea, 0);
			Grid.SetColumnSpan (sngTapArea, 4);
			var sngTap = new TapGestureRecognizer ();
			sngTap.Tapped += OnGlobalSNGClick;
			sngTapArea.GestureRecognizers.Add (sngTap);
			GlobalMenu.Children.Add (sngTapArea);

			// MTT
			RB_MTTGTImage = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Source = "RadioBtn1",
				Opacity = 1,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_MTTGTImage, 1);
			Grid.SetColumn (RB_MTTGTImage, 0);
			GlobalMenu.Children.Add (RB_MTTGTImage);

			RB_MTTGTImage1 = new Image {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Source = "RadioBtn2",
				Opacity = 0,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (5, 0, -5, 0)
			};
			Grid.SetRow (RB_MTTGTImage1, 1);
			Grid.SetColumn (RB_MTTGTImage1, 0);
			GlobalMenu.Children.Add (RB_MTTGTImage1);

			var mttLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.White,
				Text = "MTT",
				FontSize = 14,
				Margin = new Thickness (10, 0, -10, 0)
			};
			Grid.SetRow (mttLabel, 1);
			Grid.SetColumn (mttLabel, 1);
			GlobalMenu.Children.Add (mttLabel);

			var mttTapArea = new BoxView { BackgroundColor = Color.Transparent };
			Grid.SetRow (mttTapArea, 1);
			Grid.SetColumn (mttTapArea, 0);
			Grid.SetColumnSpan (mttTapArea, 4);
			var mttTap = new TapGestureRecognizer ();
			mttTap.Tapped += OnGlobalMTTClick;
			mttTapArea.GestureRecognizers.Add (mttTap);
			GlobalMenu.Children.Add (mttTapArea);

			CareerAllMainMenu.Children.Add (GlobalMenu);

			rootStack.Children.Add (CareerAllMainMenu);

			this.Content = rootStack;
		}
	}
}
