/*
 * Builds in code the list cell that shows one round of a player's hand history in this popup page.
 * CreateHandHistoryCell lays out a two-row grid. Row 0 is a header with the round status, five
 * card images, a hand-strength label and an amount. Row 1 is a repeater that lists the round's
 * actions, each drawn by CreateHandActionCell. Each control gets its data by binding to the cell's
 * binding context (GameStatus, ActionValues, ActionAmount, GHH), through converters that
 * FindResourceConverter looks up by key.
 */
using ZenraVel.CustomControls;
using ZenraVel.NativeControls;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        /// <summary>
        /// Looks in the page's own resources first and falls back to the application-wide
        /// dictionary. A key missing from both ends in the application indexer's
        /// KeyNotFoundException, and a resource that isn't a converter fails the cast.
        /// </summary>
        private IValueConverter FindResourceConverter(string key)
        {
            // The null check covers a page that defines no resources of its own.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (IValueConverter)value;
            return (IValueConverter)Application.Current.Resources[key];
        }

        /// <summary>
        /// Makes one 30x35 card image in row 0 of the given column. Every image binds to the same
        /// ActionValues value, and the converter parameter picks which card to show. For example,
        /// column 6 with "3" asks HHFaceCards for the fourth card.
        /// </summary>
        private Image CreateFaceCardImage(int column, string cardIndex, LayoutOptions horizontalOptions)
        {
            var image = new Image
            {
                HeightRequest = 35d,
                WidthRequest = 30d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = horizontalOptions
            };
            Grid.SetRow(image, 0);
            Grid.SetColumn(image, column);
            image.SetBinding(Image.SourceProperty, new Binding("ActionValues", converter: FindResourceConverter("HHFaceCards"), converterParameter: cardIndex));
            return image;
        }

        /// <summary>
        /// Returns a new cell, grid and set of bindings on every call, so no controls are shared
        /// between rows.
        /// </summary>
        private NativeViewCell CreateHandHistoryCell()
        {
            var cell = new NativeViewCell();

            var grid = new Grid
            {
                Padding = new Thickness(0d),
                ColumnSpacing = 0d,
                RowSpacing = 0d
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // There are twelve columns, and their star weights add up to 100, so each weight is a
            // percentage of the width. Columns 0 and 11 are 1% edges. Columns 5 and 7 are 1% gaps
            // that separate the fourth and fifth cards (columns 6 and 8) from the first three
            // (columns 2 to 4).
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Actions of the round
            var actionsView = new RepeaterView();
            Grid.SetRow(actionsView, 1);
            Grid.SetColumn(actionsView, 1);
            // Spans columns 1 to 11, the same width as the header background, so the action list
            // lines up under it.
            Grid.SetColumnSpan(actionsView, 11);
            actionsView.SetBinding(RepeaterView.ItemsSourceProperty, new Binding("GHH"));
            // The repeater takes its column count as a string, and "1" stacks the actions
            // vertically.
            actionsView.SetValue(RepeaterView.NoOfColumnsProperty, "1");
            actionsView.IsVisible = true;
            // The DataTemplate calls CreateHandActionCell once for each GHH item.
            actionsView.SetValue(RepeaterView.ItemTemplateProperty, new DataTemplate(CreateHandActionCell));
            grid.Children.Add(actionsView);

            var headerBackground = new BoxView
            {
                BackgroundColor = Color.FromHex("#262632")
            };
            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 1);
            Grid.SetColumnSpan(headerBackground, 11);
            // Visible only when HHHidePreflop, given parameter "0", returns true for GameStatus.
            // The amount label uses the same binding, so the two appear and disappear together. It
            // is added before the header labels so that they draw on top of it.
            headerBackground.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameStatus", converter: FindResourceConverter("HHHidePreflop"), converterParameter: "0"));
            grid.Children.Add(headerBackground);

            var gameStatusLabel = new Label
            {
                IsVisible = true,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                FontSize = 13d,
                Margin = new Thickness(5d, 0d, 0d, 0d)
            };
            Grid.SetRow(gameStatusLabel, 0);
            Grid.SetColumn(gameStatusLabel, 1);
            Grid.SetColumnSpan(gameStatusLabel, 3);
            gameStatusLabel.SetBinding(Label.TextProperty, new Binding("GameStatus", converter: FindResourceConverter("HHGameStatus")));
            grid.Children.Add(gameStatusLabel);

            grid.Children.Add(CreateFaceCardImage(2, "0", LayoutOptions.Center));
            grid.Children.Add(CreateFaceCardImage(3, "1", LayoutOptions.Center));
            grid.Children.Add(CreateFaceCardImage(4, "2", LayoutOptions.Center));
            grid.Children.Add(CreateFaceCardImage(6, "3", LayoutOptions.Start));
            grid.Children.Add(CreateFaceCardImage(8, "4", LayoutOptions.Start));

            var handStrengthLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.FromHex("#F0F01E"),
                FontSize = 10d,
                Margin = new Thickness(5d, 0d, 0d, 0d),
                LineBreakMode = LineBreakMode.CharacterWrap
            };
            Grid.SetRow(handStrengthLabel, 0);
            Grid.SetColumn(handStrengthLabel, 3);
            // Spans columns 3 to 8, so it shares cells with the card images. CharacterWrap lets
            // long text break anywhere within that width.
            Grid.SetColumnSpan(handStrengthLabel, 6);
            handStrengthLabel.SetBinding(Label.TextProperty, new Binding("ActionValues"));
            // The text is the raw ActionValues string. HHHandStrength decides from that same value
            // whether the label shows at all.
            handStrengthLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActionValues", converter: FindResourceConverter("HHHandStrength")));
            grid.Children.Add(handStrengthLabel);

            var amountLabel = new Label
            {
                Margin = new Thickness(0d, 0d, 5d, 0d),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Color.White,
                FontSize = 12d
            };
            Grid.SetRow(amountLabel, 0);
            Grid.SetColumn(amountLabel, 9);
            Grid.SetColumnSpan(amountLabel, 2);
            // The format "0.##" keeps at most two decimals and drops trailing zeros. For example,
            // 12.5 shows as "12.5", 3.456 as "3.46" and 20 as "20".
            amountLabel.SetBinding(Label.TextProperty, new Binding("ActionAmount", stringFormat: "{0:0.##}"));
            amountLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameStatus", converter: FindResourceConverter("HHHidePreflop"), converterParameter: "0"));
            grid.Children.Add(amountLabel);

            // The finished grid becomes the cell's only view.
            cell.View = grid;
            return cell;
        }
    }
}
