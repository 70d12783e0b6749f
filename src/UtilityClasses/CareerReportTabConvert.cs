/*
 * Three value converters for a career report tab. The first parses a date string, shifts it by
 * ModCommon.TotalOffsetMinutes and formats it as month/day or hour:minute. The second picks a hex
 * colour from the sign of a number. The third picks an icon name from the global
 * App.objMainUserViewModel.VIPTitle. Each converter catches exceptions and returns a fixed
 * fallback, and ConvertBack returns that same fallback instead of reversing the conversion.
 */
using System;
using Xamarin.Forms;
using System.Globalization;

namespace ZenraVel.UtilityClasses
{

    public class CareerReportTabConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The parameter chooses the output: "Date", "Time", or an empty string for
                // anything else; a null parameter throws here and the outer catch returns an empty
                // string.
                string paramtype = parameter.ToString();
                DateTime val = DateTime.Parse(value.ToString());
                try
                {
                    // AddMinutes throws when the shifted value leaves the DateTime range, so the
                    // catch re-parses the unshifted value. Example: 23:30 with an offset of 60
                    // becomes 0:30 on the next day.
                    val = val.AddMinutes(ModCommon.TotalOffsetMinutes);
                }
                catch (Exception)
                {
                    val = DateTime.Parse(value.ToString());
                }
                if (paramtype == "Date")
                {
                    // Neither part is padded, so the seventh day of March prints as "3/7".
                    return val.Month.ToString() + "/" + val.Day.ToString();
                }
                else if (paramtype == "Time")
                {
                    // Only the minutes are padded: 9:05 prints as "9:05", not "09:05".
                    return val.Hour.ToString() + ":" + val.Minute.ToString("00");
                }
                else
                {
                    return "";
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "";
        }
    }

    public class CareerReportTabChipsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double ch = System.Convert.ToDouble(value);
                // Zero and negative values both get the second colour; a non-numeric value throws
                // and yields white.
                if (ch > 0)
                {
                    return "#479F8A";
                }
                else
                {
                    return "#D45D1E";
                }
            }
            catch (Exception)
            {
                return "#FFFFFF";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "#FFFFFF";
        }
    }

    public class CareerReportTabDetailsImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The bound value is ignored. A null VIPTitle is not equal to "", so it also gives
                // "IconArrow".
                if (App.objMainUserViewModel.VIPTitle != "")
                {
                    return "IconArrow";
                }
                else
                {
                    return "Icon_PasswordTxt";
                }

            }
            catch (Exception)
            {
                return "Icon_PasswordTxt";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "Icon_PasswordTxt";
        }
    }






}
