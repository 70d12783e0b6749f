/*
 * Builds a sign-in form in code and handles the login button. The trimmed e-mail and the password
 * go to the server's Login endpoint, and an accepted result is stored in the shared user view
 * model. The app version is then checked; a required update or maintenance opens a popup and stops
 * there. Otherwise the app's main page becomes the page given to the constructor, and
 * "LoadValuesAfterLogin" is broadcast. A flag stops a second tap while a request runs, and the
 * language label swaps the whole main page for the language page.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using ZenraVel.LanguageHelpers;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.CommanPages;
using ZenraVel.Views.Profile;

namespace ZenraVel.Views.LOGIN
{
    // Sign-in with e-mail and password; on success the page it was given shows.
    public class LoginPage : ContentPage
    {
        /// <summary>
        /// The page shown once sign-in and the version check pass; it is set only by the
        /// constructor.
        /// </summary>
        readonly Page NextPage;
        readonly Entry txtEmail = new Entry { StyleId = "txtEmail", Placeholder = "Email", Keyboard = Keyboard.Email, TextColor = Color.White };
        readonly Entry txtPassword = new Entry { StyleId = "txtPassword", Placeholder = "Password", IsPassword = true, TextColor = Color.White };
        readonly Button btnLogin = new Button { StyleId = "btnLogin", Text = "LOGIN", TextColor = Color.White, BackgroundColor = Color.FromHex("#479F8A") };
        readonly Label lblLanguage = new Label { StyleId = "lblLanguage", Text = "LanguageLbl".Translate(), TextColor = Color.White, HorizontalOptions = LayoutOptions.Center };
        /// <summary>
        /// Blocks overlapping runs of OnLoginClick; it is set before the first await and cleared in
        /// finally, so every return path lets the button work again.
        /// </summary>
        bool IsClicked = false;

        public LoginPage(Page next)
        {
            NextPage = next;
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.FromHex("#06091C");
            btnLogin.Clicked += OnLoginClick;
            Content = new StackLayout
            {
                Padding = new Thickness(30),
                VerticalOptions = LayoutOptions.Center,
                Children = { new Image { Source = "logo", HeightRequest = 120 }, txtEmail, txtPassword, btnLogin, lblLanguage }
            };
            // The language before sign-in: LanguagePageIOS comes back with a new sign-in page (and main tabs) once saved.
            lblLanguage.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() =>
            {
                ModCommon.UnsubscribeMessage();
                Application.Current.MainPage = new LanguagePageIOS("LOGIN");
            }) });
        }

        async void OnLoginClick(object sender, EventArgs e)
        {
            if (IsClicked)
                return;
            try
            {
                IsClicked = true;
                if (string.IsNullOrWhiteSpace(txtEmail.Text) || string.IsNullOrWhiteSpace(txtPassword.Text))
                {
                    CustomToast.ShortMessage("Please enter email and password");
                    return;
                }
                string json = await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/Login", new { Email = txtEmail.Text.Trim(), Password = txtPassword.Text });
                LoginData login = ModCommon.DeserializeObject<LoginData>(json);
                // A null result or any ResultFlag other than 1 counts as failure; the server's
                // Message is shown when there is one, else the shared no-response text.
                if (login == null || login.ResultFlag != 1)
                {
                    CustomToast.ShortMessage(login?.Message ?? ModCommon.NoResponseFromServer);
                    return;
                }
                // Stored before the version check, so the login data is kept even when the update
                // popup below stops the switch to NextPage.
                App.objMainUserViewModel.SetLoginData(login, txtPassword.Text);
                // The server may no longer serve this app version, or be under maintenance.
                AppVersionData version = ModCommon.DeserializeObject<AppVersionData>(await ModCommon.PostWithJson(ModCommon.BaseURL + "/api/CheckAppVersion", new { Version = ModCommon.CurrentVersion }));
                // A null version reply lets sign-in go on; the download fields are copied to
                // ModCommon before the popup is pushed.
                if (version != null && (version.IsMaintenance || version.IsUpdate))
                {
                    ModCommon.UpdateURL = version.UpdateURL;
                    ModCommon.IOSDownloadLink = version.IOSDownloadLink;
                    ModCommon.IsIOSApproved = version.IsIOSApproved;
                    // When both flags are set, the maintenance mode wins over the update mode.
                    await PopupNavigation.Instance.PushAsync(new UpdateAppVersion(version.IsMaintenance ? "MAINTANANCE" : "UPDATE"));
                    return;
                }
                // NextPage is put in place first, and the broadcast is sent after it.
                Application.Current.MainPage = NextPage;
                MessagingCenter.Send((App)Application.Current, "LoadValuesAfterLogin");
            }
            catch (Exception ex)
            {
                // Any exception from either request or from parsing ends in a trace line and the
                // generic server-error toast.
                ModCommon.TraceLog("Error LoginPage OnLoginClick " + ex.Message);
                CustomToast.ShortMessage(ModCommon.ServerError);
            }
            finally
            {
                IsClicked = false;
            }
        }
    }
}
