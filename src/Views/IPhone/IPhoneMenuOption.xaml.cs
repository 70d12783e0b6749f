/*
 * A menu view for play-money chips and logout: one handler sends a chip refill command and a
 * credit info request through the app-wide socket client, the other opens a logout popup. Both run
 * on the main thread, raise OnMenuClicked with false once their action is issued, and log any
 * exception instead of rethrowing.
 */
using System;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.Menu;
using ZenraVel.Views.Profile;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.IPhone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPhoneMenuOption : ContentView
    {
        /// <summary>
        /// Raised with false after either action; if a step before it throws, it is not raised.
        /// </summary>
        public event GlobalMenunDelegate OnMenuClicked;

        public IPhoneMenuOption()
        {
            InitializeComponent();
        }

        void OnReloadChipsClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The refill line is tab-separated (command, user email, skin ID) and ends
                    // with a newline; it is sent before the CREDITINFO request.
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(
                        string.Format("REFILLPLAYMONEY" + "\t" + App.objMainUserViewModel.UserEmail + "\t" +
                                      App.objMainUserViewModel.SkinID + "\n"));

                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(
                        string.Format("CREDITINFO" + "\n"));

                    // Shown once both commands are handed to SendCommand, without waiting for any
                    // server reply.
                    CustomToast.ShortMessage("Chips reload successfully");
                    OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + ex.Message.ToString());
                }
            });
        }

        void OnLogoutClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Awaiting the push means OnMenuClicked is raised only after the popup is
                    // shown.
                    await PopupNavigation.Instance.PushAsync(new SwitchAccountPopup("LOGOUT"), true);
                    OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error IPhoneMenuOption OnLogoutClick " + ex.Message.ToString());
                }
            });
        }
    }
}
