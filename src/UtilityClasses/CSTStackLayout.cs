using System;
using System.Linq;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    // The tab bar's row of open tables: one ItemContent cell per table in ModCommon.ActiveGameList, rebuilt on "UpdateTopCards".
    public class CSTStackLayout : StackLayout
    {
        public DataTemplate ItemContent { get; set; }

        public CSTStackLayout()
        {
            Orientation = StackOrientation.Horizontal;
        }

        public void CreateMessaginCenter()
        {
            MessagingCenter.Subscribe<App>(this, "UpdateTopCards", (sender) =>
            {
                try
                {
                    Children.Clear();
                    foreach (var ObjPlayerCards in ModCommon.ActiveGameList.Values.Select(x => x.ObjPlayerCards).ToList())
                    {
                        View ObjView = ((ViewCell)ItemContent.CreateContent()).View;
                        ObjView.BindingContext = ObjPlayerCards;
                        Children.Add(ObjView);
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error CSTStackLayout UpdateTopCards " + ex.Message);
                }
            });
        }
    }

    // A tab's mini card shows only when the table has dealt me that card.
    public class MultiTableCardConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !string.IsNullOrEmpty(value as string);
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new NotSupportedException();
    }
}
