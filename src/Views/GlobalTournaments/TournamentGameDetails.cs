/*
 * Shows one tournament on a modal page: its details and its tables and players lists bind to the
 * TournamentInfo that TournamentViewModel fetches, and Register or Unregister appears as that
 * info's status and registration allow. On the first appearance it asks for the password when one
 * was given, otherwise it loads at once. The registration popups call back into
 * ReloadAfterServerAnswer, which waits for the lobby's next CREDITINFO reply before loading the
 * details again. Tapping a table row opens that table.
 */
using System;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.CommanPages;
using ZenraVel.ViewModels.Tournament;
using ZenraVel.Views.ActionButton;
using ZenraVel.Views.Lobby;

namespace ZenraVel.Views.GlobalTournaments
{
    // What the registration popups call back when they close.
    public delegate void RegisterCommandDelegate();

    // The tournament's page: its details, its tables and players, and the register / unregister / bounty actions its state allows.
    public partial class TournamentGameDetails : ContentPage
    {
        /// <summary>
        /// Created once with the tournament id; every reload fetches through it.
        /// </summary>
        TournamentViewModel vm;
        TournamentInfo ObjTourneyInfo;
        SubmitImage BtnRegister, BtnUnregister, BtnBountyInfo;
        Label lblRegistered;
        /// <summary>
        /// Null unless the constructor was told to check a password.
        /// </summary>
        string TourneyPassword;
        /// <summary>
        /// Set on the first OnAppearing so later appearances don't load again.
        /// </summary>
        public bool IsPageOpen;

        public TournamentGameDetails(int TourID, bool IsCheckPassword, string Password)
        {
            vm = new TournamentViewModel(TourID);
            TourneyPassword = IsCheckPassword ? Password : null;
            Resources.Add("SetProfileImage", new ProfileImageFromURL());
            Resources.Add("WinnerTextColor", new WinnerTextColorConverter());
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page in code. The labels and lists bind to BindingContext, which
        /// LoadTourneyDetails sets to the fetched info, so they stay empty until then; the three
        /// buttons start hidden.
        /// </summary>
        void InitializeComponent()
        {
            BackgroundColor = Color.Black;
            ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];
            var backImage = new Image { Source = "IconBack", WidthRequest = 30, HorizontalOptions = LayoutOptions.Start };
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += (sender, e) => ClosePage();
            backImage.GestureRecognizers.Add(backTap);

            var details = new StackLayout { Padding = new Thickness(10, 5), Spacing = 4, Children = { backImage } };
            details.Children.Add(DetailLabel(new Binding("TourName"), 18));
            details.Children.Add(DetailLabel(new Binding("StartAndTime", converter: new UTCDateTimeToDeviceDateTimeConverterClubMTT(), stringFormat: "Start: {0}"), 14));
            details.Children.Add(DetailLabel(new Binding("Status", stringFormat: "Status: {0}"), 14));
            details.Children.Add(DetailLabel(new Binding("BuyInPts", stringFormat: "Buy-in: {0}"), 14));
            details.Children.Add(DetailLabel(new Binding("Players", stringFormat: "Players: {0}"), 14));
            details.Children.Add(DetailLabel(new Binding("WinningAmt", stringFormat: "Prize pool: {0}"), 14));
            lblRegistered = DetailLabel(null, 14);
            details.Children.Add(lblRegistered);

            BtnRegister = ActionButton("BtnRegister", "Register", OnRegisterClick);
            BtnUnregister = ActionButton("BtnUnregister", "Unregister", OnUnregisterClick);
            BtnBountyInfo = ActionButton("BtnBountyInfo", "Bounty Info", OnBountyInfoClick);
            BtnBountyInfo.SetBinding(IsVisibleProperty, "IsBounty");
            details.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { BtnRegister, BtnUnregister, BtnBountyInfo } });

