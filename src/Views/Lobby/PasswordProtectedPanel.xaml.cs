/*
 * Asks for a table password and checks it against the expected value passed to the constructor.
 * The result is reported through ProtectedTableCommand: true when the typed text matches, and
 * false when the user cancels or closes. A new GameLobbyViewModel serves as the binding context,
 * and its Password property holds the typed text. The hardware back button does not dismiss the
 * popup.
 */
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels;
using ZenraVel.ViewModels.Lobby;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordProtectedPanel : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// OnBtnOK compares this view model's Password with the value given to the constructor.
        /// </summary>
        GameLobbyViewModel vm = new GameLobbyViewModel();

        public event ProtectedTableCommandDelegate ProtectedTableCommand;
        
        public PasswordProtectedPanel(object ObjLobbyData)
		{
            // The dynamic cast converts at run time, so an argument that is not a string throws
            // here.
            _Password = (dynamic)ObjLobbyData;
			BindingContext = vm;
            InitializeComponent();
        }

        string _Password;

        #region POPUP CLOSE : CLOSE BUTTON / BACK BUTTON
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Listeners receive false before the pop starts, and the pop is not awaited.
                ProtectedTableCommand?.Invoke(false);
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void OnTapPass(object sender, EventArgs args)
        {
            try
            {
                // EyeOn at opacity 0 means the text is currently shown, so this branch masks it
                // again and the other branch reveals it.
                if (EyeOn.Opacity == 0)
                {
                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;
                    Password.IsPassword = true;
                }
                else
                {
                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;
                    Password.IsPassword = false;
                }
                if (Password.Text != null)
                {
                    // Puts the cursor back at the end after the masking change.
                    Password.CursorPosition = Password.Text.Length;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel OnTapPass" + ex.Message.ToString());
            }
        }

        async void OnBtnCanclePopup(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
                ProtectedTableCommand?.Invoke(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel OnBtnFoldPopup" + ex.Message.ToString());
            }
        }

        async void OnBtnOK(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Uses exact string comparison. On a match the popup closes first, and listeners
                // then receive true.
                if(vm.Password == _Password)
                {
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    ProtectedTableCommand?.Invoke(true);
                }
                else
                {
                    // A wrong guess clears the entry and leaves the popup open for another try.
                    vm.Password = "";
                    CustomToast.ShortMessage("Invalid Password !!!");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel OnBtnFoldPopup" + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press.
            return true;
        }
        #endregion
    }

}
