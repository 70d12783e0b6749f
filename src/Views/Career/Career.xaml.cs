/*
 * Builds the row template for a list of career sessions: each row is a one-row grid of four
 * centered labels showing a session's start date, id, hand count and balance. The labels bind to
 * properties of whatever item the row displays, and the date and balance colour go through value
 * converters that FindConverter looks up by key. CreateSessionLabel gives every label the same
 * alignment and places it in the row's single grid row.
 */
using ZenraVel.LanguageHelpers;
using ZenraVel.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using ZenraVel.NativeControls;
using Rg.Plugins.Popup.Services;
using ZenraVel.ViewModels;
using SkiaSharp;
namespace ZenraVel.Views.Career
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Career : ContentPage
    {
        private DataTemplate CreateSessionTemplate()
        {
            // The lambda runs each time a new cell is created, so every row gets its own grid and
            // labels rather than sharing one set.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Padding = new Thickness(0)
                };
                // Four equal star weights split the width evenly; at 400 units wide each column
                // gets 100.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                // The single row has a fixed height of 35 units and does not size to its content.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });

                var dateLabel = CreateSessionLabel(0, 12);
                // The "Date" parameter is passed to the converter along with StartDate.
                dateLabel.SetBinding(Label.TextProperty, new Binding("StartDate", converter: FindConverter("ReportDateAndTime"), converterParameter: "Date"));
                dateLabel.TextColor = Color.White;
                grid.Children.Add(dateLabel);

                var sessionLabel = CreateSessionLabel(1, 12);
                sessionLabel.SetBinding(Label.TextProperty, new Binding("Sessionid"));
                sessionLabel.TextColor = Color.White;
                grid.Children.Add(sessionLabel);

                var handsLabel = CreateSessionLabel(2, 14);
                handsLabel.SetBinding(Label.TextProperty, new Binding("HandsCount"));
                handsLabel.TextColor = Color.White;
                grid.Children.Add(handsLabel);

                var balanceLabel = CreateSessionLabel(3, 12);
                // Two decimals are always shown, so a balance of 12.5 appears as "12.50".
                balanceLabel.SetBinding(Label.TextProperty, new Binding("Balance", stringFormat: "{0:0.00}"));
                balanceLabel.SetBinding(Label.TextColorProperty, new Binding("Balance", converter: FindConverter("ReportChipsColor")));
                grid.Children.Add(balanceLabel);

                return new NativeViewCell { View = grid };
            });
        }

        /// <summary>
        /// All labels go in row 0; only the column and font size vary.
        /// </summary>
        private static Label CreateSessionLabel(int column, double fontSize)
        {
            var label = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = fontSize
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            return label;
        }

        private IValueConverter FindConverter(string key)
        {
            // Page resources are checked first, so a page-level converter with the same key takes
            // precedence.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (IValueConverter)value;
            // Falls back to the application dictionary; the cast throws if the stored object is
            // not an IValueConverter.
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
