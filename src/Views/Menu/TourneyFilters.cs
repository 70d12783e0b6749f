/*
 * Builds five tappable labels in code; each tap raises ItemClicked_Reset with that label's text.
 */
using System;
using Xamarin.Forms;

namespace ZenraVel.Views.Menu
{
    // The tournament lobby's filter panel: which kind of tournament to list; ItemClicked_Reset gives the choice ("All" resets).
    public class TourneyFilters : ContentView
    {
        public event Action<string> ItemClicked_Reset;

        public TourneyFilters()
        {
            var options = new StackLayout { BackgroundColor = Color.FromHex("#1F242A"), Padding = 10, Spacing = 8 };
            // The foreach variable is fresh each iteration, so each label's tap sends its own
            // text, such as "Freeroll".
            foreach (string filter in new[] { "All", "Sit & Go", "Scheduled", "Freeroll", "Bounty" })
            {
                var label = new Label { Text = filter, TextColor = Color.White, FontSize = 16 };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => ItemClicked_Reset?.Invoke(filter);
                label.GestureRecognizers.Add(tap);
                options.Children.Add(label);
            }
            Content = options;
        }
    }
}
