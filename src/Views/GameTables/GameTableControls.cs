/*
 * Builds part of the game-table page's overlay UI in code and adds it to MainGridLayout: a sponsor
 * logo, chat and slider icons, ten hidden emoji images bound to view-model properties, and the
 * betting and action controls. Most elements go in column 0, row 0 with a row span of 2, so they
 * overlap. Their positions come from alignment and from translations scaled by App.DisplayScaleX
 * and App.DisplayScaleY, not from separate cells. Taps and control events are forwarded to page
 * handlers such as OnChatPopupClick and OnButtonClickEvent. Each method adds new children on every
 * call, so calling one twice duplicates the elements and subscribes the shared recognizers again.
 */
using Android.OS;
using Android.Content.Res;
using ZenraVel.ExtendedControl;
using ZenraVel.ExtendedControl.Class;
using ZenraVel.TableAction;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.GameTable;
using ZenraVel.ViewModels.GameTableAction;
using ZenraVel.Views.GameTables.SubViews;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;

namespace ZenraVel.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Everything here runs inside one try block that only logs the message. A failure partway
        /// through leaves the elements added so far on the grid and silently skips the rest.
        /// </summary>
        public void ChatAndMenuIcon()
        {
            try
            {
                // The recognizer is a field, not created here, so every call adds one more handler
                // and a single tap would then open the sponsor action once per call.
                SponserLogoRecognizer.Tapped += (sender, e) =>
                {
                    OnSponserLogoTapped();
                };

                // The Y offset is scaled per device and rounded to one decimal, e.g. DisplayScaleY
                // 1.5 gives -7.5, nudging the logo upward from the vertical center.
                SponserLogo = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 250,
                    HeightRequest = 80,
                    TranslationY = Math.Round(App.DisplayScaleY * (-5), 1)
                };

                SponserLogo.GestureRecognizers.Add(SponserLogoRecognizer);
                // The image source comes from the BindingContext's SponserLogo property, passed
                // through the SetTableSponserLogo converter with no parameter, so the logo updates
                // whenever that property raises a change.
                SponserLogo.SetBinding(Image.SourceProperty, new Binding("SponserLogo", BindingMode.Default, SetTableSponserLogo, null));
                // Spanning both rows centers the logo over the whole grid rather than over one
                // row.
                Grid.SetRow(SponserLogo, 0);
                Grid.SetRowSpan(SponserLogo, 2);
                Grid.SetColumn(SponserLogo, 0);

                // Children added later draw above earlier ones in the same cell, so the logo sits
                // beneath the icons and controls added after it.
                MainGridLayout.Children.Add(SponserLogo);

                ChatIconRecognizer.Tapped += (sender, e) =>
                {
                    OnChatPopupClick();
                };

                // This handler is subscribed even when the slider image below is not created, in
                // which case nothing carries the recognizer and it never fires.
                SloderIconRecognizer.Tapped += (sender, e) =>
                {
                    SliderOpenClose();
                };

                // With DisplayScaleX 1.2 and DisplayScaleY 1.0, the icon sits 132 units right of
                // and 170 units below the grid center.
                IconChat = new Image
                {
                    Source = "chat.png",
                    WidthRequest = 35,
                    HeightRequest = 35,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = Math.Round(App.DisplayScaleX * 110, 1),
                    TranslationY = Math.Round(App.DisplayScaleY * 170, 1)
                };

                IconChat.GestureRecognizers.Add(ChatIconRecognizer);

                Grid.SetRow(IconChat, 0);
                Grid.SetRowSpan(IconChat, 2);
                Grid.SetColumn(IconChat, 0);

                MainGridLayout.Children.Add(IconChat);

                // Omaha tables of type 5, 6 or 7 overwrite the Y offset set above, raising the
                // icon from 170 to 135 scaled units.
                if (IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7)
                {
                    IconChat.TranslationY = Math.Round(App.DisplayScaleY * 135, 1);
                }

                // The slider button exists only for users who are not on play money. For
                // play-money users imgSlider is not assigned here, so code using it must allow for
                // that.
                if (ModCommon.IsPlayMoneyUser == false)
                {
                    imgSlider = new Image
                    {
                        Source = "slider_panel_btn.png",
                        WidthRequest = 50,
                        HeightRequest = 50,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        TranslationX = Math.Round(App.DisplayScaleX * 5, 1),
                        TranslationY = Math.Round(App.DisplayScaleY * 170, 1),
                    };

                    imgSlider.GestureRecognizers.Add(SloderIconRecognizer);

                    Grid.SetRow(imgSlider, 0);
                    Grid.SetRowSpan(imgSlider, 2);
                    Grid.SetColumn(imgSlider, 0);

                    MainGridLayout.Children.Add(imgSlider);
                }


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable ChatAndMenuIcon : " + ex.Message);
            }
        }
        /// <summary>
        /// Creates ten identical hidden images, centered on the grid, whose sources bind to
        /// EmojiMoverSrc1 through EmojiMoverSrc10. Nothing here shows or moves them. Unlike
        /// ChatAndMenuIcon there is no try block, so any exception reaches the caller.
        /// </summary>
        public void EmojiMover()
        {

            EmojiMover1 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            // No converter is given, so the bound property's value goes straight to Image.Source.
            // The path must match the view-model property name exactly, or the image stays empty
            // without an error.
            EmojiMover1.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc1", BindingMode.Default, null, null));
            Grid.SetRow(EmojiMover1, 0);
            Grid.SetRowSpan(EmojiMover1, 2);
            Grid.SetColumn(EmojiMover1, 0);

            MainGridLayout.Children.Add(EmojiMover1);

            EmojiMover2 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover2.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc2", BindingMode.Default, null, null));
            Grid.SetRow(EmojiMover2, 0);
            Grid.SetRowSpan(EmojiMover2, 2);
            Grid.SetColumn(EmojiMover2, 0);

            MainGridLayout.Children.Add(EmojiMover2);

            EmojiMover3 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover3.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc3", BindingMode.Default, null, null));
            Grid.SetRow(EmojiMover3, 0);
            Grid.SetRowSpan(EmojiMover3, 2);
            Grid.SetColumn(EmojiMover3, 0);

            MainGridLayout.Children.Add(EmojiMover3);

            EmojiMover4 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover4.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc4", BindingMode.Default, null, null));
            Grid.SetRow(EmojiMover4, 0);
            Grid.SetRowSpan(EmojiMover4, 2);
            Grid.SetColumn(EmojiMover4, 0);

            MainGridLayout.Children.Add(EmojiMover4);

            EmojiMover5 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover5.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc5", BindingMode.Default, null, null));
            Grid.SetRow(EmojiMover5, 0);
            Grid.SetRowSpan(EmojiMover5, 2);
            Grid.SetColumn(EmojiMover5, 0);

            MainGridLayout.Children.Add(EmojiMover5);

            EmojiMover6 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover6.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc6", BindingMode.Default, null, null));
            Grid.SetRow(EmojiMover6, 0);
            Grid.SetRowSpan(EmojiMover6, 2);
            Grid.SetColumn(EmojiMover6, 0);

            MainGridLayout.Children.Add(EmojiMover6);

            EmojiMover7 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover7.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc7", BindingMode.Default, null, null));
            Grid.SetRow(EmojiMover7, 0);
            Grid.SetRowSpan(EmojiMover7, 2);
            Grid.SetColumn(EmojiMover7, 0);

            MainGridLayout.Children.Add(EmojiMover7);

            EmojiMover8 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover8.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc8", BindingMode.Default, null, null));
            Grid.SetRow(EmojiMover8, 0);
            Grid.SetRowSpan(EmojiMover8, 2);
            Grid.SetColumn(EmojiMover8, 0);

            MainGridLayout.Children.Add(EmojiMover8);

            EmojiMover9 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover9.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc9", BindingMode.Default, null, null));
            Grid.SetRow(EmojiMover9, 0);
            Grid.SetRowSpan(EmojiMover9, 2);
            Grid.SetColumn(EmojiMover9, 0);

            MainGridLayout.Children.Add(EmojiMover9);

            EmojiMover10 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover10.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc10", BindingMode.Default, null, null));
            Grid.SetRow(EmojiMover10, 0);
            Grid.SetRowSpan(EmojiMover10, 2);
            Grid.SetColumn(EmojiMover10, 0);

            MainGridLayout.Children.Add(EmojiMover10);
        }
        /// <summary>
        /// Adds the bet bar and three button controls. It reads objTable.StakeType and IsTourney,
        /// so both must be set before this runs, and objTable must not be null.
        /// </summary>
        public void AddActionButtons()
        {
            // The bet bar starts hidden and is anchored at the bottom-left of the two-row span.
            BetBar = new CSTGameTableBetBarControl()
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                Margin = (Device.RuntimePlatform == Device.Android) ? new Thickness(2, 0, 0, 2) : new Thickness(-10, 0, 0, 0),
            };
            // The lambda forwards both event arguments unchanged to the page's handler.
            BetBar.OnBetbarValueChange += (obj1, obj2) => BetBar_OnBetbarValueChange(obj1, obj2);
            Grid.SetRow(BetBar, 0);
            Grid.SetRowSpan(BetBar, 2);
            Grid.SetColumn(BetBar, 0);

            MainGridLayout.Children.Add(BetBar);

            PlayerActionButton = new CSTActionButtons()
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            // The same forwarding pattern applies to PlayerActionButton's clicks.
            PlayerActionButton.OnButtonClickEvent += (obj1, obj2) => OnButtonClickEvent(obj1, obj2);

            // PlayerActionButton, PlayerPrePlayButton and ActionControl all occupy row 1, column
            // 0. Since the first two start hidden, ActionControl is the one shown at first, and
            // being added last it draws on top.
            Grid.SetRow(PlayerActionButton, 1);
            Grid.SetColumn(PlayerActionButton, 0);

            MainGridLayout.Children.Add(PlayerActionButton);

            // For stake type "BL" the action buttons fill the row and shift right by 60 scaled
            // units, e.g. 72 at DisplayScaleX 1.2.
            if (objTable.StakeType == "BL")
            {
                PlayerActionButton.TranslationX = Math.Round(App.DisplayScaleX * 60, 1);
                PlayerActionButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            }

            // No click event of the pre-play control is subscribed here.
            PlayerPrePlayButton = new CSTPrePlayButton()
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            Grid.SetRow(PlayerPrePlayButton, 1);
            Grid.SetColumn(PlayerPrePlayButton, 0);

            MainGridLayout.Children.Add(PlayerPrePlayButton);

            ActionControl = new CSTActionControl()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            ActionControl.OnButtonClickEvent += (obj1, obj2) => ActionControl_OnButtonClickEvent(obj1, obj2);

            Grid.SetRow(ActionControl, 1);
            Grid.SetColumn(ActionControl, 0);

            MainGridLayout.Children.Add(ActionControl);
            // IsTourney is copied once after creation, so a later change to the page's value does
            // not reach ActionControl unless it is assigned again.
            ActionControl.IsTourney = IsTourney;
        }
    }
}
