/*
 * Builds the hand-details popup in code: an 80% panel whose last-hand and history lists share one
 * cell, and a 20% transparent strip that closes the popup on tap.
 */
namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES {
    using ZenraVel.Views.ActionButton;
    using ZenraVel.Views.CommanPages;
    using ZenraVel.UtilityClasses;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Animations;
    using Rg.Plugins.Popup.Enums;
    
    
    public partial class PlayerHandHistory : global::Rg.Plugins.Popup.Pages.PopupPage, IDisposable {
        
        /// <summary>
        /// Registers each named element and gives it that name as its StyleId when it has none.
        /// </summary>
        private void InitializeComponent() {
            var cardConverter = new CardConverter();
            var intToBool = new IntToBoolConverter();
            var showdownView = new ShowdownView();
            var handHistoryGameStatus = new HandHistoryGameStatus();
            var handHistoryFaceCards = new HandHistoryFaceCards();
            var handHistoryPlayerPosition = new HandHistoryPlayerPosition();
            var handHistoryPlayerAction = new HandHistoryPlayerAction();
            var handHistoryHidePreflop = new HandHistoryHidePreflop();
            var handHistoryStartDate = new HandHistoryStartDate();
            var handHistoryHandStrength = new HandHistoryHandStrength();
            var handHistoryWinnerText = new HandHistoryWinnerText();
            var bigNumberToKMBConverter = new BigNumberToKMBConverter();
            var resourceDictionary = new ResourceDictionary();

            var mainLayout = new RelativeLayout();
            var mainGrid = new Grid();
            var contentGrid = new Grid();
            var boxViewClose = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            var popupView = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            var headerBackground = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            var popupHeader = new Label();
            var lastHandHeaderBox = new BoxView();

            OnClickHandHistoryImage = new SubmitImage();
            OnClickReturnImage = new SubmitImage();
            LastHandDetails = new Grid();
            lblHandStartTime = new Label();
            lblHandNumber = new Label();
            lblHandBlinds = new Label();
            lblTourId = new Label();
            LastHandDetailsListView = new ListView();
            HandHistoryListGrid = new Grid();
            HandHistoryListview = new ListView(ListViewCachingStrategy.RecycleElement);
            lblNoHandsPlayed = new Label();
            PageLoader = new LoadingPage();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            void Register(string name, Element element) {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }
            Register("OnClickHandHistoryImage", OnClickHandHistoryImage);
            Register("OnClickReturnImage", OnClickReturnImage);
            Register("LastHandDetails", LastHandDetails);
            Register("lblHandStartTime", lblHandStartTime);
            Register("lblHandNumber", lblHandNumber);
            Register("lblHandBlinds", lblHandBlinds);
            Register("lblTourId", lblTourId);
            Register("LastHandDetailsListView", LastHandDetailsListView);
            Register("HandHistoryListGrid", HandHistoryListGrid);
            Register("HandHistoryListview", HandHistoryListview);
            Register("lblNoHandsPlayed", lblNoHandsPlayed);
            Register("PageLoader", PageLoader);

            this.Resources = resourceDictionary;
            resourceDictionary.Add("cardConverter", cardConverter);
            resourceDictionary.Add("intToBool", intToBool);
            resourceDictionary.Add("ShowdownUser", showdownView);
            resourceDictionary.Add("HHGameStatus", handHistoryGameStatus);
            resourceDictionary.Add("HHFaceCards", handHistoryFaceCards);
            resourceDictionary.Add("HHPlayerPosition", handHistoryPlayerPosition);
            resourceDictionary.Add("HHPlayerAction", handHistoryPlayerAction);
            resourceDictionary.Add("HHHidePreflop", handHistoryHidePreflop);
            resourceDictionary.Add("HHStartDate", handHistoryStartDate);
            resourceDictionary.Add("HHHandStrength", handHistoryHandStrength);
            resourceDictionary.Add("HHWinnerTextColor", handHistoryWinnerText);
            resourceDictionary.Add("BigNumberToKMBConverter", bigNumberToKMBConverter);

            this.HasKeyboardOffset = false;
            this.CloseWhenBackgroundIsClicked = false;
            this.BackgroundColor = new Color(0.027450980618596077, 0.0313725508749485, 0.03921568766236305, 0.6000000238418579);
            this.Animation = new ScaleAnimation {
                PositionIn = MoveAnimationOptions.Left,
                PositionOut = MoveAnimationOptions.Left,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            mainGrid.RowSpacing = 0;
            mainGrid.ColumnSpacing = 0;
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            Grid.SetRow(boxViewClose, 0);
            Grid.SetColumn(boxViewClose, 1);
            boxViewClose.HorizontalOptions = LayoutOptions.FillAndExpand;
            boxViewClose.VerticalOptions = LayoutOptions.FillAndExpand;
            boxViewClose.BackgroundColor = Color.Transparent;
            boxViewClose.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 0d);
            boxViewClose.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderColorProperty, Color.Transparent);
            boxViewClose.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderThicknessProperty, 0);
            var closeTapGesture = new TapGestureRecognizer();
            closeTapGesture.Tapped += this.OnBtnClosePopup;
            boxViewClose.GestureRecognizers.Add(closeTapGesture);
            mainGrid.Children.Add(boxViewClose);

            Grid.SetRow(popupView, 0);
            Grid.SetColumn(popupView, 0);
            popupView.HorizontalOptions = LayoutOptions.FillAndExpand;
            popupView.VerticalOptions = LayoutOptions.FillAndExpand;
            popupView.BackgroundColor = new Color(0.16078431904315948, 0.1764705926179886, 0.20000000298023224, 1d);
            popupView.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 0d);
            popupView.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderColorProperty, Color.Transparent);
            popupView.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderThicknessProperty, 0);
            mainGrid.Children.Add(popupView);

            contentGrid.RowSpacing = 0;
            contentGrid.ColumnSpacing = 0;
            Grid.SetRow(contentGrid, 0);
            Grid.SetColumn(contentGrid, 0);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 0);
            Grid.SetColumnSpan(headerBackground, 3);
            headerBackground.HorizontalOptions = LayoutOptions.FillAndExpand;
            headerBackground.VerticalOptions = LayoutOptions.FillAndExpand;
            headerBackground.BackgroundColor = new Color(0.12941177189350128, 0.125490203499794, 0.16078431904315948, 1d);
            headerBackground.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 0d);
            headerBackground.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderColorProperty, Color.Transparent);
            headerBackground.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderThicknessProperty, 0);
            contentGrid.Children.Add(headerBackground);

            Grid.SetRow(popupHeader, 0);
            Grid.SetColumn(popupHeader, 0);
            Grid.SetColumnSpan(popupHeader, 3);
            popupHeader.Text = "Hand Details";
            popupHeader.TextColor = Color.White;
            popupHeader.FontSize = 19;
            popupHeader.VerticalOptions = LayoutOptions.Start;
            popupHeader.HorizontalOptions = LayoutOptions.Center;
            popupHeader.Margin = new Thickness(0d, 10d, 0d, 0d);
            contentGrid.Children.Add(popupHeader);

            Grid.SetRow(OnClickHandHistoryImage, 2);
            Grid.SetColumn(OnClickHandHistoryImage, 1);
            OnClickHandHistoryImage.VerticalOptions = LayoutOptions.Center;
            OnClickHandHistoryImage.HorizontalOptions = LayoutOptions.Center;
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickHandHistoryImage.WidthRequest = 164d;
            OnClickHandHistoryImage.HeightRequest = 40d;
            OnClickHandHistoryImage.SetValue(SubmitImage.LabelTextProperty, "Hand History");
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickHandHistoryImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickHandHistoryImage.Completed += this.OnClickHandHistory;
            contentGrid.Children.Add(OnClickHandHistoryImage);

            Grid.SetRow(OnClickReturnImage, 2);
            Grid.SetColumn(OnClickReturnImage, 1);
            OnClickReturnImage.VerticalOptions = LayoutOptions.Center;
            OnClickReturnImage.HorizontalOptions = LayoutOptions.Center;
            OnClickReturnImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickReturnImage.WidthRequest = 164d;
            OnClickReturnImage.HeightRequest = 40d;
            OnClickReturnImage.SetValue(SubmitImage.LabelTextProperty, "Last Hand");
            OnClickReturnImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickReturnImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickReturnImage.Completed += this.OnClickReturn;
            OnClickReturnImage.IsVisible = false;
            contentGrid.Children.Add(OnClickReturnImage);

            Grid.SetRow(LastHandDetails, 1);
            Grid.SetColumn(LastHandDetails, 0);
            Grid.SetColumnSpan(LastHandDetails, 3);
            LastHandDetails.Padding = new Thickness(0d);
            LastHandDetails.BackgroundColor = Color.Transparent;
            LastHandDetails.RowSpacing = 0d;
            LastHandDetails.ColumnSpacing = 0d;
            LastHandDetails.IsVisible = true;
            RelativeLayout.SetWidthConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Height));
            LastHandDetails.VerticalOptions = LayoutOptions.FillAndExpand;
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });

            Grid.SetRow(lastHandHeaderBox, 0);
            Grid.SetColumn(lastHandHeaderBox, 0);
            Grid.SetColumnSpan(lastHandHeaderBox, 2);
            lastHandHeaderBox.BackgroundColor = new Color(0.14901961386203766, 0.14901961386203766, 0.19607843458652496, 1d);
            LastHandDetails.Children.Add(lastHandHeaderBox);

            Grid.SetRow(lblHandStartTime, 0);
            Grid.SetColumn(lblHandStartTime, 0);
            lblHandStartTime.SetBinding(Label.TextProperty, new Binding("HHCurentHandStartDate", converter: handHistoryStartDate));
            lblHandStartTime.VerticalOptions = LayoutOptions.StartAndExpand;
            lblHandStartTime.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblHandStartTime.TextColor = Color.White;
            lblHandStartTime.FontSize = 12;
            lblHandStartTime.Margin = new Thickness(5d, 7d, 0d, 0d);
            LastHandDetails.Children.Add(lblHandStartTime);

            Grid.SetRow(lblHandNumber, 0);
            Grid.SetColumn(lblHandNumber, 0);
            lblHandNumber.SetBinding(Label.TextProperty, new Binding("HHCurentHandNo", stringFormat: "Hand Id : {0}"));
            lblHandNumber.VerticalOptions = LayoutOptions.EndAndExpand;
            lblHandNumber.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblHandNumber.TextColor = Color.White;
            lblHandNumber.FontSize = 12;
            lblHandNumber.Margin = new Thickness(5d, 0d, 0d, 7d);
            LastHandDetails.Children.Add(lblHandNumber);

            Grid.SetRow(lblHandBlinds, 0);
            Grid.SetColumn(lblHandBlinds, 1);
            lblHandBlinds.SetBinding(Label.TextProperty, new Binding("HHCurentHandBlinds", converter: bigNumberToKMBConverter, stringFormat: "Blinds:{0}"));
            lblHandBlinds.VerticalOptions = LayoutOptions.StartAndExpand;
            lblHandBlinds.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblHandBlinds.TextColor = Color.White;
            lblHandBlinds.FontSize = 12;
            lblHandBlinds.Margin = new Thickness(0d, 7d, 0d, 0d);
            LastHandDetails.Children.Add(lblHandBlinds);

            Grid.SetRow(lblTourId, 0);
            Grid.SetColumn(lblTourId, 1);
            lblTourId.SetBinding(Label.TextProperty, new Binding("HHTourId", stringFormat: "Tour ID:{0}"));
            lblTourId.VerticalOptions = LayoutOptions.EndAndExpand;
            lblTourId.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblTourId.TextColor = Color.White;
            lblTourId.FontSize = 12;
            lblTourId.Margin = new Thickness(0d, 0d, 0d, 7d);
            LastHandDetails.Children.Add(lblTourId);

            Grid.SetRow(LastHandDetailsListView, 1);
            Grid.SetColumn(LastHandDetailsListView, 0);
            Grid.SetColumnSpan(LastHandDetailsListView, 2);
            LastHandDetailsListView.HasUnevenRows = true;
            LastHandDetailsListView.BackgroundColor = new Color(0.12156862765550613, 0.12156862765550613, 0.16078431904315948, 1d);
            LastHandDetailsListView.SeparatorVisibility = SeparatorVisibility.None;
            var lastHandTemplate = new DataTemplate();
            var lastHandTemplateLoader = new LastHandDetailsTemplate();
            lastHandTemplateLoader.parentValues = new object[] {
                lastHandTemplate,
                LastHandDetailsListView,
                LastHandDetails,
                contentGrid,
                mainGrid,
                mainLayout,
                this };
            lastHandTemplateLoader.root = this;
            ((IDataTemplate)lastHandTemplate).LoadTemplate = lastHandTemplateLoader.LoadDataTemplate;
            LastHandDetailsListView.ItemTemplate = lastHandTemplate;
            LastHandDetails.Children.Add(LastHandDetailsListView);
            contentGrid.Children.Add(LastHandDetails);

            Grid.SetRow(HandHistoryListGrid, 1);
            Grid.SetColumn(HandHistoryListGrid, 0);
            Grid.SetColumnSpan(HandHistoryListGrid, 3);
            HandHistoryListGrid.BackgroundColor = Color.Transparent;
            HandHistoryListGrid.IsVisible = false;
            HandHistoryListGrid.ColumnSpacing = 0d;
            HandHistoryListGrid.RowSpacing = 0d;
            HandHistoryListGrid.Padding = new Thickness(0d);
            RelativeLayout.SetWidthConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Height));

            HandHistoryListview.BackgroundColor = Color.Transparent;
            HandHistoryListview.SeparatorVisibility = SeparatorVisibility.None;
            HandHistoryListview.HasUnevenRows = true;
            HandHistoryListview.ItemTapped += this.HandHistoryListview_ItemTapped;
            HandHistoryListview.Margin = new Thickness(0d, 0d, 0d, 10d);
            var handHistoryTemplate = new DataTemplate();
            var handHistoryTemplateLoader = new HandHistoryTemplate();
            handHistoryTemplateLoader.parentValues = new object[] {
                handHistoryTemplate,
                HandHistoryListview,
                HandHistoryListGrid,
                contentGrid,
                mainGrid,
                mainLayout,
                this };
            handHistoryTemplateLoader.root = this;
            ((IDataTemplate)handHistoryTemplate).LoadTemplate = handHistoryTemplateLoader.LoadDataTemplate;
            HandHistoryListview.ItemTemplate = handHistoryTemplate;
            HandHistoryListGrid.Children.Add(HandHistoryListview);
            contentGrid.Children.Add(HandHistoryListGrid);

            Grid.SetRow(lblNoHandsPlayed, 1);
            Grid.SetColumn(lblNoHandsPlayed, 0);
            Grid.SetColumnSpan(lblNoHandsPlayed, 3);
            lblNoHandsPlayed.Text = "No Hands Played";
            lblNoHandsPlayed.TextColor = Color.White;
            lblNoHandsPlayed.FontSize = 18;
            lblNoHandsPlayed.HorizontalOptions = LayoutOptions.Center;
            lblNoHandsPlayed.VerticalOptions = LayoutOptions.Center;
            lblNoHandsPlayed.HorizontalTextAlignment = TextAlignment.Center;
            lblNoHandsPlayed.VerticalTextAlignment = TextAlignment.Center;
            lblNoHandsPlayed.IsVisible = false;
            contentGrid.Children.Add(lblNoHandsPlayed);

            Grid.SetRow(PageLoader, 1);
            Grid.SetRowSpan(PageLoader, 2);
            Grid.SetColumn(PageLoader, 0);
            Grid.SetColumnSpan(PageLoader, 3);
            PageLoader.HorizontalOptions = LayoutOptions.FillAndExpand;
            PageLoader.VerticalOptions = LayoutOptions.FillAndExpand;
            PageLoader.IsVisible = false;
            contentGrid.Children.Add(PageLoader);

            mainGrid.Children.Add(contentGrid);
            mainLayout.Children.Add(mainGrid);
            this.Content = mainLayout;
        }
    }
}
