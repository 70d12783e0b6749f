/*
 * Builds in code the cell template for one table-theme item: a padded grid with the theme image,
 * an overlay image stacked on top of it, and a name label below. Each view binds to a property of
 * the item given as the cell's binding context (TableImage, ImageOpacity2, TableDisplayName), so
 * the template shows whatever those properties hold.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.Profile
{
    public partial class ThemeSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        DataTemplate CreateTableItemTemplate()
        {
            // The factory lambda runs for each cell created, so every item gets its own grid and
            // views.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Rows use fixed heights: 2.5 padding, 10 spacer, 130 image, 30 name and 2.5
                // padding, for 175 in total.
                grid.RowDefinitions.Add(new RowDefinition { Height = 2.5 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 10 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 130 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 30 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 2.5 });
                // Star widths are proportional: 2.5 + 75 + 20 + 2.5 = 100, so the two middle
                // columns that the content spans take 95% of the width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });

                var tableImage = new Image
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    Margin = new Thickness(10)
                };
                tableImage.SetBinding(Image.SourceProperty, "TableImage");
                Grid.SetRow(tableImage, 2);
                Grid.SetColumn(tableImage, 1);
                Grid.SetColumnSpan(tableImage, 2);
                grid.Children.Add(tableImage);

                // It is added after tableImage in the same row and columns, so it is drawn over
                // the theme image.
                var selectedImage = new Image
                {
                    Source = "SelectedTableTheme",
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit
                };
                // Its visibility follows the item's ImageOpacity2 value, which decides whether the
                // overlay shows.
                selectedImage.SetBinding(VisualElement.IsVisibleProperty, "ImageOpacity2");
                Grid.SetRow(selectedImage, 2);
                Grid.SetColumn(selectedImage, 1);
                Grid.SetColumnSpan(selectedImage, 2);
                grid.Children.Add(selectedImage);

                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = Color.FromHex("#F7C639"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 13,
                    Margin = new Thickness(0, 0, 0, 10)
                };
                nameLabel.SetBinding(Label.TextProperty, "TableDisplayName");
                Grid.SetRow(nameLabel, 3);
                Grid.SetColumn(nameLabel, 1);
                Grid.SetColumnSpan(nameLabel, 2);
                grid.Children.Add(nameLabel);

                return grid;
            });
        }
    }
}
