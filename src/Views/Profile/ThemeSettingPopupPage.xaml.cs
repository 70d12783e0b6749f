/*
 * Builds in code a modal popup for choosing a table background, a face-card design and a back-card
 * design, along with reset icons, a close icon and Back and Save buttons. Tapping an item matches
 * it by Id against the profile's original list and writes that Id into the AppSettings indexes.
 * Face and back cards are also stored in SecureStorageHelper and refresh ImagesCrop.SecretKey
 * through MainPage.scanbot. Reset writes fixed defaults and raises two profile flags, which
 * OnDisappearingAnimationEnd later reads and clears. The close icon, Back and Save each force
 * landscape orientation before popping the popup.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenraVel.LanguageHelpers;
using ZenraVel.Views.ActionButton;
using Rg.Plugins.Popup.Pages;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Contracts;
using ZenraVel.UtilityClasses;
using DLToolkit.Forms.Controls;
using ZenraVel.Models;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Exceptions;
using Rg.Plugins.Popup.Extensions;
using ZenraVel.Theme;
namespace ZenraVel.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeSettingPopupPage : PopupPage
    {
        /// <summary>
        /// These control fields are assigned only inside InitializeComponent, so it must run before
        /// the constructor touches them.
        /// </summary>
        Label lblThemeSettHdr;
        Image ImgClosePopup;
        Label lbltable;
        FlowListView TableItemList;
        Label lblFacecard;
        FlowListView FaceCardItemList;
        Label lblBackcard;
        FlowListView BackCardItemList;
        Image ImgFooterBG;
        SubmitImage LblBack;
        SubmitImage lblSaveButton;

        /// <summary>
        /// Builds the tree, then sets the header, section and button texts again and fills each
        /// list from CommonFunctions; the lists get their sources only here.
        /// </summary>
        public ThemeSettingPopupPage()
        {
            InitializeComponent();          
            lblThemeSettHdr.Text = "lblThemeSettHdr".Translate();
            lblSaveButton.LabelText = "lblSaveButton".Translate();
            LblBack.LabelText = "LblBack".Translate();
            lbltable.Text = "lbltable".Translate();
            lblFacecard.Text = "lblFacecard".Translate();
            lblBackcard.Text = "lblBackcard".Translate();
            TableItemList.ItemsSource = CommonFunctions.SetThemeData();
            FaceCardItemList.ItemsSource = CommonFunctions.SetFacecardData();
            BackCardItemList.ItemsSource = CommonFunctions.SetBackCardData();
        }

        /// <summary>
        /// The outer 3/94/3 by 8/84/8 star grid centres the popup, whose own grid has a 50-unit
        /// header, a scrolling body and a 50-unit footer. The body's fixed rows (25, 30, 460, 30,
        /// 250, 30, 240) add up to 1065 units. Closing on a background tap is turned off here, and
        /// OnBackgroundClicked returns that value.
        /// </summary>
        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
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

            var mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            var popupGrid = new Grid();
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var imgBackground = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(imgBackground, 0);
            Grid.SetRowSpan(imgBackground, 3);
            Grid.SetColumn(imgBackground, 0);
            Grid.SetColumnSpan(imgBackground, 4);
            imgBackground.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            popupGrid.Children.Add(imgBackground);

            var imgHeader = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(imgHeader, 0);
            Grid.SetColumn(imgHeader, 0);
            Grid.SetColumnSpan(imgHeader, 4);
            imgHeader.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            popupGrid.Children.Add(imgHeader);

            lblThemeSettHdr = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = "lblThemeSettHdr".Translate(),
                FontSize = 20
            };
            Grid.SetRow(lblThemeSettHdr, 0);
            Grid.SetColumn(lblThemeSettHdr, 0);
            Grid.SetColumnSpan(lblThemeSettHdr, 4);
            lblThemeSettHdr.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            popupGrid.Children.Add(lblThemeSettHdr);

            ImgClosePopup = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 3);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup);

            var itemsScroll = new ScrollView();
            Grid.SetRow(itemsScroll, 1);
            Grid.SetColumn(itemsScroll, 1);
            Grid.SetColumnSpan(itemsScroll, 2);

            var itemsGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            itemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            itemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            itemsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            itemsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            itemsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(460) });
            itemsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            itemsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(250) });
            itemsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            itemsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(240) });

            var imgResetAll = new Image
            {
                Source = "IconResetAll",
                WidthRequest = 40,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(imgResetAll, 0);
            Grid.SetColumn(imgResetAll, 0);
            Grid.SetColumnSpan(imgResetAll, 2);
            var resetAllTap = new TapGestureRecognizer();
            resetAllTap.Tapped += OnResetTapClick;
            imgResetAll.GestureRecognizers.Add(resetAllTap);
            itemsGrid.Children.Add(imgResetAll);

            var imgTableLabelBg = new Image { Source = "label_bg", VerticalOptions = LayoutOptions.Start, Aspect = Aspect.Fill };
            Grid.SetRow(imgTableLabelBg, 1);
            Grid.SetColumn(imgTableLabelBg, 0);
            Grid.SetColumnSpan(imgTableLabelBg, 2);
            itemsGrid.Children.Add(imgTableLabelBg);

            lbltable = new Label
            {
                Text = "lbltable".Translate(),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.White,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(lbltable, 1);
            Grid.SetColumn(lbltable, 0);
            Grid.SetColumnSpan(lbltable, 2);
            itemsGrid.Children.Add(lbltable);

            var imgTableReset = new Image
            {
                Source = "IconReset",
                WidthRequest = 25,
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(imgTableReset, 1);
            Grid.SetColumn(imgTableReset, 0);
            var tableResetTap = new TapGestureRecognizer();
            tableResetTap.Tapped += OnTableResetClick;
            imgTableReset.GestureRecognizers.Add(tableResetTap);
            itemsGrid.Children.Add(imgTableReset);

            TableItemList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FlowColumnTemplate = new DataTemplate(LoadTableItemTemplate)
            };
            Grid.SetRow(TableItemList, 2);
            Grid.SetColumn(TableItemList, 0);
            Grid.SetColumnSpan(TableItemList, 2);
            TableItemList.FlowItemTapped += ItemTapped;
            itemsGrid.Children.Add(TableItemList);

            var imgFacecardLabelBg = new Image { Source = "label_bg", Aspect = Aspect.Fill };
            Grid.SetRow(imgFacecardLabelBg, 3);
            Grid.SetColumn(imgFacecardLabelBg, 0);
            Grid.SetColumnSpan(imgFacecardLabelBg, 2);
            itemsGrid.Children.Add(imgFacecardLabelBg);

            lblFacecard = new Label
            {
                Text = "lblFacecard".Translate(),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.White,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(lblFacecard, 3);
            Grid.SetColumn(lblFacecard, 0);
            Grid.SetColumnSpan(lblFacecard, 2);
            itemsGrid.Children.Add(lblFacecard);

            var imgFacecardReset = new Image
            {
                Source = "IconReset",
                WidthRequest = 25,
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(18, 0, -18, 0)
            };
            Grid.SetRow(imgFacecardReset, 3);
            Grid.SetColumn(imgFacecardReset, 0);
            var facecardResetTap = new TapGestureRecognizer();
            facecardResetTap.Tapped += OnFaceCardResetClick;
            imgFacecardReset.GestureRecognizers.Add(facecardResetTap);
            itemsGrid.Children.Add(imgFacecardReset);

            FaceCardItemList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.Start,
                FlowColumnTemplate = new DataTemplate(LoadFaceCardItemTemplate)
            };
            Grid.SetRow(FaceCardItemList, 4);
            Grid.SetColumn(FaceCardItemList, 0);
            Grid.SetColumnSpan(FaceCardItemList, 2);
            FaceCardItemList.FlowItemTapped += FaceCardTapped;
            itemsGrid.Children.Add(FaceCardItemList);

            var imgBackcardLabelBg = new Image { Source = "label_bg", Aspect = Aspect.Fill };
            Grid.SetRow(imgBackcardLabelBg, 5);
            Grid.SetColumn(imgBackcardLabelBg, 0);
            Grid.SetColumnSpan(imgBackcardLabelBg, 2);
            itemsGrid.Children.Add(imgBackcardLabelBg);

            lblBackcard = new Label
            {
                Text = "lblBackcard".Translate(),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.White,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(lblBackcard, 5);
            Grid.SetColumn(lblBackcard, 0);
            Grid.SetColumnSpan(lblBackcard, 2);
            itemsGrid.Children.Add(lblBackcard);

            var imgBackcardReset = new Image
            {
                Source = "IconReset",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 25,
                Margin = new Thickness(18, 0, -18, 0)
            };
            Grid.SetRow(imgBackcardReset, 5);
            Grid.SetColumn(imgBackcardReset, 0);
            var backcardResetTap = new TapGestureRecognizer();
            backcardResetTap.Tapped += OnBackCardResetClick;
            imgBackcardReset.GestureRecognizers.Add(backcardResetTap);
            itemsGrid.Children.Add(imgBackcardReset);

            BackCardItemList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.Start,
                FlowColumnTemplate = new DataTemplate(LoadBackCardItemTemplate)
            };
            Grid.SetRow(BackCardItemList, 6);
            Grid.SetColumn(BackCardItemList, 0);
            Grid.SetColumnSpan(BackCardItemList, 2);
            BackCardItemList.FlowItemTapped += BackCardTapped;
            itemsGrid.Children.Add(BackCardItemList);

            itemsScroll.Content = itemsGrid;
            popupGrid.Children.Add(itemsScroll);

            ImgFooterBG = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1) };
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 4);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            popupGrid.Children.Add(ImgFooterBG);

            LblBack = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            };
            Grid.SetRow(LblBack, 2);
            Grid.SetColumn(LblBack, 1);
            LblBack.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            LblBack.LabelText = "LblBack".Translate();
            LblBack.SetValue(SubmitImage.RegularScaleProperty, 1d);
            LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            LblBack.Completed += CancelHandle_TouchCompleted;
            popupGrid.Children.Add(LblBack);

            lblSaveButton = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            };
            Grid.SetRow(lblSaveButton, 2);
            Grid.SetColumn(lblSaveButton, 2);
            lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            lblSaveButton.LabelText = "lblSaveButton".Translate();
            lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            lblSaveButton.Completed += Handle_TouchCompleted;
            popupGrid.Children.Add(lblSaveButton);

            mainGrid.Children.Add(popupGrid);

            var popupLayout = new RelativeLayout();
            popupLayout.Children.Add(mainGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            Content = new ScrollView { Content = popupLayout };
        }

        /// <summary>
        /// Runs once the appearing animation ends, after the constructor has filled the lists.
        /// </summary>
        protected override void OnAppearingAnimationEnd()
        {
            // Skips everything when the list or its source is missing.
            if (BackCardItemList?.ItemsSource != null)
            {
                // The as-cast yields null if the source is not a List<ThemeModel>.
                var FacecardData = BackCardItemList.ItemsSource as List<ThemeModel>;
                ZenraVel.ImageProcess.ImagesCrop.SecretKey = "";
                // A false face-card flag forces the back-card flag false, so back-card setup is
                // redone whenever face-card setup is not done.
                if (AppSettings.IsFacecardImageSettupdone == false)
                    AppSettings.IsBackcardImageSettupdone = false;

                // The result of SetBackCardImageProperty becomes the flag, so a false result lets
                // the next appearance try again.
                if (MainPage.scanbot != null && AppSettings.IsBackcardImageSettupdone == false)
                {
                    AppSettings.IsBackcardImageSettupdone = SecureStorageHelper.SetBackCardImageProperty(FacecardData);
                }         
            }
            base.OnAppearingAnimationEnd();
        }
        /// <summary>
        /// When Reset had raised IsTableChangedByProfilePage, this also clears
        /// IsBackToProfileViewfromNextLevelPage; the first flag is cleared in every case.
        /// </summary>
        protected override void OnDisappearingAnimationEnd()
        {
            if (AppSettings.IsTableChangedByProfilePage)
                AppSettings.IsBackToProfileViewfromNextLevelPage = false;
            AppSettings.IsTableChangedByProfilePage = false;
            base.OnDisappearingAnimationEnd();
        }

        /// <summary>
        /// CloseWhenBackgroundIsClicked is set false in InitializeComponent, so background taps
        /// leave the popup open.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            // Return false if you don't want to close this popup page when a background of the popup page is clicked
            return CloseWhenBackgroundIsClicked;
        }

        // Invoked when a hardware back button is pressed
        protected override bool OnBackButtonPressed()
        {
            // Return false if you don't want to close this popup page when a back button is pressed
            return false;
        }
        #region Events
        /// <summary>
        /// Records the exit state through OnTableChangeCallBack, then pops using the default
        /// animation setting; the Back button reuses this path.
        /// </summary>
        private async void OnBtnClosePopup(object sender, EventArgs e)
        {
            OnTableChangeCallBack();
            ClosePopup();
        }
        /// <summary>
        /// Type 3 resets the table, face card and back card together.
        /// </summary>
        private void OnResetTapClick(object sender, EventArgs e)
        {
            Reset(3);           
        }
        async void OnFaceCardResetClick(object sender, EventArgs e)
        {
            Reset(1);
        }
        async void OnBackCardResetClick(object sender, EventArgs e)
        {
            Reset(2);           
        }
        async void OnTableResetClick(object sender, EventArgs e)
        {
            Reset(0);
        }

        /// <summary>
        /// The tapped item is not used directly; its Id is looked up in GetThemeDataOriginal of the
        /// profile's ThemeList, and only a match updates TableBGIndex before
        /// SetCommonPropertyChanges.
        /// </summary>
        private void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.Item is ThemeModel IsItem)
                {
                    var item = (from a in CommonFunctions.GetThemeDataOriginal(AppSettings.GetPlayerProfileData().ThemeList) where a.Id.Equals(IsItem.Id) select a).FirstOrDefault();
                    if (item != null)
                    {
                        AppSettings.TableBGIndex = item.Id;
                        AppSettings.SetCommonPropertyChanges();
                    }
                }
            }
        }
        /// <summary>
        /// Same lookup on the face-card list. A match writes the Id to both AppSettings indexes and
        /// to SecureStorageHelper, then recomputes SecretKey before the shared property change.
        /// </summary>
        private void FaceCardTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.Item is ThemeModel IsItem)
                {
                    var item = (from a in CommonFunctions.GetFaceCardDataOriginal(AppSettings.GetPlayerProfileData().FacecardList) where a.Id.Equals(IsItem.Id) select a).FirstOrDefault();
                    if (item != null)
                    {
                        AppSettings.FacecardIndex = item.Id;
                        AppSettings.UserFacecardIndex = item.Id;
                        SecureStorageHelper.UserFacecardIndex = item.Id;
                        SetFaceCardMaskProperty(item.Id);
                        AppSettings.SetCommonPropertyChanges();
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors FaceCardTapped for back cards, using the back-card list, indexes and key.
        /// </summary>
        private void BackCardTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.Item is ThemeModel IsItem)
                {
                    var item = (from a in CommonFunctions.GetBackCardDataOriginal(AppSettings.GetPlayerProfileData().BackcardList) where a.Id.Equals(IsItem.Id) select a).FirstOrDefault();
                    if (item != null)
                    {
                        AppSettings.BackCardIndex = item.Id;
                        AppSettings.UserBackCardIndex = item.Id;
                        SecureStorageHelper.UserBackCardIndex = item.Id;
                        SetBackCardMaskProperty(item.Id);
                        AppSettings.SetCommonPropertyChanges();
                    }
                }
            }
        }
        #endregion

        #region settings
        /// <summary>
        /// Type 0 resets the table, 1 the face card, 2 the back card and 3 all three. The defaults
        /// are 0, 1 and 0, and ResetItem gets category code 0, 1 or 2. Any other type resets
        /// nothing but still runs the flag and property-change steps below.
        /// </summary>
        void Reset(int type)
        {
            switch(type)
            {
                case 0:
                    CommonFunctions.ResetItem(AppSettings.GetPlayerProfileData().ThemeList, 0);
                    AppSettings.TableBGIndex = 0;
                    break;
                case 1:
                    CommonFunctions.ResetItem(AppSettings.GetPlayerProfileData().FacecardList, 1);
                    AppSettings.FacecardIndex = 1;
                    AppSettings.UserFacecardIndex = 1;
                    SecureStorageHelper.UserFacecardIndex = 1;
                    SetFaceCardMaskProperty(1);
                    break;
                case 2:
                    CommonFunctions.ResetItem(AppSettings.GetPlayerProfileData().BackcardList, 2);
                    AppSettings.BackCardIndex = 0;
                    AppSettings.UserBackCardIndex = 0;
                    SecureStorageHelper.UserBackCardIndex = 0;
                    SetBackCardMaskProperty(0);
                    break;
                case 3:
                    CommonFunctions.ResetItem(AppSettings.GetPlayerProfileData().ThemeList, 0);
                    AppSettings.TableBGIndex = 0;
                    CommonFunctions.ResetItem(AppSettings.GetPlayerProfileData().FacecardList, 1);
                    AppSettings.FacecardIndex = 1;
                    AppSettings.UserFacecardIndex = 1;
                    SecureStorageHelper.UserFacecardIndex = 1;
                    SetFaceCardMaskProperty(1);
                    CommonFunctions.ResetItem(AppSettings.GetPlayerProfileData().BackcardList, 2);
                    AppSettings.BackCardIndex = 0;
                    AppSettings.UserBackCardIndex = 0;
                    SecureStorageHelper.UserBackCardIndex = 0;
                    SetBackCardMaskProperty(0);
                    break;
            }
            // These flags are read and cleared by OnDisappearingAnimationEnd.
            AppSettings.IsTableChangedByProfilePage = true;
            AppSettings.IsBackToProfileViewfromNextLevelPage = true;
            AppSettings.SetCommonPropertyChanges();
        }

     
        /// <summary>
        /// Blocks repeated Save taps while the popup is closing.
        /// </summary>
        bool _isSaveTapped = false;
        async void Handle_TouchCompleted(object sender, EventArgs e)
        {
            if (_isSaveTapped == false)
            {
                _isSaveTapped = true;
                DependencyService.Get<ISharedClass>().SetOrientationLandscape();
                // On iOS a one-shot 3-second timer clears the guard (its callback returns false);
                // elsewhere the guard is cleared at once.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    Device.StartTimer(TimeSpan.FromSeconds(3), () =>
                    {
                        _isSaveTapped = false;
                        return false; // return true to repeat counting, false to stop timer
                    });
                }
                else
                    _isSaveTapped = false;
                // Save does not call OnTableChangeCallBack, so ExitMainLandPopUpPage and
                // TablePageExitType are left as they were.
                await ClosePopup();
            }
        }

        /// <summary>
        /// Rebuilds the face-card key from the current FacecardIndex only when a key is already
        /// set. It then sets the exit flag and CommonBG_PopUpClose for code that reads them.
        /// </summary>
        private async void OnTableChangeCallBack()
        {
            DependencyService.Get<ISharedClass>().SetOrientationLandscape();
            if (ZenraVel.ImageProcess.ImagesCrop.SecretKey != "")
               SetFaceCardMaskProperty(AppSettings.FacecardIndex);
            AppSettings.ExitMainLandPopUpPage = true;
            AppSettings.TablePageExitType = TableAnimation.CommonBG_PopUpClose;
        }
        private void CancelHandle_TouchCompleted(object sender, EventArgs e)
        {
            OnBtnClosePopup(null, null);
        }
        /// <summary>
        /// A null animation uses AppSettings.IsAnimationEnable. A PopupNotFoundException from
        /// PopAsync is swallowed, so a popup already removed from the stack ends the call quietly.
        /// </summary>
        async Task ClosePopup(bool? animation = null)
        {
            try
            {
                DependencyService.Get<ISharedClass>().SetOrientationLandscape();
                // Close if the last popup in the popup stack is attached to current page
                // And if not close it on application level(will close all popups one by one)
                if (animation == null)
                    await PopupNavigation.Instance.PopAsync(AppSettings.IsAnimationEnable);
                else
                    await PopupNavigation.Instance.PopAsync(animation.Value);
            }
            catch (PopupNotFoundException)
            {
                // do nothing because popup doesn't exist on navigation stack
            }
        }

        /// <summary>
        /// The key is cleared first, so if GetFacecardImageKey throws, SecretKey stays empty;
        /// MainPage.scanbot must be non-null here.
        /// </summary>
        private void SetFaceCardMaskProperty(int Index)
        {
            ZenraVel.ImageProcess.ImagesCrop.SecretKey = "";
            ZenraVel.ImageProcess.ImagesCrop.SecretKey = MainPage.scanbot.GetFacecardImageKey(Index);
        }

        /// <summary>
        /// Same as SetFaceCardMaskProperty, but it asks for the back-card key of Index.
        /// </summary>
        private void SetBackCardMaskProperty(int Index)
        {
            ZenraVel.ImageProcess.ImagesCrop.SecretKey = "";
            ZenraVel.ImageProcess.ImagesCrop.SecretKey = MainPage.scanbot.GetBackcardImageKey(Index);
        }
        #endregion
    }
}
