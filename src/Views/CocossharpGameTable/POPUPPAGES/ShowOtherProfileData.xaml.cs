/*
 * Builds, entirely in code, a popup page that shows another player's profile: avatar, name, a note
 * entry with six note-color swatches, three career statistics, a mute checkbox, a report button
 * and an emoji grid. The constructor calls InitializeComponent, which builds the whole visual tree
 * and uses AddNoteColorOption and AddStatistic to place the repeated swatch and statistic cells.
 * Most displayed values come from bindings resolved against the page's BindingContext. Tapping the
 * close image clears the shared PopUpCLS state and then pops the popup.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Net.Http;
using Newtonsoft.Json;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using System.Collections.ObjectModel;
using ZenraVel.Models.Tables;
using ZenraVel.DelegatesPackage;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenraVel.NativeControls;
using RoundedBoxView.Forms.Plugin.Abstractions;
using ZenraVel.LanguageHelpers;
using ZenraVel.Views.GameTables.SubViews;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;


namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOtherProfileData : PopupPage, IDisposable
    {
        string deviceID = ApplicationId();
        ObservableCollection<Emoji> emojiItems;
        List<string> GiftURLList;
        bool isFirstTab = false;
        string notecolor;
        string Flag = "";

        string cammmand = "getplayernote";

        /// <summary>
        /// These controls are created in InitializeComponent and kept in fields so other members
        /// can reach them after construction.
        /// </summary>
        private Image ImgClosePopup;
        private Image BG_PlayerAvatar;
        private Image ImgPlayerAvatar;
        private NativeEntry ColorNote;
        private Image Tick1;
        private Image Tick2;
        private Image Tick3;
        private Image Tick4;
        private Image Tick5;
        private Image Tick6;
        private CSTCheckBox chkMutePlayer;
        private FlowListView EmojiItemList;

        public ShowOtherProfileData()
        {
            InitializeComponent();           
        }

        /// <summary>
        /// Resources must be filled first, because the avatar binding looks up the
        /// "SetProfileImage" converter by key, and that lookup would fail if the key were missing.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("SetProfileImage", new ProfileImageFromURL());

            HasKeyboardOffset = false;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);

            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var scrollView = new ScrollView();
            var mainLayout = new RelativeLayout();

            var outerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

            var contentGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(contentGrid, 1);
            Grid.SetColumn(contentGrid, 1);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(9, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });

            var popupBackground = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(popupBackground, 0);
            Grid.SetRowSpan(popupBackground, 10);
            Grid.SetColumn(popupBackground, 0);
            Grid.SetColumnSpan(popupBackground, 5);
            popupBackground.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            contentGrid.Children.Add(popupBackground);

            var popupHeader = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(popupHeader, 0);
            Grid.SetColumn(popupHeader, 0);
            Grid.SetColumnSpan(popupHeader, 5);
            popupHeader.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            contentGrid.Children.Add(popupHeader);

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromRgb(185, 185, 185),
                Text = "Profile",
                FontSize = 20
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            Grid.SetColumnSpan(titleLabel, 3);
            contentGrid.Children.Add(titleLabel);

            ImgClosePopup = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 3);
            Grid.SetColumnSpan(ImgClosePopup, 2);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            contentGrid.Children.Add(ImgClosePopup);

            BG_PlayerAvatar = new Image
            {
                Source = "AvatarBlack",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(BG_PlayerAvatar, 1);
            Grid.SetRowSpan(BG_PlayerAvatar, 2);
            Grid.SetColumn(BG_PlayerAvatar, 1);
            Grid.SetColumnSpan(BG_PlayerAvatar, 3);
            contentGrid.Children.Add(BG_PlayerAvatar);

            ImgPlayerAvatar = new Image
            {
                Margin = new Thickness(0, 0, 0, -1),
                HeightRequest = 60,
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            ImgPlayerAvatar.SetBinding(Image.SourceProperty, new Binding("PlayerImageURL", converter: (IValueConverter)Resources["SetProfileImage"]));
            Grid.SetRow(ImgPlayerAvatar, 1);
            Grid.SetRowSpan(ImgPlayerAvatar, 2);
            Grid.SetColumn(ImgPlayerAvatar, 1);
            Grid.SetColumnSpan(ImgPlayerAvatar, 3);
            contentGrid.Children.Add(ImgPlayerAvatar);

            var userNameLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 16,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(userNameLabel, 3);
            Grid.SetColumn(userNameLabel, 1);
            Grid.SetColumnSpan(userNameLabel, 3);
            userNameLabel.SetBinding(Label.TextProperty, "lblUserName");
            contentGrid.Children.Add(userNameLabel);

            var userIdLabel = new Label
            {
                Opacity = 0,
                TextColor = Color.White,
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(-15, 15, 0, -10)
            };
            Grid.SetRow(userIdLabel, 2);
            Grid.SetColumn(userIdLabel, 2);
            Grid.SetColumnSpan(userIdLabel, 3);
            userIdLabel.SetBinding(Label.TextProperty, new Binding("lblUserId", stringFormat: "User ID : {0}"));
            contentGrid.Children.Add(userIdLabel);

            ColorNote = new NativeEntry();
            Grid.SetRow(ColorNote, 4);
            Grid.SetColumn(ColorNote, 1);
            Grid.SetColumnSpan(ColorNote, 3);
            ColorNote.SetBinding(Entry.TextProperty, "TagText");
            ColorNote.Placeholder = (string)new TranslateExtension { Text = "lblTagText" }.ProvideValue(null);
            ColorNote.HorizontalOptions = LayoutOptions.FillAndExpand;
            ColorNote.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            ColorNote.FontSize = 14;
            ColorNote.TextColor = Color.FromRgb(173, 175, 174);
            ColorNote.IsPlayerEntry = true;
            ColorNote.VerticalOptions = LayoutOptions.FillAndExpand;
            contentGrid.Children.Add(ColorNote);

            var noteColorGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(noteColorGrid, 5);
            Grid.SetColumn(noteColorGrid, 1);
            Grid.SetColumnSpan(noteColorGrid, 3);
            noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            for (int column = 0; column < 6; column++)
            {
                noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.33, GridUnitType.Star) });
            }
            noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            noteColorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            Tick1 = AddNoteColorOption(noteColorGrid, 1, "FNoteColor", FirstTap);
            Tick2 = AddNoteColorOption(noteColorGrid, 2, "SNoteColor", SecondTap);
            Tick3 = AddNoteColorOption(noteColorGrid, 3, "TNoteColor", ThirdTap);
            Tick4 = AddNoteColorOption(noteColorGrid, 4, "FourNoteColor", FourthTap);
            Tick5 = AddNoteColorOption(noteColorGrid, 5, "FifthNoteColor", FifthTap);
            Tick6 = AddNoteColorOption(noteColorGrid, 6, "SixNoteColor", SixthTap);
            contentGrid.Children.Add(noteColorGrid);

            var topLine = new Image
            {
                Source = "line",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(topLine, 0);
            Grid.SetColumnSpan(topLine, 5);
            Grid.SetRow(topLine, 6);
            contentGrid.Children.Add(topLine);

            AddStatistic(contentGrid, 1, new Binding("Career_VIPI", stringFormat: "{0} %"), "VPIP");

            var firstDivider = new Image
            {
                Source = "ImageDivider",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(firstDivider, 1);
            Grid.SetRow(firstDivider, 6);
            contentGrid.Children.Add(firstDivider);

            AddStatistic(contentGrid, 2, new Binding("Career_TotalHands"), "Hands");

            var secondDivider = new Image
            {
                Source = "ImageDivider",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(secondDivider, 2);
            Grid.SetRow(secondDivider, 6);
            contentGrid.Children.Add(secondDivider);

            AddStatistic(contentGrid, 3, new Binding("Career_TotalGames"), "Games");

            var bottomLine = new Image
            {
                Source = "line",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(bottomLine, 0);
            Grid.SetColumnSpan(bottomLine, 5);
            Grid.SetRow(bottomLine, 6);
            contentGrid.Children.Add(bottomLine);

            chkMutePlayer = new CSTCheckBox();
            Grid.SetRow(chkMutePlayer, 7);
            Grid.SetColumn(chkMutePlayer, 1);
            Grid.SetColumnSpan(chkMutePlayer, 2);
            chkMutePlayer.SetValue(CSTCheckBox.CheckIDProperty, "MutePlayer");
            chkMutePlayer.OnCheckedChanged += CSTCheckBox_OnCheckedChanged;
            chkMutePlayer.CheckText = (string)new TranslateExtension { Text = "lblMutePlayer" }.ProvideValue(null);
            chkMutePlayer.VerticalOptions = LayoutOptions.Start;
            chkMutePlayer.HorizontalOptions = LayoutOptions.Start;
            contentGrid.Children.Add(chkMutePlayer);

            var reportPlayerButton = new Image
            {
                Source = "btnreportplayer",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(reportPlayerButton, 3);
            Grid.SetRow(reportPlayerButton, 7);
            var reportTap = new TapGestureRecognizer();
            reportTap.Tapped += OnReportAbuse;
            reportPlayerButton.GestureRecognizers.Add(reportTap);
            contentGrid.Children.Add(reportPlayerButton);

            EmojiItemList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 10, 0, 10),
                SeparatorVisibility = SeparatorVisibility.Default,
                HorizontalOptions = LayoutOptions.Center,
                HasUnevenRows = true,
                FlowColumnCount = 4
            };
            Grid.SetRow(EmojiItemList, 8);
            Grid.SetRowSpan(EmojiItemList, 2);
            Grid.SetColumn(EmojiItemList, 1);
            Grid.SetColumnSpan(EmojiItemList, 3);
            EmojiItemList.FlowItemTapped += Handle_EmojiItemTapped;
            var emojiItemTemplate = new DataTemplate();
            var emojiTemplateLoader = new EmojiTemplateLoader
            {
                parentValues = new object[] { emojiItemTemplate, EmojiItemList, contentGrid, outerGrid, mainLayout, scrollView, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)emojiItemTemplate).LoadTemplate = emojiTemplateLoader.LoadDataTemplate;
            EmojiItemList.FlowColumnTemplate = emojiItemTemplate;
            contentGrid.Children.Add(EmojiItemList);

            outerGrid.Children.Add(contentGrid);
            mainLayout.Children.Add(outerGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
            scrollView.Content = mainLayout;
            Content = scrollView;
        }

        /// <summary>
        /// Places a 35x35 swatch and a hidden tick in the same cell, at columns 1 to 6, between the
        /// two 1-star margin columns, and returns the tick so the caller can show it for the
        /// selected color.
        /// </summary>
        private Image AddNoteColorOption(Grid noteColorGrid, int column, string colorPath, EventHandler onTapped)
        {
            var colorBox = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HeightRequest = 35,
                WidthRequest = 35,
                CornerRadius = 2,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(colorBox, 0);
            Grid.SetColumn(colorBox, column);
            // The swatch color is bound to colorPath, so each swatch takes its color from the
            // BindingContext.
            colorBox.SetBinding(VisualElement.BackgroundColorProperty, colorPath);
            var colorTap = new TapGestureRecognizer();
            colorTap.Tapped += onTapped;
            colorBox.GestureRecognizers.Add(colorTap);
            noteColorGrid.Children.Add(colorBox);

            var tick = new Image
            {
                WidthRequest = 20,
                HeightRequest = 20,
                Source = "IconTick3",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Opacity = 0
            };
            Grid.SetRow(tick, 0);
            Grid.SetColumn(tick, column);
            var tickTap = new TapGestureRecognizer();
            // The tick lies over the centre of the swatch, so it gets the same handler; otherwise
            // taps on a shown tick would not select the color.
            tickTap.Tapped += onTapped;
            tick.GestureRecognizers.Add(tickTap);
            noteColorGrid.Children.Add(tick);

            return tick;
        }

        /// <summary>
        /// Stacks a bound value over a fixed caption in row 6. Columns 1 to 3 match the three
        /// 32-star columns.
        /// </summary>
        private void AddStatistic(Grid contentGrid, int column, Binding valueBinding, string caption)
        {
            var valueLabel = new Label
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 10)
            };
            Grid.SetRow(valueLabel, 6);
            Grid.SetColumn(valueLabel, column);
            valueLabel.SetBinding(Label.TextProperty, valueBinding);
            contentGrid.Children.Add(valueLabel);

            var captionLabel = new Label
            {
                Text = caption,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 5)
            };
            Grid.SetRow(captionLabel, 6);
            Grid.SetColumn(captionLabel, column);
            contentGrid.Children.Add(captionLabel);
        }

       
        /// <summary>
        /// Resets the PopUpCLS flags before awaiting PopAsync. Because this is an async void
        /// handler, any exception from PopAsync is not caught here.
        /// </summary>
        protected virtual async void OnBtnClosePopup(object sender, EventArgs e)
        {
            PopUpCLS.IsPopup = false;

            PopUpCLS.ShowData = "";


            await PopupNavigation.Instance.PopAsync();
        }
    }
}
