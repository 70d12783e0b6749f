/*
 * Each converter supplies only the two-argument Convert. The base class wraps it so that any
 * exception is logged with the converter's name and the binding gets null. CardImage turns a card
 * number into the chosen deck's image file. Several converters compare a row's text with "WINS" or
 * read a comma-separated card list.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    // The hand history's converters. A card is 0-51 (ModCommon.GetDeckCard); a round's GameStatus is 0 preflop, 1 flop, 2 turn, 3 river, 4 showdown.
    public abstract class HandHistoryConverter : IValueConverter
    {
        protected abstract object Convert(object value, object parameter);
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try { return Convert(value, parameter); }
            catch (Exception ex) { ModCommon.TraceLog("Error " + GetType().Name + " " + ex.Message); return null; }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
        /// <summary>
        /// Example: "12" gives rank A and suit c, so PlayerCardDeck + "Ac.png"; "40" gives "3s".
        /// Text that is not a number, or a negative number, gives null; above 51 the suit lookup
        /// throws and the wrapper returns null.
        /// </summary>
        protected static string CardImage(string card) => int.TryParse(card, out var c) && c >= 0 ? ModCommon.PlayerCardDeck + ModCommon.GetDeckCard(c) + ".png" : null;
    }

    public class CardConverter : HandHistoryConverter { protected override object Convert(object value, object parameter) => CardImage(System.Convert.ToString(value)); }
    /// <summary>
    /// Values above 0 give true, and "0" or a negative value gives false.
    /// </summary>
    public class IntToBoolConverter : HandHistoryConverter { protected override object Convert(object value, object parameter) => System.Convert.ToInt32(value) > 0; }
    // A winner's row shows the showdown.
    public class ShowdownView : HandHistoryConverter { protected override object Convert(object value, object parameter) => System.Convert.ToString(value) == "WINS"; }
    public class HandHistoryGameStatus : HandHistoryConverter
    {
        static readonly string[] Rounds = { "Preflop", "Flop", "Turn", "River", "Showdown" };
        /// <summary>
        /// A GameStatus outside 0-4 throws and shows as null.
        /// </summary>
        protected override object Convert(object value, object parameter) => Rounds[System.Convert.ToInt32(value)];
    }
    // ActionValues "12,40,3": card number parameter of the round's cards.
    public class HandHistoryFaceCards : HandHistoryConverter
    {
        /// <summary>
        /// With "12,40,3" and parameter "1", the result is the image of card 40; a null parameter
        /// reads as 0, the first card, and an index past the list gives null.
        /// </summary>
        protected override object Convert(object value, object parameter) => CardImage(System.Convert.ToString(value).Split(',').ElementAtOrDefault(System.Convert.ToInt32(parameter)));
    }
    public class HandHistoryPlayerPosition : HandHistoryConverter { protected override object Convert(object value, object parameter) => "HH_Position_" + value + ".png"; }
    public class HandHistoryPlayerAction : HandHistoryConverter { protected override object Convert(object value, object parameter) => "HH_" + value + ".png"; }
    /// <summary>
    /// Compares the two values as text and gives false only when they match.
    /// </summary>
    public class HandHistoryHidePreflop : HandHistoryConverter { protected override object Convert(object value, object parameter) => System.Convert.ToString(value) != System.Convert.ToString(parameter); }
    /// <summary>
    /// The date is formatted as given, with no shift for the device's time zone.
    /// </summary>
    public class HandHistoryStartDate : HandHistoryConverter { protected override object Convert(object value, object parameter) => System.Convert.ToDateTime(value).ToString("dd MMM yyyy HH:mm", CultureInfo.InvariantCulture); }
    // The showdown's ActionValues is the winning hand's name, not cards.
    public class HandHistoryHandStrength : HandHistoryConverter { protected override object Convert(object value, object parameter) => System.Convert.ToString(value).Any(char.IsLetter); }
    public class HandHistoryWinnerText : HandHistoryConverter { protected override object Convert(object value, object parameter) => System.Convert.ToString(value) == "WINS" ? Color.Gold : Color.White; }

    // The hand replayer's list: a card or cards ("12,40") and the card number (none = the first) give the card's image, or whether it is there.
    public class HandVisualizerWinCards : HandHistoryFaceCards { }
    public class HandVisualizerWinCardsVisibility : HandHistoryFaceCards
    {
        /// <summary>
        /// This calls HandHistoryFaceCards' own Convert, not the wrapper, so a missing card gives
        /// false, while a card above 51 still throws and the binding gets null.
        /// </summary>
        protected override object Convert(object value, object parameter) => base.Convert(value, parameter) != null;
    }
}
