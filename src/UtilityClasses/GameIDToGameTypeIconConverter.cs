/*
 * Maps a table's GameID to a game name and lets ConverterDict2Img turn that name into the icon;
 * the binding works one way only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    // A table's GameID as its game type's icon (through the game's name, as ConverterDict2Img shows it).
    public class GameIDToGameTypeIconConverter : IValueConverter
    {
        /// <summary>
        /// Several GameIDs share a name; for example, "1" and "13" both give "NLH".
        /// </summary>
        static readonly Dictionary<string, string> GameNames = new Dictionary<string, string>
        {
            { "1", "NLH" }, { "13", "NLH" }, { "2", "PLO" }, { "14", "PLO" }, { "3", "HILO" }, { "18", "PLO5" }, { "19", "PLO5" }, { "21", "PLO5" },
            { "23", "PLO6" }, { "24", "PLO6" }, { "25", "PLO7" }, { "26", "PLO7" }
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A GameID that is not in the table leaves name null, and that null is what
            // ConverterDict2Img receives.
            GameNames.TryGetValue(System.Convert.ToString(value) ?? "", out string name);
            return new ConverterDict2Img().Convert(name, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
