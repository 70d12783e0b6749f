using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.UtilityClasses
{
    // A star on the rows for VIP players: the item's IsVIP flag, else the signed-in player's VIP title.
    public class VIPStarImgConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object vip = value?.GetType().GetProperty("IsVIP")?.GetValue(value);
            bool isVip = vip != null ? System.Convert.ToBoolean(vip) : !string.IsNullOrEmpty(App.objMainUserViewModel?.VIPTitle);
            return isVip ? "Icon_VIPStar" : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