            var tableList = new ListView { HasUnevenRows = true, SeparatorVisibility = SeparatorVisibility.None, ItemTemplate = LoadDataTemplate() };
            tableList.SetBinding(ListView.ItemsSourceProperty, "Tables");
            tableList.ItemTapped += OnTableTapped;
            var playerList = new ListView { HasUnevenRows = true, SeparatorVisibility = SeparatorVisibility.None, ItemTemplate = CreatePlayerCellTemplate() };
            playerList.SetBinding(ListView.ItemsSourceProperty, "PlayersList");
            details.Children.Add(DetailLabel(null, 16, "Tables"));
            details.Children.Add(tableList);
            details.Children.Add(DetailLabel(null, 16, "Players"));
            details.Children.Add(playerList);
            Content = details;
        }

        /// <summary>
        /// With no binding the label shows only the fixed text; with one, the binding sets Text.
        /// </summary>
        static Label DetailLabel(Binding binding, double size, string text = null)
        {
            var label = new Label { TextColor = Color.White, FontSize = size, Text = text };
            if (binding != null)
                label.SetBinding(Label.TextProperty, binding);
            return label;
        }

        static SubmitImage ActionButton(string name, string text, TouchEffect.Delegates.TouchCompletedEventHandler completed)
        {
            // Every action button starts hidden; LoadTourneyDetails or the IsBounty binding
            // decides when it shows.
            var button = new SubmitImage { StyleId = name, RegularSource = "BtnBlank", LabelText = text, WidthRequest = 110, HeightRequest = 40, IsVisible = false };
            button.Completed += completed;
            return button;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (!IsPageOpen)
                {
                    IsPageOpen = true;
                    // Asks the lobby socket, when one exists, for a CREDITINFO reply.
                    App.objMainUserViewModel.objAsyncSocketClient?.SendCommand.Execute("CREDITINFO\n");
                    // A null or empty password skips the prompt.
                    if (string.IsNullOrEmpty(TourneyPassword))
                        LoadTourneyDetails();
                    else
                        AskPassword();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails OnAppearing " + ex.Message);
            }
        }

        // A private tournament shows once its password is given; Cancel or X leaves it.
        async void AskPassword()
        {
            try
            {
                // The panel gets the expected password; a true answer loads the page, a false one
                // closes it.
                var ObjPassword = new PasswordProtectedPanel(TourneyPassword);
                ObjPassword.ProtectedTableCommand += async (IsPasswordOK) =>
                {
                    if (IsPasswordOK)
                        LoadTourneyDetails();
                    else
                        ClosePage();
                };
                await PopupNavigation.Instance.PushAsync(ObjPassword);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails AskPassword " + ex.Message);
            }
        }

        async void LoadTourneyDetails()
        {
            try
            {
                ObjTourneyInfo = await vm.GetTournamentInfo();
                // With no answer a toast shows and the page keeps whatever it showed before.
                if (ObjTourneyInfo == null)
                {
                    CustomToast.ShortMessage(ModCommon.NoResponseFromServer);
                    return;
                }
                BindingContext = ObjTourneyInfo;
                // Status "Registering" and not registered shows only Register; registered shows
                // only Unregister; any other status shows neither.
                BtnRegister.IsVisible = ObjTourneyInfo.Status == "Registering" && !ObjTourneyInfo.IsRegistered;
                BtnUnregister.IsVisible = ObjTourneyInfo.Status == "Registering" && ObjTourneyInfo.IsRegistered;
                lblRegistered.Text = ObjTourneyInfo.IsRegistered ? "You are registered" : "";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails LoadTourneyDetails " + ex.Message);
            }
        }

        async void OnRegisterClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The popup gets the info as last loaded; its callback reloads the page once the
                // server has answered.
                var ObjRegistration = new TournamentRegistration { tournamentInfo = ObjTourneyInfo, IsPageOpen = true };
                ObjRegistration.TournyRegisterCommand += ReloadAfterServerAnswer;
                await PopupNavigation.Instance.PushAsync(ObjRegistration);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails OnRegisterClick " + ex.Message);
            }
        }

        async void OnUnregisterClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                var ObjUnregister = new UnregisterTournament(ObjTourneyInfo.Tournamentid) { IsPageOpen = true };
                ObjUnregister.TournyRegisterCommand += ReloadAfterServerAnswer;
                await PopupNavigation.Instance.PushAsync(ObjUnregister);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails OnUnregisterClick " + ex.Message);
            }
        }

        async void OnBountyInfoClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new BountyTournamentInfo(ObjTourneyInfo.Tournamentid) { IsPageOpen = true });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails OnBountyInfoClick " + ex.Message);
            }
        }

        // A running tournament's table row opens that table; without a seat there the player watches it, and the tournament goes to the
        // active tables' Watcher tab.
        void OnTableTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var ObjRow = (TourneyTableData)e.Item;
                // Requests the tapped table of this tournament by tournament id and TableID.
                new CommonPagesViewModel().GetRunningTourneyData(ObjTourneyInfo.Tournamentid.ToString(), ObjRow.TableID);
                if (!ObjRow.IsPlayerSeated)
                    MessagingCenter.Send((App)Application.Current, "AddTourneyWatcherTables", ObjTourneyInfo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails OnTableTapped " + ex.Message);
            }
        }

        // The popups send their command and close; the lobby answers in order, so a CREDITINFO asked now comes once the command is done.
        void ReloadAfterServerAnswer()
        {
            // Without a lobby socket nothing is sent and the page is not reloaded.
            if (App.objMainUserViewModel.objAsyncSocketClient == null)
                return;
            // Subscribed before sending so the handler is listening before the reply can come.
            App.objMainUserViewModel.objAsyncSocketClient.OnCommandReceived += ReloadOnCreditInfo;
            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
        }

        void ReloadOnCreditInfo(string command)
        {
            // Other replies pass through; the handler stays subscribed until a CREDITINFO arrives.
            if (!command.StartsWith("CREDITINFO"))
                return;
            // Removed on the first CREDITINFO, so each registration answer reloads the page once.
            App.objMainUserViewModel.objAsyncSocketClient.OnCommandReceived -= ReloadOnCreditInfo;
            // Marshalled to the main thread because LoadTourneyDetails changes the UI.
            Device.BeginInvokeOnMainThread(LoadTourneyDetails);
        }

        async void ClosePage()
        {
            try
            {
                // Pops only when a modal page is on the stack; otherwise nothing happens.
                if (Navigation.ModalStack.Count > 0)
                    await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails ClosePage " + ex.Message);
            }
        }
    }
}
