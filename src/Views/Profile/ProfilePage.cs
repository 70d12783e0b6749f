/*
 * Builds a read-only profile screen whose avatar and labels bind by property name to the shared
 * App.objMainUserViewModel, with a Back button that closes it as a modal page.
 */
using System;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.Profile
{
    // The signed-in player's profile: avatar, name, e-mail, VIP title and balance.
    public class ProfilePage : ContentPage
    {
        public ProfilePage()
        {
            BackgroundColor = Color.FromHex("#06091C");
            BindingContext = App.objMainUserViewModel;
            var avatar = new Image { HeightRequest = 100 };
            avatar.SetBinding(Image.SourceProperty, new Binding("ProfileImageSource", converter: new ProfileImageFromURL()));
            // Visibility is read once here and not bound, so a later change to isBackBtnVisible
            // neither shows nor hides the button.
            var back = new Button { Text = "Back", IsVisible = App.objMainUserViewModel.isBackBtnVisible };
            back.Clicked += OnBackClick;
            Content = new StackLayout
            {
                Padding = new Thickness(20),
                Children = { back, avatar, Row("UserName"), Row("UserEmail"), Row("VIPTitle"), Row("PlayerChipDisplay") }
            };
        }

        static Label Row(string path)
        {
            var label = new Label { TextColor = Color.White, FontSize = 17 };
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        async void OnBackClick(object sender, EventArgs e)
        {
            try
            {
                // With no modal page to pop, this call throws, and the catch only logs it.
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage OnBackClick " + ex.Message);
            }
        }
    }
}
