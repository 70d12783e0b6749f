/*
 * Code-behind for the home lobby page, bound to a GameLobbyViewModel. Once the app broadcasts
 * "LoadValuesAfterLogin", it sets the banner sources, loads reward details and, for real-money
 * users, may show the notification popup. Taps open the cashier, notifications, gift popup,
 * profile or a tournament, and lobby buttons send App-level messages. The shared IsClicked flag
 * stops a second tap from pushing a duplicate page while an earlier push is still awaited. The
 * play-money flag decides whether IPhoneMenuOption or MenuOption is the menu panel, and FrameTourn
 * is always shown or hidden with it.
 */
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Login;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenraVel.Models;
using ZenraVel.ViewModels.Lobby;
using ZenraVel.Views.Cashier;
using ZenraVel.Views.GlobalTournaments;
using ZenraVel.Views.CommanPages;
using Rg.Plugins.Popup.Services;
using ZenraVel.ViewModels.Cashier;
using Newtonsoft.Json;

namespace ZenraVel.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Created before the constructor runs, so it can become the BindingContext before
        /// InitializeComponent applies the XAML bindings.
        /// </summary>
        GameLobbyViewModel vm = new GameLobbyViewModel();
        /// <summary>
        /// Shared by the cashier, bell and gift handlers, so only one of these pushes can be in
        /// flight at a time.
        /// </summary>
        private bool IsClicked = false;
        MTTTables MTTListObj;

        bool disposed = false;
        Animation RequestAnimation = new Animation();

        /// <summary>
        /// Default gift popup target and title, used until GetRewardsDetails replaces them with
        /// server values.
        /// </summary>
        string RewardsURL = ModCommon.BaseURL + "/app/rewards.asp";
        string RewardsTitle = "Rewards";
        /// <summary>
        /// Server-supplied rewards version. It stays 0 until GetRewardsDetails succeeds and is
        /// stored as the seen gift version when the gift popup is opened.
        /// </summary>
        private int RewardsVersion = 0;
        ZenraVel.Models.RewardDetails ObjRewardsData;
        /// <summary>
        /// Wraps a zero pointer with ownsHandle set. It is released only through Dispose(bool).
        /// </summary>
        readonly SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);
        public HomeLobby()
        {
            // The BindingContext is set before InitializeComponent, so bindings resolve against vm
            // as soon as the XAML loads.
            BindingContext = vm;

            InitializeComponent();
            // Login-dependent work runs here instead of in the constructor body, so it waits until
            // the app reports that the user's values are available. Any exception inside it is
            // logged, not rethrown.
            MessagingCenter.Subscribe<App>(Application.Current as App, "LoadValuesAfterLogin", (sender) =>
            {
                try
                {
                    SetLeaderBoardPage();
                    // Play-money users skip reward loading and the notification popup. Real-money
                    // users see the popup only if the settings flag does not disable it.
                    if (ModCommon.IsPlayMoneyUser == false)
                    {
                        GetRewardsDetails();
                        if (!SettingsImplementationChanges.IsDisablePopup)
                            ShowNotifications();
                    }
                    if (App.objMainUserViewModel != null)
                    {
                        // Each time this message is received, another lambda is attached, and each
                        // attached lambda forwards admin text to the toast display.
                        App.objMainUserViewModel.DisplayAdminMessages += (obj) => { this.DisplayAdminMSG(obj); };
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomePage MessagingCenter LoadValuesAfterLogin " + ex.Message.ToString());
                }
            });

            // Lets other parts of the app toggle the menu panel through the same logic as
            // Menuoption.
            MessagingCenter.Subscribe<App>(Application.Current as App, "SetMenuOptionTabActive", (sender) =>
            {
                Menuoption();
            });
        }

        private void ShowNotifications()
        {
            // Popup pushes touch the UI, so they are marshalled to the main thread. Failures are
            // logged inside the lambda because the caller does not await it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await PopupNavigation.Instance.PushAsync(new CommanPages.NotificationBaners(), true);

                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomePage-ShowNotifications " + ex.Message.ToString());
                }
            });

        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Passing false hides the menu panel and FrameTourn every time the page appears,
                // so it never reopens with the menu left visible.
                MenuOption_OnMenuClicked(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage-OnAppearing " + ex.Message.ToString());
            }
        }

        public async void SetLeaderBoardPage()
        {
            try
            {

                // The string built from the user's email and skin id is passed to Encrypt, and the
                // result is not stored.
                ZenraVel.UtilityClasses.Encryption objenc = new Encryption();
                string Info = "name=" + App.objMainUserViewModel.UserEmail
+ "&id=" + App.objMainUserViewModel.SkinID.ToString();
                objenc.Encrypt(Info);
                // Play-money users get the "-ios" banner pages, and everyone else gets the
                // "-android" ones.
                if (ModCommon.IsPlayMoneyUser)
                {
                    CV_TopAdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/topbanner-ios.asp";
                    CV_BottomAdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/bottombanner-ios.asp";
                }
                else
                {
                    CV_TopAdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/topbanner-android.asp";
                    CV_BottomAdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/bottombanner-android.asp";
                }



            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage SetLeaderBoardPage " + ex.Message.ToString());
            }
        }
        private async void OnOpenCashierTapped(object sender, EventArgs args)
        {
            try
            {
                // If IsClicked is already true, the tap is ignored.
                if (IsClicked == false)
                {
                    IsClicked = true;
                    // The cashier is pushed only when it is not already the top modal page, so a
                    // repeated tap cannot stack two cashier pages.
                    if (Navigation.ModalStack.Count == 0 ||
                       Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                    {
                        await Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                    }
                    // The flag is cleared only after the modal push has finished.
                    IsClicked = false;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnOpenCashierTapped " + ex.Message.ToString());
            }
        }

        private async void OnBellTap(object sender, EventArgs args)
        {
            try
            {
                if (IsClicked == false)
                {
                    IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new CommanPages.NotificationBaners(), true);
                    IsClicked = false;
                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Opens the rewards popup using whatever title and URL GetRewardsDetails last loaded, or
        /// the defaults.
        /// </summary>
        private async void OnGiftTap(object sender, EventArgs args)
        {
            try
            {
                if (IsClicked == false)
                {
                    IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new CommanPages.GiftPopup(RewardsTitle, RewardsURL), true);
                    IsClicked = false;
                    // The version is recorded only after the popup push completes, which marks the
                    // current rewards version as seen.
                    SettingsImplementationChanges.GiftVersionCode = RewardsVersion;
                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Tapping the background only closes the active menu panel and never opens it. Menuoption
        /// toggles the panel instead.
        /// </summary>
        private void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible == true)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible == true)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnImageBGTap " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Flips the visibility of the active panel, the iPhone one for play-money users and
        /// MenuOption otherwise. FrameTourn always ends up with the same visibility as that panel.
        /// </summary>
        public void Menuoption()
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible == true)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible == true)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage Menuoption " + ex.Message.ToString());
            }
        }
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {
                    // The tapped item is treated as dynamic, so TourID and Password are looked up
                    // only when the tournament page is constructed. A missing member fails at that
                    // point and is caught by the inner handler in OpenTourneyLobby.
                    dynamic item = e.Item;

                    // The call is not awaited, and the actual push is scheduled on the main thread
                    // inside OpenTourneyLobby.
                    OpenTourneyLobby(item);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        public async Task OpenTourneyLobby(dynamic TournamentData)
        {
            try
            {

                // The outer try only covers scheduling the work. Errors raised during the push
                // surface inside the lambda and are logged by its own catch, tagged "[INNER]".
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The same top-of-stack check as the cashier stops a second
                        // TournamentGameDetails page from stacking on a double tap.
                        if (Navigation.ModalStack.Count == 0 ||
                       Navigation.ModalStack.Last().GetType() != typeof(TournamentGameDetails))
                        {
                            await Navigation.PushModalAsync(new TournamentGameDetails(TournamentData.TourID, true, TournamentData.Password));
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error HomeLobby-OpenTourneyLobby[INNER] " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby OpenTourneyLobby" + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }
        private void DisplayAdminMSG(string obj)
        {
            // Admin messages can arrive from the view model's event on any thread, so the toast is
            // shown through the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    CustomToast.ShortMessage(obj);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomeLobby DisplayAdminMSG" + ex.Message.ToString() + ex.StackTrace.ToString());
                }
            });
        }


        /// <summary>
        /// Unlike Menuoption, this sets an explicit state: true shows the active panel and
        /// FrameTourn, false hides both.
        /// </summary>
        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (IsClick)
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-MenuOption_OnMenuClicked " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Marked async void, so callers cannot await it. The rewards fields may still hold their
        /// defaults if the gift popup opens before this finishes.
        /// </summary>
        public async void GetRewardsDetails()
        {
            try
            {
                // Null reward data leaves the existing title, URL and version as they were.
                ObjRewardsData = await vm.GetRewardDetails();
                if (ObjRewardsData != null)
                {
                    RewardsTitle = ObjRewardsData.Title;
                    RewardsURL = ObjRewardsData.PageLink;
                    // Title and URL are assigned before the version. If the version conversion
                    // throws, the new title and link are kept, the exception is logged, and
                    // RewardsVersion keeps its previous value.
                    RewardsVersion = Convert.ToInt32(ObjRewardsData.Version);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-GetRewardsDetails " + ex.Message.ToString());
            }
        }

        public void PlayNewGiftAnimation()
        {
        }
        /// <summary>
        /// Returns a new, empty Animation each time it is called, separate from the
        /// RequestAnimation field.
        /// </summary>
        internal Animation GiftAnimation()
        {
            Animation RequestAnimation = new Animation();
            return RequestAnimation;
        }
        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Sets the flag on the shared user view model before the profile page is created.
                App.objMainUserViewModel.isBackBtnVisible = true;
                // The push is not awaited, so the try block only catches exceptions thrown
                // synchronously when the push starts.
                Navigation.PushModalAsync(new Profile.ProfilePage());

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-OnNickname_Tapped " + ex.Message.ToString());
            }

        }

        private async void Onbtn_cashgamesClick(object sender, EventArgs e)
        {
            try
            {
                // Press feedback: the button shrinks to 60% over 100 ms and then grows back over
                // another 100 ms before the message is sent.
                await btncashgames.ScaleTo(0.6, 100);
                await btncashgames.ScaleTo(1, 100);

                // The page does not navigate itself. It broadcasts the request through
                // MessagingCenter for a subscriber registered on App to handle.
                MessagingCenter.Send<App>(Application.Current as App, "SETCASHGAMEPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }

        private async void Onbtn_freerollsClick(object sender, EventArgs e)
        {
            try
            {
                await btnfreerolls.ScaleTo(0.6, 100);
                await btnfreerolls.ScaleTo(1, 100);

                // Freerolls sends the same "SETTURNIESPAGE" message as the tournaments button.
                MessagingCenter.Send<App>(Application.Current as App, "SETTURNIESPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }

        private async void Onbtn_cashierClick(object sender, EventArgs e)
        {
            try
            {
                await btnCashier.ScaleTo(0.6, 100);
                await btnCashier.ScaleTo(1, 100);

                // The cashier button only shows a long toast after the press animation and does
                // not open the cashier page.
                string message = "Coming Soon ...!";

                CustomToast.LongMessage(message);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }

        private async void Onbtn_TourniesClick(object sender, EventArgs e)
        {
            try
            {
                 await btnTournies.ScaleTo(0.6, 100);
                await btnTournies.ScaleTo(1, 100);

                 MessagingCenter.Send<App>(Application.Current as App, "SETTURNIESPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }

        /// <summary>
        /// The finalizer goes through the public Dispose, and the disposed flag keeps the cleanup
        /// to a single run.
        /// </summary>
        ~HomeLobby()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls no-ops, so the handle is disposed at most once,
        /// and only on the disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
    }
}
