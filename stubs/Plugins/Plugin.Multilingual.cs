// Stand-in for the Plugin.Multilingual package: the app's current culture (kept for the app; the setting thread's UI culture follows it).
using System.Globalization;

namespace Plugin.Multilingual
{
    public interface IMultilingual
    {
        CultureInfo CurrentCultureInfo { get; set; }
    }

    public static class CrossMultilingual
    {
        public static IMultilingual Current { get; } = new MultilingualImplementation();

        sealed class MultilingualImplementation : IMultilingual
        {
            CultureInfo currentCultureInfo = CultureInfo.InstalledUICulture;

            public CultureInfo CurrentCultureInfo
            {
                get => currentCultureInfo;
                set => CultureInfo.CurrentUICulture = currentCultureInfo = value;
            }
        }
    }
}
