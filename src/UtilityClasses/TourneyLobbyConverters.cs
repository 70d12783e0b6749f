using System;
using System.Globalization;
using Xamarin.Forms;
using ZenraVel.Models;

namespace ZenraVel.UtilityClasses
{
    // Rebuys or add-ons a tournament offers (a count): their icon shows when there are any.
    public class ConvertTourmentRImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => System.Convert.ToInt32(value ?? 0) > 0;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    // A tournament row: the late-registration icon while it takes late registrations.
    public class ConvertTourmentLateImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is TournamentInfo t && t.IsLateReg ? AnimationCLS.Image_LateReg : null;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    // IsSTT: a sit-and-go starts when it is full, so only a scheduled tournament shows its start time.
    public class StartTimeVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
