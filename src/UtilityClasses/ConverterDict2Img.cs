/*
 * Maps a game-type key to an image name through AnimationCLS.ShowGameTypeDict and falls back to
 * the "NLH" entry for unknown keys.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    class ConverterDict2Img : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string key = System.Convert.ToString(value);
            try
            {
                // A missing key throws KeyNotFoundException, which the catch turns into the "NLH"
                // lookup; that lookup is not guarded itself.
                string ret = AnimationCLS.ShowGameTypeDict[key];
                return ret;
            }
            catch (Exception)
            {
                return AnimationCLS.ShowGameTypeDict["NLH"];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return AnimationCLS.ShowGameTypeDict["NLH"];
        }
    }
}
