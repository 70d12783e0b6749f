using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    /// <summary>
    /// A binding string to image converter for Club.
    /// Return the default picture if the string is null.
    /// </summary>
    public class BinaryStringToImageConverterForClub : IValueConverter
    {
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
            // A null or empty string gives the default club picture.
            if (value != null && value.ToString().Length > 0)
            {
                byte[] imageBytes;
                try
                {
                    // Text that isn't valid base64 gives the default picture instead of throwing
                    // into the binding.
                    imageBytes = System.Convert.FromBase64String(value.ToString());
                }
                catch (FormatException)
                {
                    return "ClubImage.png";
                }
                // The Image only holds the source. The bytes are decoded once, and each read of
                // the stream gets a new MemoryStream over them.
                Image source = new Image
                {
                    Source = ImageSource.FromStream(() => new MemoryStream(imageBytes))
                };
                return source.Source;
            }
            else
            {
                return "ClubImage.png";
            }
        }
        /// <summary>
        /// Back Converter
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back yields no data, only the default picture's name.
            return "ClubImage.png";
        }

    }

}
