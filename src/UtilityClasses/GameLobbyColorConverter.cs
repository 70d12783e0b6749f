using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    // A lobby row's colour code ("#RRGGBB") as its name colour; white when it has none.
    public class GameLobbyColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null || value.ToString() == "" ? Color.White : Color.FromHex(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
