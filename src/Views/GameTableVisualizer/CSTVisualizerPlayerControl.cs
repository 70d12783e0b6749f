/*
 * Draws one seat of a hand replay: two card images, then the name, the stack and the last action.
 * Show fills the seat from a HandVisualizerPlayer and its latest action and hides it when there is
 * no player. ShowWinner adds a win to the shown stack. OpacityConverter maps a bool to 0.5 or 1.0
 * for the dimmed folded look.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using ZenraVel.UtilityClasses;
using ZenraVel.ViewModels.GameTableVisualizer;

namespace ZenraVel.Views.GameTableVisualizer
{
    // A seat of the replayed hand: name, stack, cards and the last action; a folded seat is dimmed.
    public class CSTVisualizerPlayerControl : ContentView
    {
        public static readonly BindableProperty IsFoldedProperty = BindableProperty.Create(nameof(IsFolded), typeof(bool), typeof(CSTVisualizerPlayerControl), false);
        public bool IsFolded { get => (bool)GetValue(IsFoldedProperty); set => SetValue(IsFoldedProperty, value); }
        readonly Label lblName = new Label { TextColor = Color.White, FontSize = 11 }, lblStack = new Label { TextColor = Color.Gold, FontSize = 11 }, lblAction = new Label { TextColor = Color.White, FontSize = 10 };
        readonly Image Card1 = new Image { WidthRequest = 30 }, Card2 = new Image { WidthRequest = 30 };

        public CSTVisualizerPlayerControl()
        {
            Content = new StackLayout { Spacing = 0, Children = { new StackLayout { Orientation = StackOrientation.Horizontal, Children = { Card1, Card2 } }, lblName, lblStack, lblAction } };
        }

        /// <summary>
        /// Invariant culture with up to two decimals: 10 shows as 10, 12.5 as 12.5 and 3.456 as
        /// 3.46.
        /// </summary>
        static string Money(double amount) => amount.ToString("0.##", CultureInfo.InvariantCulture);

        // The seat before the hand's first action, or after its last action so far.
        public void Show(HandVisualizerPlayer player, HandVisualizerAction last, bool folded)
        {
            IsVisible = player != null;
            if (player == null) return;
            lblName.Text = player.Name;
            // The action's Credit, when there is one, replaces the starting Stack; with no action
            // yet, the stack shows as dealt.
            lblStack.Text = Money(last?.Credit ?? player.Stack);
            lblAction.Text = last == null ? "" : last.Action + (last.Amount > 0 ? " " + Money(last.Amount) : "");
            // A seat with no known card shows the back image; a known card becomes the deck path,
            // then the card name, then .png.
            Card1.Source = player.Cards.Count > 0 ? ModCommon.PlayerCardDeck + ModCommon.GetDeckCard(player.Cards[0]) + ".png" : SettingsImplementationChanges.BACKCARDNAME;
            Card2.Source = player.Cards.Count > 1 ? ModCommon.PlayerCardDeck + ModCommon.GetDeckCard(player.Cards[1]) + ".png" : SettingsImplementationChanges.BACKCARDNAME;
            IsFolded = folded;
        }

        public void ShowWinner(double won)
        {
            lblAction.Text = "WINS " + Money(won);
            // Reads the stack back from the label, which parses because Money wrote it in
            // invariant form; an empty label would not parse, so this follows Show. For example,
            // 120.5 plus 30 shows 150.5.
            lblStack.Text = Money(double.Parse(lblStack.Text, CultureInfo.InvariantCulture) + won);
        }
    }

    public class PlayerChipCoOrdinates
    {
        public double X, Y;
    }

    // A folded seat shows at half opacity.
    public class OpacityConverter : IValueConverter
    {
        /// <summary>
        /// Anything other than a true bool, null included, gives 1.0.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool folded && folded ? 0.5 : 1.0;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
    }
}
