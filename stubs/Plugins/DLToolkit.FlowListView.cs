// Stand-in for the DLToolkit.Forms.Controls.FlowListView package: a list that shows its items FlowColumnCount to a row, each from FlowColumnTemplate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        IEnumerable items;
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1);
        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView));
        public int FlowColumnCount { get => (int)GetValue(FlowColumnCountProperty); set => SetValue(FlowColumnCountProperty, value); }
        public DataTemplate FlowColumnTemplate { get => (DataTemplate)GetValue(FlowColumnTemplateProperty); set => SetValue(FlowColumnTemplateProperty, value); }
        public IEnumerable FlowItemsSource { get => ItemsSource; set => ItemsSource = value; }
        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;

        // Scrolls to the row of an item (the screen shows every row, so it has nothing to move).
        public void FlowScrollTo(object item, ScrollToPosition position, bool animated) => ScrollTo(item, position, animated);

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() =>
            {
                var cell = new ViewCell();
                cell.BindingContextChanged += (s, e) => cell.View = Row(cell.BindingContext as List<object>);
                return cell;
            });
        }

        public new IEnumerable ItemsSource
        {
            get => items;
            set
            {
                items = value;
                base.ItemsSource = value?.Cast<object>().Select((item, i) => new { item, i }).GroupBy(p => p.i / FlowColumnCount)
                    .Select(g => g.Select(p => p.item).ToList()).ToList();
            }
        }

        // One row: a column per item; a touch anywhere on an item taps it (except on a view with a tap of its own).
        View Row(List<object> row)
        {
            var grid = new Grid();
            for (int i = 0; row != null && i < row.Count; i++)
            {
                var item = row[i];
                var content = FlowColumnTemplate.CreateContent();
                var column = content as View ?? ((ViewCell)content).View; // a cell template gives its view
                column.BindingContext = item;
                Grid.SetColumn(column, i);
                foreach (var v in column.LogicalChildren.OfType<View>().Append(column).Where(v => !v.GestureRecognizers.Any())) // a view's own tap takes its touch
                {
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (s, e) => FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(row, item));
                    v.GestureRecognizers.Add(tap);
                }
                grid.Children.Add(column);
            }
            return grid;
        }
    }
}
