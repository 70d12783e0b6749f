using Xamarin.Forms;

namespace ZenraVel.Views.CommanPages
{
    // The spinner shown over a page while its data loads.
    public class LoadingPage : ContentView
    {
        public LoadingPage()
        {
            BackgroundColor = Color.FromHex("#99000000");
            Content = new ActivityIndicator { IsRunning = true, Color = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        }
    }
}
