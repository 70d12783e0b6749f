/*
 * Builds in code a popup where the player picks one of four ways to pay a tournament entry: cash,
 * tournament chips, VIP points or a ticket. Each option is drawn as two stacked radio images in
 * one grid cell. The chosen option is held only in their opacities: the chosen row shows its
 * second image at 1 and its first at 0. Tap handlers write these opacities, and the deposit,
 * cancel and OK handlers read them back to decide what to do. Costs bind to the page's
 * BindingContext and balances to App.objMainUserViewModel.
 */
using ZenraVel.GameServices;
using ZenraVel.HelperClasses;
using ZenraVel.LanguageHelpers;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.GameViewModel;
using ZenraVel.ViewModels.Lobby;
using ZenraVel.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentRegistration : PopupPage
	{
        private Label TournamentFeesLbl;
        private Image ImgClosePopup;
        private Label lblTbuyIn;
        private Label lblTAvailable;
        private Image PopupBG;
        /// <summary>
        /// Each numbered radio pair shares one cell, so only their opacities tell the selected
        /// state apart; at start every first image is at 1, so no option is chosen.
        /// </summary>
        private Image PayCashBtn1;
        private Image PayCashBtn2;
        private Label LblPayCash;
        private Image TourneyChipsBtn1;
        private Image TourneyChipsBtn2;
        private Label LblTournyChips;
        private Image VIPPointsBtn1;
        private Image VIPPointsBtn2;
        private Label LblVIPPoints;
        private Image UseTicketsBtn1;
        private Image UseTicketsBtn2;
        private Label LblUseTickets;
        private BoxView PicketBtn;
        private Label LblTicketName;
        private Image IconSort;
        private Picker TicketPicker;
        private SubmitImage BtnDeposit;
        private SubmitImage BtnCancel;
        private SubmitImage BtnOk;
        private BoxView Bx_Note;
        private Label LblAvailableTicket;

		public TournamentRegistration ()
		{
			InitializeComponent ();
           
        }

        /// <summary>
        /// The outer 3/94/3 by 20/60/20 star grid centres the card at 94% of the width and 60% of
        /// the height. Inside, after a fixed 50-unit header row, columns of 46, 20 and 30 parts
        /// hold option names, buy-in costs and balances. Grid.Children.Add takes exclusive right
        /// and bottom ends, so (0, 5, 0, 9) spans all five columns and nine rows.
        /// </summary>
        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };

            var mainLayout = new RelativeLayout();

            var outerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            var innerGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0, Padding = new Thickness(0) };
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(46, GridUnitType.Star) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

            var labelColor = Color.FromHex("#C1BFBF");
            var valueColor = Color.FromHex("#38F5FF");
            var boxColor = Color.FromHex("#171717");

            var backgroundImage = new Image { Aspect = Aspect.Fill };
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            innerGrid.Children.Add(backgroundImage, 0, 5, 0, 9);

            var headerImage = new Image { Aspect = Aspect.Fill };
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            innerGrid.Children.Add(headerImage, 0, 5, 0, 1);

            TournamentFeesLbl = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#B9B9B9"),
                Text = Translate("TournamentFeesLbl"),
                FontSize = 17
            };
            innerGrid.Children.Add(TournamentFeesLbl, 1, 4, 0, 1);

            ImgClosePopup = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            AddTap(ImgClosePopup, OnBtnClosePopup);
            innerGrid.Children.Add(ImgClosePopup, 3, 5, 0, 1);

            lblTbuyIn = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = "Buy In",
                FontSize = 12
            };
            innerGrid.Children.Add(lblTbuyIn, 2, 3, 1, 2);

            lblTAvailable = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = "Available",
                FontSize = 12
            };
            innerGrid.Children.Add(lblTAvailable, 3, 4, 1, 2);

            PopupBG = new Image
            {
                Source = "TourneyRegistrationBG",
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            innerGrid.Children.Add(PopupBG, 1, 4, 2, 6);

            PayCashBtn1 = CreateRadioImage("RadioBtn1", 1);
            AddTap(PayCashBtn1, OnPayCash);
            innerGrid.Children.Add(PayCashBtn1, 1, 2, 2, 3);

            PayCashBtn2 = CreateRadioImage("RadioBtn2", 0);
            AddTap(PayCashBtn2, OnPayCash);
            innerGrid.Children.Add(PayCashBtn2, 1, 2, 2, 3);

            LblPayCash = CreateOptionLabel("LblPayCash", labelColor);
            AddTap(LblPayCash, OnPayCash);
            innerGrid.Children.Add(LblPayCash, 1, 2, 2, 3);

            var buyInLabel = CreateValueLabel(valueColor);
            buyInLabel.SetBinding(Label.TextProperty, new Binding("BuyIn"));
            innerGrid.Children.Add(buyInLabel, 2, 3, 2, 3);

            var playerChipsLabel = CreateValueLabel(valueColor);
            playerChipsLabel.SetBinding(Label.TextProperty, new Binding("PlayerChipDisplay", source: App.objMainUserViewModel));
            innerGrid.Children.Add(playerChipsLabel, 3, 4, 2, 3);

            TourneyChipsBtn1 = CreateRadioImage("RadioBtn1", 1);
            AddTap(TourneyChipsBtn1, OnPayTourneyChips);
            innerGrid.Children.Add(TourneyChipsBtn1, 1, 2, 3, 4);

            TourneyChipsBtn2 = CreateRadioImage("RadioBtn2", 0);
            AddTap(TourneyChipsBtn2, OnPayTourneyChips);
            innerGrid.Children.Add(TourneyChipsBtn2, 1, 2, 3, 4);

            LblTournyChips = CreateOptionLabel("LblTournyChips", labelColor);
            AddTap(LblTournyChips, OnPayTourneyChips);
            innerGrid.Children.Add(LblTournyChips, 1, 2, 3, 4);

            var tourneyChipsLabel = CreateValueLabel(valueColor);
            tourneyChipsLabel.SetBinding(Label.TextProperty, new Binding("TourneyChips"));
            innerGrid.Children.Add(tourneyChipsLabel, 2, 3, 3, 4);

            var playerTourneyChipsLabel = CreateValueLabel(valueColor);
            playerTourneyChipsLabel.SetBinding(Label.TextProperty, new Binding("PlayerTourneyChips", source: App.objMainUserViewModel));
            innerGrid.Children.Add(playerTourneyChipsLabel, 3, 4, 3, 4);

            VIPPointsBtn1 = CreateRadioImage("RadioBtn1", 1);
            AddTap(VIPPointsBtn1, OnPayVIPPoints);
            innerGrid.Children.Add(VIPPointsBtn1, 1, 2, 4, 5);

            VIPPointsBtn2 = CreateRadioImage("RadioBtn2", 0);
            AddTap(VIPPointsBtn2, OnPayVIPPoints);
            innerGrid.Children.Add(VIPPointsBtn2, 1, 2, 4, 5);

            LblVIPPoints = CreateOptionLabel("lblVIPPoints", labelColor);
            AddTap(LblVIPPoints, OnPayVIPPoints);
            innerGrid.Children.Add(LblVIPPoints, 1, 2, 4, 5);

            var vipPointsLabel = CreateValueLabel(valueColor);
            vipPointsLabel.SetBinding(Label.TextProperty, new Binding("VipPoints"));
            innerGrid.Children.Add(vipPointsLabel, 2, 3, 4, 5);

            var vipChipsLabel = CreateValueLabel(valueColor);
            vipChipsLabel.SetBinding(Label.TextProperty, new Binding("VIPChips", source: App.objMainUserViewModel));
            innerGrid.Children.Add(vipChipsLabel, 3, 4, 4, 5);

            UseTicketsBtn1 = CreateRadioImage("RadioBtn1", 1);
            AddTap(UseTicketsBtn1, OnUseTickets);
            innerGrid.Children.Add(UseTicketsBtn1, 1, 2, 5, 6);

            UseTicketsBtn2 = CreateRadioImage("RadioBtn2", 0);
            AddTap(UseTicketsBtn2, OnUseTickets);
            innerGrid.Children.Add(UseTicketsBtn2, 1, 2, 5, 6);

            LblUseTickets = CreateOptionLabel("LblUseTickets", labelColor);
            AddTap(LblUseTickets, OnUseTickets);
            innerGrid.Children.Add(LblUseTickets, 1, 2, 5, 6);

            PicketBtn = new BoxView
            {
                IsVisible = false,
                WidthRequest = 200,
                HeightRequest = 28,
                BackgroundColor = boxColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 15, 0)
            };
            AddTap(PicketBtn, OnTapSelectTicket);
            innerGrid.Children.Add(PicketBtn, 2, 4, 5, 6);

            LblTicketName = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 2, 0, 0)
            };
            LblTicketName.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            LblTicketName.SetBinding(Label.TextProperty, new Binding("TicketName"));
            AddTap(LblTicketName, OnTapSelectTicket);
            innerGrid.Children.Add(LblTicketName, 2, 4, 5, 6);

            IconSort = new Image
            {
                Source = "icon_sort",
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 13,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(-15, 0, 15, 0)
            };
            AddTap(IconSort, OnTapSelectTicket);
            innerGrid.Children.Add(IconSort, 3, 4, 5, 6);

            TicketPicker = new Picker
            {
                IsVisible = false,
                TextColor = labelColor,
                Title = "Choose Ticket",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 5, 0)
            };
            TicketPicker.SelectedIndexChanged += TicketPicker_SelectedIndexChanged;
            innerGrid.Children.Add(TicketPicker, 2, 4, 3, 6);

            BtnDeposit = CreateSubmitImage("BtnBlank_3", "lblDeposit", LayoutOptions.Start);
            BtnDeposit.Completed += OnBtnDepositClick;
            innerGrid.Children.Add(BtnDeposit, 1, 2, 6, 7);

            BtnCancel = CreateSubmitImage("Btn_Blank6", "LblCancel", LayoutOptions.End);
            BtnCancel.Completed += OnBtnCancel;
            innerGrid.Children.Add(BtnCancel, 1, 3, 6, 7);

            BtnOk = CreateSubmitImage("Btn_Blank6", "lblOK", LayoutOptions.End);
            BtnOk.Completed += OnOK;
            innerGrid.Children.Add(BtnOk, 3, 4, 6, 7);

            Bx_Note = new BoxView
            {
                WidthRequest = 127,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = boxColor
            };
            innerGrid.Children.Add(Bx_Note, 1, 4, 7, 8);

            LblAvailableTicket = new Label
            {
                TextColor = Color.FromHex("#FFCE00"),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(5, 0, 5, 0)
            };
            LblAvailableTicket.SetBinding(Label.TextProperty, new Binding("RegisterTicketNote"));
            innerGrid.Children.Add(LblAvailableTicket, 1, 4, 7, 8);

            outerGrid.Children.Add(innerGrid, 1, 2, 1, 2);

            mainLayout.Children.Add(outerGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            Content = mainLayout;
        }

        /// <summary>
        /// Reuses the XAML translation extension from code: it sets the resource key as Text and
        /// casts the provided value to a string.
        /// </summary>
        static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        static void AddTap(View view, EventHandler handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            view.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Option labels use a left margin of 35, so their text starts clear of this 20-wide image
        /// with its 5 margin in the same cell (5 + 20 = 25).
        /// </summary>
        static Image CreateRadioImage(string source, double opacity)
        {
            return new Image
            {
                IsEnabled = false,
                Source = source,
                Opacity = opacity,
                Margin = new Thickness(5, 0, -5, 0),
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
        }

        static Label CreateOptionLabel(string key, Color color)
        {
            return new Label
            {
                IsEnabled = false,
                Text = Translate(key),
                TextColor = color,
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(35, 0, 0, 0)
            };
        }

        static Label CreateValueLabel(Color color)
        {
            return new Label
            {
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = 12,
                TextColor = color,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
        }

        /// <summary>
        /// The scale values make the button shrink to 90% while pressed and return to full size on
        /// release.
        /// </summary>
        static SubmitImage CreateSubmitImage(string source, string key, LayoutOptions horizontalOptions)
        {
            var button = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = horizontalOptions,
                WidthRequest = 100,
                HeightRequest = 45
            };
            button.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile(source));
            button.LabelText = Translate(key);
            button.SetValue(SubmitImage.RegularScaleProperty, 1d);
            button.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            return button;
        }

        void OnBtnClosePopup(object sender, EventArgs e) {

            // Closes this page without animation; the returned task is not awaited.
            PopupNavigation.Instance.PopAsync(false);
        }

        /// <summary>
        /// Marks cash as chosen and resets the other three rows. The ticket box is hidden because
        /// it only applies to the ticket option.
        /// </summary>
        void OnPayCash(object sender, EventArgs e) {
            PayCashBtn2.Opacity = 1;
            PayCashBtn1.Opacity = 0;

            TourneyChipsBtn2.Opacity =0;
            TourneyChipsBtn1.Opacity = 1;

            VIPPointsBtn2.Opacity = 0;
            VIPPointsBtn1.Opacity = 1;

            UseTicketsBtn2.Opacity = 0;
            UseTicketsBtn1.Opacity = 1;

            PicketBtn.IsVisible = false;
        }

        void OnPayTourneyChips(object sender, EventArgs e)
        {
            // Clears any ticket choice so it does not carry over to a non-ticket payment.
            TicketPicker.SelectedIndex = -1;
            PayCashBtn2.Opacity = 0;
            PayCashBtn1.Opacity = 1;

            TourneyChipsBtn2.Opacity =1;
            TourneyChipsBtn1.Opacity = 0;

            VIPPointsBtn2.Opacity = 0;
            VIPPointsBtn1.Opacity = 1;

            UseTicketsBtn2.Opacity = 0;
            UseTicketsBtn1.Opacity = 1;

            PicketBtn.IsVisible = false;
        }

        void OnPayVIPPoints(object sender, EventArgs e)
        {
            TicketPicker.SelectedIndex = -1;
            PayCashBtn2.Opacity = 0;
            PayCashBtn1.Opacity = 1;

            TourneyChipsBtn2.Opacity =0;
            TourneyChipsBtn1.Opacity = 1;

            VIPPointsBtn2.Opacity = 1;
            VIPPointsBtn1.Opacity = 0;

            UseTicketsBtn2.Opacity = 0;
            UseTicketsBtn1.Opacity = 1;

            PicketBtn.IsVisible = false;

        }

        /// <summary>
        /// Unlike the other option handlers, this leaves the picker index as it is and shows the
        /// ticket box that opens the picker.
        /// </summary>
        void OnUseTickets(object sender, EventArgs e)
        {
            UseTicketsBtn2.Opacity = 1;
            UseTicketsBtn1.Opacity = 0;

            PayCashBtn2.Opacity =0;
            PayCashBtn1.Opacity = 1;

            TourneyChipsBtn2.Opacity =0;
            TourneyChipsBtn1.Opacity = 1;

            VIPPointsBtn2.Opacity = 0;
            VIPPointsBtn1.Opacity = 1;

            PicketBtn.IsVisible = true;
        }

        /// <summary>
        /// Appends the names of active tickets and selects the first. Items are not cleared first,
        /// so a second call adds every name again.
        /// </summary>
        void LoadTournamentTicketPicker()
        {
            var Activetickets = LorromexService.objCommonTicketMaster.Where(c => c.IsActive == true).ToList();
            foreach (CommonTicketMasterBO TM in Activetickets)
            {
                TicketPicker.Items.Add(TM.TicketName);
            }
            TicketPicker.SelectedIndex = 0;
        }

        void OnTapSelectTicket(object sender, EventArgs e)
        {
            // If the picker is already open, or focusing it fails, it is unfocused first.
            // Disabling and re-enabling it before focusing again then reopens its list from a
            // fresh state; the picker itself stays invisible.
            if (TicketPicker.IsFocused || !TicketPicker.Focus())
            {
                TicketPicker.Unfocus();
            }
            TicketPicker.IsEnabled = false;
            TicketPicker.IsEnabled = true;
            TicketPicker.Focus();
        }

        public void TicketPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Closes the list once a real entry is picked. Resets to -1 from the other handlers
            // leave focus alone.
            if (TicketPicker.SelectedIndex > -1 && TicketPicker.IsFocused)
            {
                TicketPicker.Unfocus();
            }
        }

        /// <summary>
        /// The first chosen option is found by testing each first radio image for opacity 0, in the
        /// order tickets, VIP points, tournament chips and cash.
        /// </summary>
        async void OnBtnDepositClick(object sender, EventArgs e)
        {
            if (UseTicketsBtn1.Opacity == 0)
            {
                if(LblAvailableTicket.IsVisible)
                    LorromexService.objCommonTicketMaster.Where(C => C.TicketName == LblAvailableTicket.Text).Select(C => C.ID).FirstOrDefault();

                TicketPicker.SelectedIndex = -1;
            }
            else if (VIPPointsBtn1.Opacity == 0)
            {
            }
            else if (TourneyChipsBtn1.Opacity == 0)
            {
            }
            else if (PayCashBtn1.Opacity == 0)
            {
                // The message language is "en" when the app language is exactly "English-en" and
                // "zh_chs" for any other value.
                string strMsgbody = await DependencyService.Get<ILocalize>().GetLocalizedResxForGivenLanguageAsync(App.strClosegamemsgkey, App.CurrentLanguage.Equals("English-en") ? "en" : "zh_chs");
                ToastMessage.Show(strMsgbody);
            }
        }

        void OnBtnCancel(object sender, EventArgs e) {
            // With cash, chips or VIP points chosen, Cancel only clears that choice. With nothing
            // chosen, or with tickets chosen, it closes the popup instead.
            if (PayCashBtn2.Opacity == 1 || TourneyChipsBtn2.Opacity == 1 || VIPPointsBtn2.Opacity == 1) {
                TicketPicker.SelectedIndex = -1;
                PayCashBtn2.Opacity = 0;
                PayCashBtn1.Opacity = 1;
                TourneyChipsBtn2.Opacity = 0;
                TourneyChipsBtn1.Opacity = 1;
                VIPPointsBtn2.Opacity = 0;
                VIPPointsBtn1.Opacity = 1;
            } else
                OnBtnClosePopup(null, null);
        }

        void OnOK(object sender, System.EventArgs e)
        {
            // Applies the same clear-or-close rule as Cancel before refreshing the popup.
            OnBtnCancel(null, null);
            RefreshPopUp();
        }

        void RefreshPopUp()
        {
           
        }
    }
}
