using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    /// <summary>
    /// Binds a URL string to a cached remote image, with a placeholder file name otherwise.
    /// </summary>
    public class ImageFromURL : IValueConverter
    {      

        /// <summary>
        /// A converter function that converts binding sting of Image url to an image
        /// </summary>
        /// <param name="value">The binding sting</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>The Converted Image</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // Relative or malformed strings throw here and fall through to the
                    // placeholder.
                    Uri url = new Uri(value.ToString());
                    Image source = new
                        Image
                    {Source = new UriImageSource
                        {
                            CachingEnabled=true,
                            Uri=url
                        }
                    };
                    // Only the source is returned; the Image wrapper is discarded.
                    return source.Source;
                }
                else
                {
                    return "AddFiles.png";
                }
            }
            catch (Exception ex)
            {
                return "AddFiles.png";
            }
           
        }
        /// <summary>
        /// Back Converter
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "AddFiles.png";
        }
    }
}
