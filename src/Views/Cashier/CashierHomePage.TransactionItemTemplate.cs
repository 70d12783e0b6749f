/*
 * Builds the row template for a list of transactions. Each row is a four-column grid that shows a
 * transaction's type, amount, date and reference. Each label is bound by property name to the
 * row's data item. A divider line runs along the bottom of the row. The date passes through a
 * value converter that is found by key in the page's resources, or else in the application's
 * resources.
 */
using ZenraVel.LanguageHelpers;
using ZenraVel.Models;
using ZenraVel.Models.Lobby;
using ZenraVel.Services;
using ZenraVel.UtilityClasses;
using ZenraVel.Views.CommonPages;
using ZenraVel.Views.Login;
using ZenraVel.Views.Login.NoAccount;
using ZenraVel.Views.Menu;
using ZenraVel.Views.Menu.SubViews;
using Microcharts;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Cashier {
    public partial class CashierHomePage : ContentPage {

        /// <summary>
        /// The converter is looked up once, outside the factory, so every row shares it. If the key
        /// is not found, it is null and the date binding formats the raw value.
        /// </summary>
        private DataTemplate CreateTransactionItemTemplate() {
            IValueConverter dateConverter = FindConverter("utcdateTimeToDateConverter");

            // The factory runs once for each row it creates, so every row gets its own grid and
            // labels.
            return new DataTemplate(() => {
                // The 60-unit column is fixed. The three star columns split the rest 20:20:35. For
                // example, with 335 units across, the remaining 275 gives about 73, 73 and 128.
                var grid = new Grid {
                    Margin = new Thickness(2d),
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(20d, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(20d, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(60d, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(35d, GridUnitType.Star) }
                    },
                    RowDefinitions = {
                        new RowDefinition { Height = new GridLength(55d, GridUnitType.Star) }
                    }
                };

                var typeLabel = new Label {
                    FontSize = 11d,
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(typeLabel, 0);
                typeLabel.SetBinding(Label.TextProperty, "TYPE");
                grid.Children.Add(typeLabel);

                var amountLabel = new Label {
                    TextColor = Color.White,
                    FontSize = 11d,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(amountLabel, 0);
                Grid.SetColumn(amountLabel, 1);
                // The format prints two decimals, so 12.5 shows as "12.50".
                amountLabel.SetBinding(Label.TextProperty, "Amount", stringFormat: "{0:0.00}");
                grid.Children.Add(amountLabel);

                var dateLabel = new Label {
                    FontSize = 10d,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(dateLabel, 2);
                // The backslash makes the colon a literal character rather than the culture's time
                // separator. The format only applies if the converter yields a date value.
                dateLabel.SetBinding(Label.TextProperty, "DATE", converter: dateConverter, stringFormat: "{0:MMM dd, yyyy - hh\\:mm tt}");
                grid.Children.Add(dateLabel);

                // MaxLines caps a long reference at three wrapped lines, which keeps rows from
                // growing taller.
                var referenceLabel = new Label {
                    FontSize = 10d,
                    TextColor = Color.White,
                    MaxLines = 3,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(referenceLabel, 3);
                referenceLabel.SetBinding(Label.TextProperty, "REFERENCE");
                grid.Children.Add(referenceLabel);

                var divider = new BoxView {
                    HeightRequest = 1d,
                    Opacity = 0.7,
                    BackgroundColor = Color.DarkSlateGray,
                    VerticalOptions = LayoutOptions.End
                };
                // No row is set, so the divider sits in row 0 across all four columns.
                // VerticalOptions.End draws it over the bottom edge of the cells.
                Grid.SetColumnSpan(divider, 4);
                grid.Children.Add(divider);

                return grid;
            });
        }

        /// <summary>
        /// Page resources take precedence. If the page has the key but its value is not a
        /// converter, this returns null without checking the application's resources.
        /// </summary>
        private IValueConverter FindConverter(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value)) {
                return value as IValueConverter;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value as IValueConverter;
            }
            return null;
        }
    }
}
