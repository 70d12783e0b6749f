using System;
using Xamarin.Forms;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.LOGIN
{
    // Sign-in with e-mail and password; on success the page it was given shows.
    public class LoginPage : ContentPage
    {
        readonly Page NextPage;
        readonly Entry txtEmail = new Entry { StyleId = "txtEmail", Placeholder = "Email", Keyboard = Keyboard.Email, TextColor = Color.White };
        readonly Entry txtPassword = new Entry { StyleId = "txtPassword", Placeholder = "Password", IsPassword = true, TextColor = Color.White };
        readonly Button btnLogin = new Button { StyleId = "btnLogin", Text = "LOGIN", TextColor = Color.White, BackgroundColor = Color.FromHex("#479F8A") };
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
                Children = { new Image { Source = "logo", HeightRequest = 120 }, txtEmail, txtPassword, btnLogin }
            };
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
                if (login == null || login.ResultFlag != 1)
                {
                    CustomToast.ShortMessage(login?.Message ?? ModCommon.NoResponseFromServer);
                    return;
                }
                App.objMainUserViewModel.SetLoginData(login, txtPassword.Text);
                Application.Current.MainPage = NextPage;
                MessagingCenter.Send((App)Application.Current, "LoadValuesAfterLogin");
            }
            catch (Exception ex)
            {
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
