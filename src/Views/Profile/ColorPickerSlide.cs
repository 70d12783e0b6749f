/*
 * ColorPickerSlide binds SelectedColor two-way to a view-model property whose path each subclass
 * passes in: dealer, player or winning-text colour. It lays out eight colours two per row; a tap
 * writes that colour through the binding and hides the slide. FontSizeSlide binds a slider to
 * ChatFontSize and raises FontSizeCommand with each new value.
 */
using System.Linq;
using Xamarin.Forms;

namespace ZenraVel.Views.Profile
{
    public delegate void FontSizeCommandDelegate(double size);

    // A slide of colours: a tap sets the bound colour (of the chat settings) and closes the slide.
    public class ColorPickerSlide : ContentView
    {
        /// <summary>
        /// TwoWay by default, so a tap writes back to the bound property; the default is white.
        /// </summary>
        public static readonly BindableProperty SelectedColorProperty = BindableProperty.Create(nameof(SelectedColor), typeof(Color), typeof(ColorPickerSlide), Color.White, BindingMode.TwoWay);
        public Color SelectedColor { get => (Color)GetValue(SelectedColorProperty); set => SetValue(SelectedColorProperty, value); }

        public ColorPickerSlide(string path)
        {
            IsVisible = false;
            // The path is resolved against the BindingContext the slide inherits from its parent.
            this.SetBinding(SelectedColorProperty, path);
            var grid = new Grid { BackgroundColor = Color.FromHex("#191919"), Padding = new Thickness(5), RowSpacing = 5, ColumnSpacing = 5 };
            var colors = new[] { "White:#FFFFFF", "Gold:#F7C639", "Green:#2ECC71", "Red:#E74C3C", "Blue:#3498DB", "Orange:#F39C12", "Pink:#FF69B4", "Aqua:#1ABC9C" };
            // Each entry is split into name and hex. The index places it in the grid: row i / 2,
            // column i % 2, so i = 5 goes to row 2, column 1.
            foreach (var (c, i) in colors.Select((c, i) => (c.Split(':'), i)))
            {
                var box = new BoxView { StyleId = c[0], BackgroundColor = Color.FromHex(c[1]) };
                Grid.SetRow(box, i / 2);
                Grid.SetColumn(box, i % 2);
                var tap = new TapGestureRecognizer();
                // Each box is captured per iteration, so a tap sets that box's own colour.
                tap.Tapped += (s, e) => { SelectedColor = box.BackgroundColor; IsVisible = false; };
                box.GestureRecognizers.Add(tap);
                grid.Children.Add(box);
            }
            Content = grid;
        }
    }

    public class DealerColorPicker : ColorPickerSlide { public DealerColorPicker() : base("SelectedDealerColor") { } }
    public class PlayerColorPicker : ColorPickerSlide { public PlayerColorPicker() : base("SelectedPlayerColor") { } }
    public class WinningTextColorPicker : ColorPickerSlide { public WinningTextColorPicker() : base("SelectedWinningTextColor") { } }

    // A slide with the chat's font size.
    public class FontSizeSlide : ContentView
    {
        public event FontSizeCommandDelegate FontSizeCommand;

        public FontSizeSlide()
        {
            IsVisible = false;
            // The range is 10 to 24, starting at 14; the binding then replaces the start value,
            // and the Slider clamps bound values outside the range.
            var slider = new Slider(10, 24, 14) { StyleId = "ChatFontSize" };
            slider.SetBinding(Slider.ValueProperty, "ChatFontSize");
            // Raised on every change, including changes that come from the binding.
            slider.ValueChanged += (s, e) => FontSizeCommand?.Invoke(e.NewValue);
            Content = slider;
        }
    }
}
