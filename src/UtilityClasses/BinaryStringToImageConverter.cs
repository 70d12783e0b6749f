using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    /// <summary>
    /// A binding string to image converter
    /// </summary>
    public class BinaryStringToImageConverter : IValueConverter
    {
        /// <summary>
        /// A function that takes a base64 encoded string and creates an image from it
        /// </summary>
        /// <param name="base64picture">The base64 encoded string</param>
        /// <returns>An Image</returns>
        public static Image ImageFromBase64(string base64picture)
        {
            // Unlike Convert, this does not catch bad base64; a FormatException reaches the
            // caller.
            var imageBytes = System.Convert.FromBase64String(base64picture);
            Image source = new Image
            {
                Source = ImageSource.FromStream(() => new MemoryStream(imageBytes))
            };
            return source;
        }

        /// <summary>
        /// A converter function that converts binding sting(base64 encoded array) to an image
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
                    var imageBytes = System.Convert.FromBase64String(value.ToString());
                    Image source = new Image
                    {
                        Source = ImageSource.FromStream(() => new MemoryStream(imageBytes))
                    };
                    // Only the ImageSource is returned; the Image wrapper exists just to build it.
                    return source.Source;
                }
                else
                {
                    // Null and undecodable input both fall back to the same placeholder file name.
                    return "Avatar_icon.png";
                }
            }
            catch (Exception ex)
            {
                return "Avatar_icon.png";
            }

        }
        /// <summary>
        /// Back Converter
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way; always the placeholder, never the original string.
            return "Avatar_icon.png";
        }
    }
}
