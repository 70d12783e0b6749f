/*
 * Builds the game lobby page in code, binding its tabs, filters, table lists and overlays to
 * view-model properties by name.
 */
using DLToolkit.Forms.Controls;
using ZenraVel.NativeControls;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.IPhone;
using ZenraVel.Views.Menu;
using Newtonsoft.Json;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ZenraVel.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Only GameTableList starts visible; GameTableList2 shows the same item template in two
        /// columns, and both send taps to Handle_ItemTapped.
        /// </summary>
        private void InitializeComponent()
        {
            var resources_Dict = new ResourceDictionary();
            var relativeLayout = new MR.Gestures.RelativeLayout();
            ContentPageLobby = this;
            MainGrid = new Grid();
            BackgroungBG = new Image();
            CV_TopAdvertiseBanner = new WebView();
            GameMenuBG = new Image();
            BtnAllGames = new Image();
            BtnTexasGames = new Image();
            BtnPLOGames = new Image();
            Btn5CardsGames = new Image();
            Btn6CardsGames = new Image();
            Btn7CardsGames = new Image();
            grdHideFilter = new Grid();
            RB_HideTblImage = new Image();
            RB_HideTblImage1 = new Image();
            RB_HideEmpttblImage = new Image();
            RB_HideEmpttblImage1 = new Image();
            BtnFilterGames = new Image();
            GameTableList = new ListView(ListViewCachingStrategy.RecycleElement);
            GameTableList2 = new FlowListView();
            FrameTest = new BoxView();
            lblGameLobbyNoDataFound = new Image();
            FilterOption = new MainLobbyFilters();
            MenuOption = new MenuOption();
            IPhoneMenuOption = new IPhoneMenuOption();
            ActPageLoder = new ActivityIndicator();
            IconSwipeDownGesture = new Image();

            this.Resources = resources_Dict;
            resources_Dict.Add("TableNameColor", new GameLobbyColorConverter());
            resources_Dict.Add("AssignStarImage", new VIPStarImgConverter());
            resources_Dict.Add("ConverterDict2Img", new ConverterDict2Img());
            resources_Dict.Add("SetProfileImage", new ProfileImageFromURL());
            resources_Dict.Add("GameIDToGameTypeIconConverter", new GameIDToGameTypeIconConverter());
            resources_Dict.Add("BigNumberToKMBConverter", new BigNumberToKMBConverter());
            this.SetValue(BackgroundColorProperty, Color.FromRgb(6, 9, 28));
            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];
            this.Resources = resources_Dict;
            relativeLayout.Rotated += Cell_Rotated;
            MainGrid.RowSpacing = 0;
            MainGrid.ColumnSpacing = 0;
            RelativeLayout.SetWidthConstraint(MainGrid, Constraint.RelativeToParent((parent) => { return parent.Width; }));
            RelativeLayout.SetHeightConstraint(MainGrid, Constraint.RelativeToParent((parent) => { return parent.Height; }));
            var tapGestureRecognizer1 = new TapGestureRecognizer();
            tapGestureRecognizer1.Tapped += OnImageBGTap;
            this.MainGrid.GestureRecognizers.Add(tapGestureRecognizer1);

            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });

            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(77, GridUnitType.Star) });

            BackgroungBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.HomeLobbyBG));
            BackgroungBG.SetValue(Image.AspectProperty, Aspect.Fill);
            RelativeLayout.SetWidthConstraint(BackgroungBG, Constraint.RelativeToParent((r) => { return r.Width; }));
            RelativeLayout.SetHeightConstraint(BackgroungBG, Constraint.RelativeToParent((r) => { return r.Height; }));
            MainGrid.Children.Add(BackgroungBG, 0, 0);
            Grid.SetRowSpan(BackgroungBG, 4);
            Grid.SetColumnSpan(BackgroungBG, 3);
            
           
            CV_TopAdvertiseBanner.SetValue(BackgroundColorProperty, Color.FromRgba(16, 16, 16, 255));
            CV_TopAdvertiseBanner.SetValue(IsEnabledProperty, false);
            CV_TopAdvertiseBanner.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            CV_TopAdvertiseBanner.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            CV_TopAdvertiseBanner.SetValue(View.MarginProperty, new Thickness(0, 0, 0, 2));
            CV_TopAdvertiseBanner.SetValue(Grid.RowProperty, 0);
            CV_TopAdvertiseBanner.SetValue(Grid.ColumnProperty, 0);
            CV_TopAdvertiseBanner.SetValue(Grid.ColumnSpanProperty, 3);
            MainGrid.Children.Add(CV_TopAdvertiseBanner, 0, 0);
           
            GameMenuBG.SetValue(Image.SourceProperty, "Menubarbg");
            GameMenuBG.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            GameMenuBG.SetValue(Grid.RowProperty, 1);
            GameMenuBG.SetValue(Grid.ColumnProperty, 0);
            GameMenuBG.SetValue(Grid.ColumnSpanProperty, 3);
            GameMenuBG.SetValue(Image.AspectProperty, Aspect.Fill);
            
            MainGrid.Children.Add(GameMenuBG, 0, 1);
          
            StackLayout btn = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(5, 2, 0, 2)
            };
            btn.Children.Add(BtnAllGames);
            BtnAllGames.SetBinding(Image.SourceProperty, "ImageAllSource");
            BtnAllGames.SetValue(Image.VerticalOptionsProperty, LayoutOptions.Center);
            BtnAllGames.SetValue(Image.HeightRequestProperty, 35);
            BtnAllGames.SetValue(Image.WidthRequestProperty, 85);
            BtnAllGames.SetValue(Image.AspectProperty, Aspect.Fill);
            var GestureBtnAll = new TapGestureRecognizer();
            GestureBtnAll.Tapped += OnTabAll_Tapped;
            BtnAllGames.GestureRecognizers.Add(GestureBtnAll);
            btn.Children.Add(BtnTexasGames);
            BtnTexasGames.SetBinding(Image.SourceProperty, "ImageTexasSource");
            BtnTexasGames.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            BtnTexasGames.SetValue(HeightRequestProperty, 35);
            BtnTexasGames.SetValue(WidthRequestProperty, 85);
            BtnTexasGames.SetValue(Image.AspectProperty, Aspect.Fill);
            var GestureBtnTexas = new TapGestureRecognizer();
            GestureBtnTexas.Tapped += OnTabTexas_Tapped;
            BtnTexasGames.GestureRecognizers.Add(GestureBtnTexas);
            btn.Children.Add(BtnPLOGames);
            BtnPLOGames.SetBinding(Image.SourceProperty, "ImagePLOSource");
            BtnPLOGames.SetValue(Image.VerticalOptionsProperty, LayoutOptions.Center);
            BtnPLOGames.SetValue(Image.HeightRequestProperty, 35);
            BtnPLOGames.SetValue(Image.WidthRequestProperty, 85);
            BtnPLOGames.SetValue(Image.AspectProperty, Aspect.Fill);
            var GestureBtnPLO = new TapGestureRecognizer();
            GestureBtnPLO.Tapped += OnTabPLO_Tapped;
            BtnPLOGames.GestureRecognizers.Add(GestureBtnPLO);

            btn.Children.Add(Btn5CardsGames);
            Btn5CardsGames.SetBinding(Image.SourceProperty, "Image5CardsSource");
            Btn5CardsGames.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            Btn5CardsGames.SetValue(HeightRequestProperty, 35);
            Btn5CardsGames.SetValue(WidthRequestProperty, 85);
            Btn5CardsGames.SetValue(Image.AspectProperty, Aspect.Fill);
            var GestureBtn5C = new TapGestureRecognizer();
            GestureBtn5C.Tapped += OnTab5Card_Tapped;
            Btn5CardsGames.GestureRecognizers.Add(GestureBtn5C);

            btn.Children.Add(Btn6CardsGames);
            Btn6CardsGames.SetBinding(Image.SourceProperty, "Image6CardsSource");
            Btn6CardsGames.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            Btn6CardsGames.SetValue(HeightRequestProperty, 35);
            Btn6CardsGames.SetValue(WidthRequestProperty, 85);
            Btn6CardsGames.SetValue(IsVisibleProperty, false);
            Btn6CardsGames.SetValue(Image.AspectProperty, Aspect.Fill);
            var GestureBtn6C = new TapGestureRecognizer();
            GestureBtn6C.Tapped += OnTab6Card_Tapped;
            Btn6CardsGames.GestureRecognizers.Add(GestureBtn6C);

            btn.Children.Add(Btn7CardsGames);
            Btn7CardsGames.SetBinding(Image.SourceProperty, "Image7CardsSource");
            Btn7CardsGames.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            Btn7CardsGames.SetValue(HeightRequestProperty, 35);
            Btn7CardsGames.SetValue(WidthRequestProperty, 85);
            Btn7CardsGames.SetValue(IsVisibleProperty, false);
            Btn7CardsGames.SetValue(Image.AspectProperty, Aspect.Fill);
            var GestureBtn7C = new TapGestureRecognizer();
            GestureBtn7C.Tapped += OnTab7Card_Tapped;
            Btn7CardsGames.GestureRecognizers.Add(GestureBtn7C);
            var ScrollGames = new ScrollView()
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = btn
            };
            MainGrid.Children.Add(ScrollGames, 0, 1);
            Grid.SetColumnSpan(ScrollGames, 3);

            var grdFilterBar = new Grid();
            grdFilterBar.SetValue(Grid.ColumnSpacingProperty, 5d);
            grdFilterBar.SetValue(Grid.RowSpacingProperty, 2d);
            grdFilterBar.SetValue(Grid.RowProperty, 2);
            grdFilterBar.SetValue(Grid.ColumnProperty, 0);
            grdFilterBar.SetValue(Grid.ColumnSpanProperty, 3);
            grdFilterBar.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("10,4*,4*,2*,10"));
            grdFilterBar.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("7*"));


            grdHideFilter.SetValue(Grid.RowProperty, 0);
            grdHideFilter.SetValue(Grid.ColumnProperty, 1);
            grdHideFilter.SetValue(Grid.ColumnSpanProperty, 3);
            grdHideFilter.SetValue(Grid.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            grdHideFilter.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("7*,7*,1*"));

            
            RB_HideTblImage.SetValue(Grid.RowProperty, 0);
            RB_HideTblImage.SetValue(Grid.ColumnProperty, 0);
            RB_HideTblImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            RB_HideTblImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            RB_HideTblImage.SetValue(Image.SourceProperty, "CheckLobbyFilter1");
            RB_HideTblImage.SetValue(OpacityProperty, 1);
            RB_HideTblImage.SetValue(HeightRequestProperty, 16);
            RB_HideTblImage.SetValue(WidthRequestProperty, 16);
            RB_HideTblImage.SetValue(View.MarginProperty, new Thickness(0, 2, 0, 0));
            grdHideFilter.Children.Add(RB_HideTblImage);

            RB_HideTblImage1.SetValue(Grid.RowProperty, 0);
            RB_HideTblImage1.SetValue(Grid.ColumnProperty, 0);
            RB_HideTblImage1.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            RB_HideTblImage1.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            RB_HideTblImage1.SetValue(Image.SourceProperty, "CheckLobbyFilter2");
            RB_HideTblImage1.SetValue(OpacityProperty, 0);
            RB_HideTblImage1.SetValue(HeightRequestProperty, 16);
            RB_HideTblImage1.SetValue(WidthRequestProperty, 16);
            RB_HideTblImage1.SetValue(View.MarginProperty, new Thickness(0, 2, 0, 0));
            grdHideFilter.Children.Add(RB_HideTblImage1);
            Label lblHideName = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.FromRgba(255, 235, 78, 255),
                Text = "Hide Full Tables",
                Margin = new Thickness(24, 2, 0, 0),
                FontSize = 12
            };
            Grid.SetRow(lblHideName, 0);
            Grid.SetColumn(lblHideName, 0);
            grdHideFilter.Children.Add(lblHideName);
            BoxView checkboxHide = new BoxView()
            {
                Margin = new Thickness(0, 8, 15, 5),
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(checkboxHide, 0);
            Grid.SetColumn(checkboxHide, 0);
            var HideFill = new TapGestureRecognizer();
            HideFill.Tapped += OnHidefullTblClick;
            checkboxHide.GestureRecognizers.Add(HideFill);
            grdHideFilter.Children.Add(checkboxHide);

            RB_HideEmpttblImage.SetValue(Grid.RowProperty, 0);
            RB_HideEmpttblImage.SetValue(Grid.ColumnProperty, 1);
            RB_HideEmpttblImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            RB_HideEmpttblImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            RB_HideEmpttblImage.SetValue(Image.SourceProperty, "CheckLobbyFilter1");
            RB_HideEmpttblImage.SetValue(OpacityProperty, 1);
            RB_HideEmpttblImage.SetValue(HeightRequestProperty, 16);
            RB_HideEmpttblImage.SetValue(WidthRequestProperty, 16);
            RB_HideEmpttblImage.SetValue(View.MarginProperty, new Thickness(0, 2, 0, 0));
            grdHideFilter.Children.Add(RB_HideEmpttblImage);

            RB_HideEmpttblImage1.SetValue(Grid.RowProperty, 0);
            RB_HideEmpttblImage1.SetValue(Grid.ColumnProperty, 1);
            RB_HideEmpttblImage1.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            RB_HideEmpttblImage1.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            RB_HideEmpttblImage1.SetValue(Image.SourceProperty, "CheckLobbyFilter2");
            RB_HideEmpttblImage1.SetValue(OpacityProperty, 0);
            RB_HideEmpttblImage1.SetValue(HeightRequestProperty, 16);
            RB_HideEmpttblImage1.SetValue(WidthRequestProperty, 16);
            RB_HideEmpttblImage1.SetValue(View.MarginProperty, new Thickness(0, 2, 0, 0));
            grdHideFilter.Children.Add(RB_HideEmpttblImage1);
            Label lblEmptHideName = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.FromRgba(255, 235, 78, 255),
                Text = "Hide Empty Tables",
                Margin = new Thickness(24, 2, 0, 0),
                FontSize = 12
            };
            Grid.SetRow(lblEmptHideName, 0);
            Grid.SetColumn(lblEmptHideName, 1);
            grdHideFilter.Children.Add(lblEmptHideName);

            BoxView checkboxEmptHide = new BoxView()
            {
                Margin = new Thickness(0, 8, 15, 5)

            };
            Grid.SetRow(checkboxEmptHide, 0);
            Grid.SetColumn(checkboxEmptHide, 1);
            var EmptHideFill = new TapGestureRecognizer();
            EmptHideFill.Tapped += OnHideEmpTblClick;
            checkboxEmptHide.GestureRecognizers.Add(EmptHideFill);
            grdHideFilter.Children.Add(checkboxEmptHide);

          
            BtnFilterGames.SetBinding(Image.SourceProperty, "ImageFilterSource");
            BtnFilterGames.SetValue(Grid.RowProperty, 0);
            BtnFilterGames.SetValue(Grid.ColumnProperty, 3);
            BtnFilterGames.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
            BtnFilterGames.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            BtnFilterGames.SetValue(Image.AspectProperty, Aspect.Fill);
            BtnFilterGames.SetValue(HeightRequestProperty, 19);
            BtnFilterGames.SetValue(WidthRequestProperty, 19);
            var GestureBtnFilter = new TapGestureRecognizer();
            GestureBtnFilter.Tapped += OnTabFilter_Tapped;
            BtnFilterGames.GestureRecognizers.Add(GestureBtnFilter);
            grdHideFilter.Children.Add(BtnFilterGames);

            grdFilterBar.Children.Add(grdHideFilter);
            MainGrid.Children.Add(grdFilterBar, 0, 2);
           
            GameTableList.SetValue(BackgroundColorProperty, Color.Transparent);
            GameTableList.SetValue(Grid.RowProperty, 3);
            GameTableList.SetValue(Grid.ColumnProperty, 0);
            GameTableList.SetValue(Grid.ColumnSpanProperty, 3);
            GameTableList.SetValue(IsVisibleProperty, true);
            GameTableList.SetValue(ListView.IsPullToRefreshEnabledProperty, true);
            GameTableList.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
            GameTableList.SetBinding(ListView.RefreshCommandProperty, new Binding("FlowListRefreshCommand"));
            GameTableList.ItemTapped += new EventHandler<ItemTappedEventArgs>(Handle_ItemTapped);
            GameTableList.SetValue(ListView.SeparatorVisibilityProperty, SeparatorVisibility.Default);
            GameTableList.SetValue(ListView.SeparatorColorProperty, Color.Transparent);
            GameTableList.SetValue(ListView.HasUnevenRowsProperty, true);
            GameTableList.SetValue(Grid.MarginProperty, new Thickness(0, 10, 0, 0));
            var dtLobbyList = new DataTemplate(() => LoadTableItemTemplate());
            GameTableList.SetValue(ListView.ItemTemplateProperty, dtLobbyList);

            MainGrid.Children.Add(GameTableList, 0, 3);
           
            GameTableList2.SetValue(BackgroundColorProperty, Color.Transparent);
            GameTableList2.SetValue(Grid.RowProperty, 3);
            GameTableList2.SetValue(Grid.ColumnProperty, 0);
            GameTableList2.SetValue(Grid.ColumnSpanProperty, 3);
            GameTableList2.SetValue(IsVisibleProperty, false);
            GameTableList2.SetValue(ListView.SeparatorVisibilityProperty, SeparatorVisibility.Default);
            GameTableList2.SetValue(ListView.HasUnevenRowsProperty, true);
            GameTableList2.SetValue(FlowListView.FlowColumnCountProperty, 2);
            GameTableList2.FlowItemTapped += new EventHandler<ItemTappedEventArgs>(Handle_ItemTapped);
            var c2dt = new DataTemplate(() => LoadTableItemTemplate()); 
            GameTableList2.SetValue(FlowListView.FlowColumnTemplateProperty, c2dt);
            MainGrid.Children.Add(GameTableList2, 0, 3);
            FrameTest.SetBinding(IsVisibleProperty, "IsBGFrameVisible");
            FrameTest.SetValue(Grid.RowProperty, 0);
            FrameTest.SetValue(Grid.ColumnProperty, 0);
            FrameTest.SetValue(Grid.ColumnSpanProperty, 3);
            FrameTest.SetValue(Grid.RowSpanProperty, 4);
            FrameTest.SetValue(BackgroundColorProperty, Color.FromRgba(7, 8, 10, 153));

            MainGrid.Children.Add(FrameTest, 0, 0);
           
            lblGameLobbyNoDataFound.SetValue(Grid.RowProperty, 3);
            lblGameLobbyNoDataFound.SetValue(Grid.ColumnProperty, 0);
            lblGameLobbyNoDataFound.SetValue(Grid.ColumnSpanProperty, 3);
            lblGameLobbyNoDataFound.SetValue(Image.SourceProperty, "NoDataFound");
            lblGameLobbyNoDataFound.SetBinding(IsVisibleProperty, "IsShowNoDataFoundIcon");
            lblGameLobbyNoDataFound.SetValue(WidthRequestProperty, 218);
            lblGameLobbyNoDataFound.SetValue(HeightRequestProperty, 100);
            lblGameLobbyNoDataFound.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            lblGameLobbyNoDataFound.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            MainGrid.Children.Add(lblGameLobbyNoDataFound);
           
            FilterOption.SetValue(Grid.RowProperty, 3);
            FilterOption.SetValue(Grid.RowSpanProperty, 2);
            FilterOption.SetValue(HeightRequestProperty, 500);
            FilterOption.SetValue(Grid.ColumnProperty, 1);
            FilterOption.SetValue(Grid.ColumnSpanProperty, 3);
            FilterOption.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            FilterOption.SetValue(View.VerticalOptionsProperty, LayoutOptions.StartAndExpand);
            FilterOption.SetBinding(IsVisibleProperty, "IsFilterVisible");
            FilterOption.ItemClicked_Reset += ItemClicked_Reset;
            FilterOption.SetValue(View.MarginProperty, new Thickness(0, 0, 0, 10));
            MainGrid.Children.Add(FilterOption);

            MenuOption.SetValue(Grid.RowProperty, 0);
            MenuOption.SetValue(Grid.RowSpanProperty, 4);
            MenuOption.SetValue(Grid.ColumnProperty, 0);
            MenuOption.SetValue(Grid.ColumnSpanProperty, 2);
            MenuOption.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            MenuOption.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
            MenuOption.SetValue(View.MarginProperty, new Thickness(0, 0, 0, 50));
            MenuOption.SetBinding(IsVisibleProperty, "IsMenuVisible");
            MenuOption.OnMenuClicked += new GlobalMenunDelegate(MenuOption_OnMenuClicked);
            MainGrid.Children.Add(MenuOption, 0, 0);

            IPhoneMenuOption.SetValue(Grid.RowProperty, 0);
            IPhoneMenuOption.SetValue(Grid.RowSpanProperty, 4);
            IPhoneMenuOption.SetValue(Grid.ColumnProperty, 0);
            IPhoneMenuOption.SetValue(Grid.ColumnSpanProperty, 2);
            IPhoneMenuOption.SetValue(HeightRequestProperty, 100);
            IPhoneMenuOption.SetValue(WidthRequestProperty, 650);
            IPhoneMenuOption.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            IPhoneMenuOption.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
            IPhoneMenuOption.SetBinding(IsVisibleProperty, "IsIPhoneMenuVisible");
            IPhoneMenuOption.OnMenuClicked += new GlobalMenunDelegate(MenuOption_OnMenuClicked);
            MainGrid.Children.Add(IPhoneMenuOption, 0, 0);

            ActPageLoder.SetValue(Grid.RowProperty, 3);
            ActPageLoder.SetValue(Grid.ColumnProperty, 0);
            ActPageLoder.SetValue(Grid.ColumnSpanProperty, 3);
            ActPageLoder.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            ActPageLoder.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            ActPageLoder.SetValue(ActivityIndicator.ColorProperty, Color.White);
            ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            ActPageLoder.SetBinding(IsVisibleProperty, "IsBusy");
            MainGrid.Children.Add(ActPageLoder);

            lblGeastureLable = new NativeLabel()
            {
                Text = "Drag down to change view",
                TextColor = Color.White,
                FontSize = 15,
                Margin = new Thickness(0,-150,0,0),
                HorizontalTextAlignment  =  TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
    };
            Grid.SetRow(lblGeastureLable, 3);
            Grid.SetColumn(lblGeastureLable, 0);
            Grid.SetColumnSpan(lblGeastureLable, 3);
            lblGeastureLable.SetBinding(IsVisibleProperty, "IsVisibleGestureAnimation");
            MainGrid.Children.Add(lblGeastureLable);
            IconSwipeDownGesture.SetValue(Grid.RowProperty, 3);
            IconSwipeDownGesture.SetValue(Grid.ColumnProperty, 0);
            IconSwipeDownGesture.SetValue(Grid.ColumnSpanProperty, 3);
            IconSwipeDownGesture.SetValue(Image.SourceProperty, "Navigator_DragDown.png");
            IconSwipeDownGesture.SetValue(WidthRequestProperty, 120);
            IconSwipeDownGesture.SetValue(HeightRequestProperty, 120);
            IconSwipeDownGesture.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            IconSwipeDownGesture.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            IconSwipeDownGesture.SetBinding(IsVisibleProperty, "IsVisibleGestureAnimation");
            MainGrid.Children.Add(IconSwipeDownGesture);

            relativeLayout.Children.Add(MainGrid);
            this.Content = relativeLayout;
        }
    }

}
