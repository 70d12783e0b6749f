/*
 * Builds in code one tappable label per choice: first "All Games" with 0, then each GameType
 * member with its numeric value and ToString name, in Enum.GetValues order.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;

namespace ZenraVel.Views.Menu
{
    // The list of game types to choose from (0 = all games); choosing one raises OnSelectGameType and hides the list.
    public class GameTypeList : ContentView
    {
        public event Action<int, string> OnSelectGameType;

        public GameTypeList()
        {
            var list = new StackLayout { BackgroundColor = Color.FromHex("#212029"), Padding = 5 };
            // Enum.GetValues orders members by their underlying value; a member whose value is 0
            // would follow "All Games" with the same number.
            foreach (var game in new[] { (0, "All Games") }.Concat(Enum.GetValues(typeof(GameType)).Cast<GameType>().Select(g => ((int)g, g.ToString()))))
            {
                var label = new Label { Text = game.Item2, TextColor = Color.White, Margin = new Thickness(5) };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) =>
                {
                    // The list hides before the event is raised, so handlers already see it
                    // hidden.
                    IsVisible = false;
                    OnSelectGameType?.Invoke(game.Item1, game.Item2);
                };
                label.GestureRecognizers.Add(tap);
                list.Children.Add(label);
            }
            Content = list;
        }
    }
}
