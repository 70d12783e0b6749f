/*
 * Code-behind for the side menu. Every handler runs on the main thread and closes the menu by
 * raising OnMenuClicked(false). Cashier and career are pushed as modal pages unless a page of that
 * type is already on top, and the menu is closed before the push. Feedback, contact, settings and
 * logout are pushed as popups, and the menu is closed after the push. Exceptions are logged.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.Cashier;
using ZenraVel.Views.Profile;

namespace ZenraVel.Views.Menu
{
    /// <summary>
    /// Carries whether the menu should show.
    /// </summary>
    public delegate void GlobalMenunDelegate(bool IsClick);

    // The real-money player's side menu: the screens nothing else opens.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuOption : ContentView
    {
        public event GlobalMenunDelegate OnMenuClicked;

        public MenuOption()
        {
            InitializeComponent();
        }

        void OnCashierClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    OnMenuClicked(false);
                    // The check on the top modal page stops a quick second tap from stacking a
                    // second cashier page.
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                        await Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error MenuOption OnCashierClick " + ex.Message.ToString());
                }
            });
        }

        void OnCareerClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    OnMenuClicked(false);
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(Career.Career))
                        await Navigation.PushModalAsync(new Career.Career());
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error MenuOption OnCareerClick " + ex.Message.ToString());
                }
            });
        }

        void OnFeedbackClick(object sender, EventArgs args) => ShowPopup(new FeedbackRecordList());

        void OnContactClick(object sender, EventArgs args) => ShowPopup(new ContactPopup());

        void OnSettingsClick(object sender, EventArgs args) => ShowPopup(new SettingPopup());

        /// <summary>
        /// The popup is pushed animated. The menu is closed only after the push completes, so a
        /// push that throws leaves the menu open.
        /// </summary>
        void ShowPopup(Rg.Plugins.Popup.Pages.PopupPage popup)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await PopupNavigation.Instance.PushAsync(popup, true);
                    OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error MenuOption ShowPopup " + ex.Message.ToString());
                }
            });
        }

        /// <summary>
        /// The same popup type as a switch of account, opened in "LOGOUT" mode.
        /// </summary>
        void OnLogoutClick(object sender, EventArgs args) => ShowPopup(new SwitchAccountPopup("LOGOUT"));
    }
}
