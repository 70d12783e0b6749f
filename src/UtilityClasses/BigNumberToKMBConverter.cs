/*
 * Binding converter that formats a number, or a pair written as "a/b", through ModCommon.ToKMB and
 * returns an empty string when the input cannot be parsed.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    class BigNumberToKMBConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
                try
                {
                var valToCoverrt = System.Convert.ToString(value);
                if(valToCoverrt.Contains("/"))
                {
                    // Only the first two parts are used, so "1/2/3" formats just 1 and 2, while
                    // "5/" fails on its empty second part.
                    string[] Splits = valToCoverrt.Split('/');
                    string StringToSend = ModCommon.ToKMB(System.Convert.ToDouble(Splits[0]))+ "/" + ModCommon.ToKMB(System.Convert.ToDouble(Splits[1]));
                    return StringToSend;
                }
                else
                {
                    return ModCommon.ToKMB(System.Convert.ToDouble(valToCoverrt));
                }
                    
            }
            catch (Exception ex)
            {
                // Returning "" lets the bound label show nothing instead of raising an error
                // during binding.
                return "";
            }
            
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
