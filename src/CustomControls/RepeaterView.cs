/*
 * Rebuilds all of its children whenever the source, the template or the column count gets a new
 * value, because each of the three property-changed callbacks calls Fill. Fill splits the items
 * into horizontal lines of the column count and creates one view per item from the template, bound
 * to that item.
 */
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace ZenraVel.CustomControls
{
    // Repeats its item template for each item of its source, NoOfColumns items to a line.
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null, propertyChanged: (b, o, n) => ((RepeaterView)b).Fill());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null, propertyChanged: (b, o, n) => ((RepeaterView)b).Fill());
        /// <summary>
        /// The column count is kept as a string and parsed in Fill. There is no CLR wrapper, so it
        /// is set through the bindable property; the default is "1".
        /// </summary>
        public static readonly BindableProperty NoOfColumnsProperty = BindableProperty.Create("NoOfColumns", typeof(string), typeof(RepeaterView), "1", propertyChanged: (b, o, n) => ((RepeaterView)b).Fill());
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        void Fill()
        {
            // Clearing first means that a null source or template leaves the repeater empty rather
            // than showing the old views.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null) return;
            // Text that does not parse, zero or a negative number falls back to one column; "3"
            // gives three.
            int columns = int.TryParse((string)GetValue(NoOfColumnsProperty), out var c) && c > 0 ? c : 1;
            var items = ItemsSource.Cast<object>().ToList();
            // With 7 items and 3 columns, lines start at 0, 3 and 6 and hold 3, 3 and 1 items.
            for (int i = 0; i < items.Count; i += columns)
            {
                var line = new StackLayout { Orientation = StackOrientation.Horizontal };
                foreach (var item in items.Skip(i).Take(columns))
                {
                    // The cast expects the template's content to be a View.
                    var view = (View)ItemTemplate.CreateContent();
                    view.BindingContext = item;
                    line.Children.Add(view);
                }
                Children.Add(line);
            }
        }
    }
}
