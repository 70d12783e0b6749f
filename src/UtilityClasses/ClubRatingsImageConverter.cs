/*
 * Chooses a star image: the parameter is the star's position, and the star is orange when that
 * position is at most the bound rating.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    class ClubRatingsImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int signnumber = System.Convert.ToInt32(value);
            // With a rating of 3, parameter 3 gives orange and parameter 4 gives grey; non-numeric
            // input throws, since nothing catches it.
            if (System.Convert.ToInt32(parameter) <= signnumber)
            {
                return "star_orange";
            }
            return "star_grey";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "star_grey";
        }
    }
}
