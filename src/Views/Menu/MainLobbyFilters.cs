using System;
using Xamarin.Forms;

namespace ZenraVel.Views.Menu
{
    // The cash lobby's filter panel: the icon legend, and Reset, which shows every table again and closes the panel.
    public class MainLobbyFilters : ContentView
    {
        public event EventHandler ItemClicked_Reset;

        public MainLobbyFilters()
        {
            var reset = new Label { Text = "Reset", TextColor = Color.FromHex("#ECC74C"), FontSize = 15, HorizontalOptions = LayoutOptions.End, Margin = new Thickness(0, 5, 10, 5) };
            var resetTap = new TapGestureRecognizer();
            resetTap.Tapped += (sender, e) => ItemClicked_Reset?.Invoke(this, EventArgs.Empty);
            reset.GestureRecognizers.Add(resetTap);
            Content = new StackLayout { Spacing = 0, BackgroundColor = Color.FromHex("#191919"), Children = { new LanmeRen.Views.Lobby.infoLegendicons(), reset } };
        }
    }
}
