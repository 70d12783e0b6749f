/*
 * Turns a relative image path from a binding into a cached remote image source, and falls back to
 * the string "TableLogo" when the value is missing or no valid address can be built.
 */
using System;
using Xamarin.Forms;
using System.Globalization;

namespace ZenraVel.UtilityClasses
{

    public class GameTableSPONSERLOGOFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Only null or an empty string skips URI building; a whitespace-only value still
                // goes on to form an address.
                if (value != null && value.ToString() != "")
                {
                    // The value is appended directly to ModCommon.BaseURL, so "logo.png" becomes
                    // BaseURL followed by "logo.png"; a malformed result throws and lands in the
                    // catch.
                    Uri uriImgsource = new Uri(ModCommon.BaseURL + value.ToString());
                    Image _imgProfile = new Image();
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
                    return "TableLogo";
                }
            }
            catch (Exception)
            {
                // Any exception, such as UriFormatException from the combined address, yields the
                // same fallback as empty input.
                return "TableLogo";
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding is meant to run one way, so the incoming value is ignored.
            return "TableLogo";
        }
    }
}
