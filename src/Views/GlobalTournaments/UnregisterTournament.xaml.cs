/*
 * Popup that withdraws the user from a tournament. It binds a view model holding the tournament
 * id. On confirm it sends an unregister line and a credit request over the app's shared socket
 * client, raises TournyRegisterCommand for listeners, then closes itself.
 */
using System;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.Tournament;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnregisterTournament : Rg.Plugins.Popup.Pages.PopupPage
    {
        private TournamentViewModel vm = new TournamentViewModel(0);
        public bool IsPageOpen = false;
        
        public event RegisterCommandDelegate TournyRegisterCommand;
        public UnregisterTournament(dynamic tempObj)
        {
            // tempObj is dynamic, so this assignment is resolved at runtime and throws if the
            // value can't convert to TourID's type.
            vm.TourID = tempObj;
            BindingContext = vm;

            InitializeComponent();
        }

        #region ButtonClickabelEvents
        
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            // The pop is only attempted when some popup is on the stack.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        private async void OnConfirm(object sender, EventArgs args)
        {
            try {
                // With no SendCommand, nothing is sent, the event isn't raised and the popup stays
                // open.
                if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    // With TourID 42 this gives "UNREGISTERPLAYER\t42\tM\n", with tab-separated
                    // fields ending in a newline.
                    string command = string.Format("UNREGISTERPLAYER\t{0}\t{1}\n", vm.TourID, "M");

                    // sends the unregister request to the server.
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(command);

                    // Credit Info
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));

                    // Listeners are notified before the popup is removed.
                    TournyRegisterCommand?.Invoke();
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged, and the popup stays open.
                ModCommon.TraceLog("Error Tournament-OnConfirmButtonnClick " + ex.Message);
            }

        }

        #endregion

        #region Methods
        protected override bool OnBackButtonPressed()
        {
            TournyRegisterCommand?.Invoke();
            // The event is raised first; returning false leaves the default back handling in
            // place.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        #endregion
    }
}
