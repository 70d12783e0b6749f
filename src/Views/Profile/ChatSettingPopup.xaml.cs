/*
 * Builds the chat settings popup entirely in code: a dimmed, centred panel with a header, a
 * scrollable list of settings rows, and Back and Save buttons in a footer. InitializeComponent
 * creates every view, places it in nested grids, registers the named ones in the page's name
 * scope, and wires taps and button completions to the page's handlers. The colour swatches and
 * font size text get their values through bindings resolved against the page's inherited
 * BindingContext. Four slide views overlap the lower rows and are added after the rows they cover.
 * The constructor must run InitializeComponent before any named field is used.
 */
using System;
using ZenraVel.LanguageHelpers;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.ActionButton;
using ZenraVel.Views.Menu;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Profile {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatSettingPopup : PopupPage {
        /// <summary>
        /// The whole visual tree is built here; no BindingContext is assigned, so the colour and
        /// font size bindings show values only once one is set on the page.
        /// </summary>
        public ChatSettingPopup () {
            InitializeComponent();
        }

        private void InitializeComponent () {
            // Reuses a name scope already attached to the page, or creates one, so that lookups by
            // name work on the views registered below.
            Xamarin.Forms.Internals.INameScope nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);

            // Registers an element under its name and returns it unchanged, so creation and
            // registration fit in one expression. StyleId is filled with the name only when it is
            // still null, so an existing StyleId is kept.
            T Named<T> (T element, string name) where T : Element {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null) {
                    element.StyleId = name;
                }
                return element;
            }

            // Sets all four grid attached properties on every call. Row and column spans are
            // written even when they are the default of 1, so any span set earlier on the view is
            // replaced.
            void Place (View view, int row, int column, int rowSpan = 1, int columnSpan = 1) {
                Grid.SetRow(view, row);
                Grid.SetColumn(view, column);
                Grid.SetRowSpan(view, rowSpan);
                Grid.SetColumnSpan(view, columnSpan);
            }

            // Each call adds a new TapGestureRecognizer. Several views share one handler, so
            // tapping a swatch, its value label or its "more" icon all raise the same event.
            void OnTap (View view, EventHandler handler) {
                var tap = new TapGestureRecognizer();
                tap.Tapped += handler;
                view.GestureRecognizers.Add(tap);
            }

            // Runs the translation markup extension directly with the key as its Text and casts
            // the result to string. The label text is whatever the extension returns for that key.
            string Translate (string key) {
                return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
            }

            // The dimmed backdrop does not dismiss the popup when tapped. Closing goes through the
            // close image or the Back button.
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            // The integer overload scales each channel by 255, so an alpha of 153 gives a 60%
            // opaque near-black backdrop.
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            // Both scale factors are 1, so the panel keeps its size on entry and exit. It stays
            // centred, and both transitions last 200 ms with sine easing.
            Animation = new ScaleAnimation {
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

            // The RelativeLayout holds only outerGrid, and constraints stretch that grid to the
            // parent's full height and width.
            var rootLayout = new RelativeLayout();

            var outerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));
            // Star columns 3:94:3 leave 3% margins on each side. For a 400-wide page the panel
            // column is 376 wide and each margin is 12.
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            // Star rows 20:60:20 place the panel in the middle 60% of the height. For an 800-high
            // page that is 480 units starting at 160.
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            var popupGrid = new Grid();
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            // The panel uses 5:45:45:5 columns. The two wide middle columns hold the Back and Save
            // buttons side by side, and the narrow outer ones act as inner margins.
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            // A fixed 50-unit header row and a 50-unit footer row surround four equal star rows.
            // For a 480-high panel each star row gets (480 − 100) / 4 = 95.
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            // The background spans all 6 rows and 4 columns and is added first, so every later
            // child draws over it.
            var backgroundImage = new Image { Aspect = Aspect.Fill };
            Place(backgroundImage, 0, 0, 6, 4);
            // A path of "." binds the image source to the given object itself rather than to a
            // property of it.
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            popupGrid.Children.Add(backgroundImage);

            var headerImage = new Image { Aspect = Aspect.Fill };
            Place(headerImage, 0, 0, 1, 4);
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            popupGrid.Children.Add(headerImage);

            lblchatheader = Named(new Label {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = Translate("lblchatheader"),
                FontSize = 20
            }, "lblchatheader");
            // The title shares the header row across all four columns and is centred there.
            Place(lblchatheader, 0, 0, 1, 4);
            lblchatheader.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            popupGrid.Children.Add(lblchatheader);

            ImgClosePopup = Named(new Image {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            }, "ImgClosePopup");
            // The close image covers columns 1 to 3 of the header row and aligns to the end, so it
            // sits at the right edge without overlapping the left margin column.
            Place(ImgClosePopup, 0, 1, 1, 3);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            OnTap(ImgClosePopup, OnBtnClosePopup);
            popupGrid.Children.Add(ImgClosePopup);

            // The settings rows have fixed heights totalling 420 units, and the ScrollView spans
            // the four star rows, so the list scrolls whenever that area is shorter than 420.
            var settingsScroll = new ScrollView {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 0)
            };
            Place(settingsScroll, 1, 0, 4, 4);

            var settingsGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            // The recognizer sits on the grid itself, so taps that land on the grid rather than on
            // a child with its own tap handler go to HideAllSlides.
            OnTap(settingsGrid, HideAllSlides);
            // Rows: 0 holds the reset icon, 1 to 4 the dealer, player, winning text and font size
            // settings, and 5 the emoticon checkbox. Rows 6 to 9 are spare height into which the
            // overlapping slides can extend.
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            // The label column, swatch column and icon column split the width 50:40:10. Swatches
            // span columns 1 and 2, so the "more" icons end-align over the right part of the
            // swatch.
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            var resetImage = new Image {
                Source = "IconReset",
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // The reset icon spans columns 1 and 2 and aligns to the end, placing it at the top
            // right of the list.
            Place(resetImage, 0, 1, 1, 2);
            OnTap(resetImage, ResetSetting);
            settingsGrid.Children.Add(resetImage);

            lblDealerchat = Named(new Label {
                Text = Translate("lblDealerchat"),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            }, "lblDealerchat");
            Place(lblDealerchat, 1, 0);
            lblDealerchat.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            settingsGrid.Children.Add(lblDealerchat);

            DealerChatPicker = Named(new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
                Margin = new Thickness(0, 10, 0, 10)
            }, "DealerChatPicker");
            // The 10-unit vertical margins shrink the swatch to a 30-high bar inside its 50-high
            // row.
            Place(DealerChatPicker, 1, 1, 1, 2);
            // With no source given, the binding resolves SelectedDealerColor against the inherited
            // BindingContext, and the swatch shows that colour as its background.
            DealerChatPicker.SetBinding(VisualElement.BackgroundColorProperty, "SelectedDealerColor");
            // The corner radius is set as a double through SetValue on the plugin's bindable
            // property.
            DealerChatPicker.SetValue(RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1d);
            OnTap(DealerChatPicker, OnDealerChatPicker);
            settingsGrid.Children.Add(DealerChatPicker);

            var dealerMoreImage = new Image {
                Source = "iconmore",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End
            };
            // The "more" icon shares row 1 with the swatch and is added after it, so it draws on
            // top and takes taps within its own 25×25 area.
            Place(dealerMoreImage, 1, 2);
            OnTap(dealerMoreImage, OnDealerChatPicker);
            settingsGrid.Children.Add(dealerMoreImage);

            lblPlayerchat = Named(new Label {
                Text = Translate("lblPlayerchat"),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            }, "lblPlayerchat");
            Place(lblPlayerchat, 2, 0);
            lblPlayerchat.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            settingsGrid.Children.Add(lblPlayerchat);

            PlayerChatPicker = Named(new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
                Margin = new Thickness(0, 10, 0, 10)
            }, "PlayerChatPicker");
            PlayerChatPicker.SetValue(RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1d);
            Place(PlayerChatPicker, 2, 1, 1, 2);
            // Same pattern as the dealer row: the background comes from SelectedPlayerColor, and
            // both the swatch and its icon open the player picker.
            PlayerChatPicker.SetBinding(VisualElement.BackgroundColorProperty, "SelectedPlayerColor");
            OnTap(PlayerChatPicker, OnPlayerChatPicker);
            settingsGrid.Children.Add(PlayerChatPicker);

            var playerMoreImage = new Image {
                Source = "iconmore",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End
            };
            Place(playerMoreImage, 2, 2);
            OnTap(playerMoreImage, OnPlayerChatPicker);
            settingsGrid.Children.Add(playerMoreImage);

            lblWinText = Named(new Label {
                Text = Translate("lblWinText"),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            }, "lblWinText");
            Place(lblWinText, 3, 0);
            lblWinText.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            settingsGrid.Children.Add(lblWinText);

            WinningTextPicker = Named(new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
                Margin = new Thickness(0, 10, 0, 10)
            }, "WinningTextPicker");
            WinningTextPicker.SetValue(RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1d);
            Place(WinningTextPicker, 3, 1, 1, 2);
            // The winning text swatch binds its background to SelectedWinningTextColor and routes
            // taps to OnWinningTextPicker.
            WinningTextPicker.SetBinding(VisualElement.BackgroundColorProperty, "SelectedWinningTextColor");
            OnTap(WinningTextPicker, OnWinningTextPicker);
            settingsGrid.Children.Add(WinningTextPicker);

            var winningMoreImage = new Image {
                Source = "iconmore",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End
            };
            Place(winningMoreImage, 3, 2);
            OnTap(winningMoreImage, OnWinningTextPicker);
            settingsGrid.Children.Add(winningMoreImage);

            lblfontsize = Named(new Label {
                Text = Translate("lblfontsize"),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            }, "lblfontsize");
            Place(lblfontsize, 4, 0);
            lblfontsize.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            settingsGrid.Children.Add(lblfontsize);

            // Unlike the colour swatches, this bar has a fixed white background. The font size is
            // shown as text on top of it.
            FontSizePicker = Named(new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 10, 0, 10)
            }, "FontSizePicker");
            FontSizePicker.SetValue(RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1d);
            Place(FontSizePicker, 4, 1, 1, 2);
            OnTap(FontSizePicker, OnFontSizePicker);
            settingsGrid.Children.Add(FontSizePicker);

            // Black text keeps the value readable on the white bar. The 15-unit right margin
            // shifts the centred text left, away from the icon that overlaps the bar's right end.
            var fontSizeValueLabel = new Label {
                FontSize = 15,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 15, 0)
            };
            // Placed only in column 1 while the bar spans columns 1 and 2, so the text centres
            // within the left part of the bar.
            Place(fontSizeValueLabel, 4, 1);
            // Text comes from ChatFontSizeText on the inherited BindingContext.
            fontSizeValueLabel.SetBinding(Label.TextProperty, "ChatFontSizeText");
            OnTap(fontSizeValueLabel, OnFontSizePicker);
            settingsGrid.Children.Add(fontSizeValueLabel);

            var fontSizeMoreImage = new Image {
                Source = "iconmore",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End
            };
            Place(fontSizeMoreImage, 4, 2);
            OnTap(fontSizeMoreImage, OnFontSizePicker);
            settingsGrid.Children.Add(fontSizeMoreImage);

            // Two checkbox images share row 5, column 0, and both send taps to OnDisableEmo. Their
            // visibility or opacity must be switched elsewhere to show one state, since both start
            // fully opaque.
            Uncheck = Named(new Image {
                Margin = new Thickness(2),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Source = "CheckBox1",
                Opacity = 1,
                WidthRequest = 35,
                HeightRequest = 35
            }, "Uncheck");
            Place(Uncheck, 5, 0);
            OnTap(Uncheck, OnDisableEmo);
            settingsGrid.Children.Add(Uncheck);

            // Added after Uncheck, so while both are visible this image draws on top and receives
            // the taps in their shared cell.
            Check = Named(new Image {
                Margin = new Thickness(2),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Source = "CheckBox2",
                Opacity = 1,
                WidthRequest = 35,
                HeightRequest = 35
            }, "Check");
            Place(Check, 5, 0);
            OnTap(Check, OnDisableEmo);
            settingsGrid.Children.Add(Check);

            // The 40-unit left margin clears the 35-wide checkbox plus its 2-unit margins (39 in
            // total), so the text starts just past it. It spans both label and swatch columns so
            // longer translations have room.
            lblDisableEmo = Named(new Label {
                Text = Translate("lblDisableEmo"),
                FontSize = 13,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(40, 0, 0, 0)
            }, "lblDisableEmo");
            Place(lblDisableEmo, 5, 0, 1, 2);
            lblDisableEmo.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            // Tapping the text toggles the same setting as tapping either checkbox image.
            OnTap(lblDisableEmo, OnDisableEmo);
            settingsGrid.Children.Add(lblDisableEmo);

            // Each slide is added after the rows it overlaps, so it draws over them. This one
            // starts at row 2 under the dealer swatch and spans rows 2 to 5 in columns 1 and 2,
            // with a fixed 150×170 size aligned to the top-left of that area.
            ColorPickerSlide1 = Named(new DealerColorPicker {
                WidthRequest = 150,
                HeightRequest = 170,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            }, "ColorPickerSlide1");
            Place(ColorPickerSlide1, 2, 1, 4, 2);
            settingsGrid.Children.Add(ColorPickerSlide1);

            ColorPickerSlide2 = Named(new PlayerColorPicker {
                WidthRequest = 150,
                HeightRequest = 170,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            }, "ColorPickerSlide2");
            // The player slide starts at row 3, just below the player swatch, and spans five rows
            // so its 170-unit height fits when later rows are 30 high.
            Place(ColorPickerSlide2, 3, 1, 5, 2);
            settingsGrid.Children.Add(ColorPickerSlide2);

            ColorPickerSlide3 = Named(new WinningTextColorPicker {
                WidthRequest = 150,
                HeightRequest = 170,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            }, "ColorPickerSlide3");
            // The winning text slide starts at row 4, under its swatch, and reaches into the spare
            // rows at the bottom of the grid.
            Place(ColorPickerSlide3, 4, 1, 5, 2);
            settingsGrid.Children.Add(ColorPickerSlide3);

            FontSizeSLide = Named(new FontSizeSlide {
                WidthRequest = 150,
                HeightRequest = 90,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            }, "FontSizeSLide");
            // The font size slide starts at row 5, below the font size bar, and is shorter at 90
            // units.
            Place(FontSizeSLide, 5, 1, 4, 2);
            // The slide's FontSizeCommand event is handled by the page method of the same name.
            FontSizeSLide.FontSizeCommand += FontSizeCommand;
            settingsGrid.Children.Add(FontSizeSLide);

            // The settings grid is added to the panel only as the ScrollView's content, after all
            // its children are in place.
            settingsScroll.Content = settingsGrid;
            popupGrid.Children.Add(settingsScroll);

            ImgFooterBG = Named(new Image {
                Aspect = Aspect.Fill,
                Margin = new Thickness(1)
            }, "ImgFooterBG");
            // The footer image fills row 5 across all four columns. It is added before the buttons
            // so they draw above it.
            Place(ImgFooterBG, 5, 0, 1, 4);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            popupGrid.Children.Add(ImgFooterBG);

            LblBack = Named(new SubmitImage {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            }, "LblBack");
            Place(LblBack, 5, 1);
            // Both buttons use the same blank image. The caption is supplied separately through
            // LabelText, so one image serves both.
            LblBack.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            LblBack.LabelText = Translate("LblBack");
            // RegularScale is 1 and PressedScale is 0.9, set as bindable property values on the
            // button.
            LblBack.SetValue(SubmitImage.RegularScaleProperty, 1d);
            LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            // Back reports through Completed to CancelHandle_TouchCompleted, which is separate
            // from Save's handler.
            LblBack.Completed += CancelHandle_TouchCompleted;
            popupGrid.Children.Add(LblBack);

            lblSaveButton = Named(new SubmitImage {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            }, "lblSaveButton");
            // Save sits in column 2, beside Back in column 1, and both are centred in their cells
            // at a fixed 164×40.
            Place(lblSaveButton, 5, 2);
            lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            lblSaveButton.LabelText = Translate("lblSaveButton");
            lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            // Save completion goes to Handle_TouchCompleted.
            lblSaveButton.Completed += Handle_TouchCompleted;
            popupGrid.Children.Add(lblSaveButton);

            // The tree is attached bottom-up: panel into outerGrid, outerGrid into the
            // RelativeLayout.
            outerGrid.Children.Add(popupGrid);
            rootLayout.Children.Add(outerGrid);
            // Content is set last, so the page shows the layout only once every child and handler
            // is in place.
            Content = rootLayout;
        }
    }
}
