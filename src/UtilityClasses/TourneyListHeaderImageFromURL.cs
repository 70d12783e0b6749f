/*
 * Builds a cached UriImageSource for a tournament list header from the bound value. Null or
 * unparsable input falls back to "Deault_Tourney_Header.png".
 */
using System;
using Xamarin.Forms;
using System.Globalization;

namespace ZenraVel.UtilityClasses
{

    public class TourneyListHeaderImageFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Unlike the avatar converters, there is no "http" check: any non-null value must
                // be an absolute address. An empty string or relative text makes the Uri
                // constructor throw, and the catch returns the default header.
                if (value != null)
                {
                    Uri uriImgsource = new Uri(value.ToString());
                    Image _imgProfile = new Image();
                    // Caching is enabled, so headers that share an address can reuse one download.
                    UriImageSource _imgProfileSource = new UriImageSource
                    {
                        CachingEnabled = true,
                        Uri = uriImgsource
                    };
                    ImageSource ImgSource = _imgProfileSource;
                    _imgProfile.Source = _imgProfileSource;
                    return ImgSource;
                }
                else
                {
                    return "Deault_Tourney_Header.png";
                }
            }
            catch (Exception)
            {
                return "Deault_Tourney_Header.png";
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "Deault_Tourney_Header.png";
        }
    }
}
