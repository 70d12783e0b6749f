/*
 * Resolves a profile picture. Text containing "http" becomes a cached UriImageSource. Other
 * non-empty values pass through unchanged. Null, empty or unparsable input falls back to
 * "Avatar_icon.png".
 */
using System;
using Xamarin.Forms;
using System.Globalization;

namespace ZenraVel.UtilityClasses
{

    public class ProfileImageFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null && value.ToString() != "")
                {
                    // The check is case-sensitive and matches "http" anywhere, so "https"
                    // addresses also land here.
                    if (value.ToString().Contains("http"))
                    {
                        // An address the Uri constructor cannot parse throws, and the catch
                        // returns the default avatar.
                        Uri uriImgsource = new Uri(value.ToString());
                        Image _imgProfile = new Image();
                        // Caching is on, so repeated bindings to the same address can reuse the
                        // downloaded image instead of fetching it again.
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
                        return value;
                    }
                }
                else
                {
                    return "Avatar_icon.png";
                }
            }
            catch (Exception)
            {
                return "Avatar_icon.png";
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "Avatar_icon.png";
        }
    }
}
