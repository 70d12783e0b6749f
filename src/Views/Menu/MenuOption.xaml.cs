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
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                        await Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error MenuOption OnCashierClick " + ex.Message.ToString());
                }
            });
        }

        void OnLogoutClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await PopupNavigation.Instance.PushAsync(new SwitchAccountPopup("LOGOUT"), true);
                    OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error MenuOption OnLogoutClick " + ex.Message.ToString());
                }
            });
        }
    }
}
