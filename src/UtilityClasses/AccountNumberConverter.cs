using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    // An account number shown with all but its last four digits hidden.
    public class AccountNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string number = value as string ?? "";
            return number.Length <= 4 ? number : new string('X', number.Length - 4) + number.Substring(number.Length - 4);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }
}
