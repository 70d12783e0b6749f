/*
 * Shows server UTC times in the device's time zone, formatted with the binding's string parameter,
 * or with EventForamt when there is none.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    public static class DateTimeFormatParameter
    {
        public static string EventForamt = "dd MMM HH:mm";
    }

    // A UTC date from the server in the device's time, in the format given as parameter.
    public class UTCDateTimeToDeviceDateTimeConverterClubMTT : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // AssumeUniversal reads text without an offset as UTC. A null value or text that will
            // not parse is returned unchanged.
            if (value == null || !DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime utc))
                return value;
            // For example, 18:30 UTC on a device at UTC+5:30 shows as 00:00. The invariant culture
            // keeps month names in English.
            return utc.ToLocalTime().ToString(parameter as string ?? DateTimeFormatParameter.EventForamt, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
