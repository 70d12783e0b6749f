/*
 * Turns a tournament's status text into an image resource name for a one-way binding; ConvertBack
 * throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    // A tournament's status as the image of its state.
    public class TournamentsStatusConverterTournament : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value?.ToString())
            {
                case "Announced": return "Icon_TourneyAnnounced";
                case "Registering": return "icon_TourneyRegister";
                case "Running": return "Icon_TourneyRunning";
                // A null status or any other text gives an empty name, so no icon shows.
                default: return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
