// Stand-in for XamForms.Controls.Calendar: a month of days; tapping a day selects it and raises DateClicked, the arrows change the month.
using System;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class DateTimeEventArgs : EventArgs
    {
        public DateTime DateTime { get; set; }
    }

    public class Calendar : ContentView
    {
        public event EventHandler<DateTimeEventArgs> DateClicked;
        /// <summary>
        /// Nothing is drawn until StartDate or SelectedDate is set; the control shows the current
        /// month at once.
        /// </summary>
        DateTime startDate = DateTime.Today;
        DateTime? selectedDate;
        /// <summary>
        /// Plain properties, not bindable as in the control, read only at the next Draw; the
        /// border, disabled and outside-month ones are never used.
        /// </summary>
        public Color DatesBackgroundColor { get; set; }
        public Color DatesTextColor { get; set; } = Color.Black;
        public double DatesFontSize { get; set; } = 14;
        public int BorderWidth { get; set; }
        public Color BorderColor { get; set; }
        public Color WeekdaysTextColor { get; set; } = Color.Black;
        public Color WeekdaysBackgroundColor { get; set; }
        public double WeekdaysFontSize { get; set; } = 14;
        public Color DatesBackgroundColorOutsideMonth { get; set; }
        public Color DatesTextColorOutsideMonth { get; set; }
        public Color TitleLabelTextColor { get; set; } = Color.Black;
        public double TitleLabelFontSize { get; set; } = 16;
        public double SelectedFontSize { get; set; } = 14;
        public int SelectedBorderWidth { get; set; }
        public Color SelectedBorderColor { get; set; }
        public Color SelectedTextColor { get; set; } = Color.Blue;
        public Color TitleLeftArrowTextColor { get; set; }
        public Color TitleRightArrowTextColor { get; set; }
        public bool DisableDatesLimitToMaxMinRange { get; set; }
        public Color DisabledBackgroundColor { get; set; }
        public int DisabledBorderWidth { get; set; }
        public Color DisabledBorderColor { get; set; }
        public double DisabledFontSize { get; set; }
        public Color DisabledTextColor { get; set; }

        // The month shown.
        public DateTime StartDate { get => startDate; set { startDate = new DateTime(value.Year, value.Month, 1); Draw(); } }
        public DateTime? SelectedDate { get => selectedDate; set { selectedDate = value; Draw(); } }

        static Label Tappable(string text, Color color, double size, Action tapped)
        {
            var label = new Label { Text = text, TextColor = color, FontSize = size, HorizontalTextAlignment = TextAlignment.Center };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => tapped();
            label.GestureRecognizers.Add(tap);
            return label;
        }

        void Draw()
        {
            var grid = new Grid { BackgroundColor = DatesBackgroundColor };
            grid.Children.Add(Tappable("<", TitleLeftArrowTextColor, TitleLabelFontSize, () => StartDate = startDate.AddMonths(-1)), 0, 0);
            var title = new Label { Text = startDate.ToString("MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture), TextColor = TitleLabelTextColor, FontSize = TitleLabelFontSize, HorizontalTextAlignment = TextAlignment.Center };
            grid.Children.Add(title, 1, 0);
            Grid.SetColumnSpan(title, 5);
            grid.Children.Add(Tappable(">", TitleRightArrowTextColor, TitleLabelFontSize, () => StartDate = startDate.AddMonths(1)), 6, 0);
            for (int d = 0; d < 7; d++)
                grid.Children.Add(new Label { Text = ((DayOfWeek)d).ToString().Substring(0, 2), TextColor = WeekdaysTextColor, FontSize = WeekdaysFontSize, BackgroundColor = WeekdaysBackgroundColor }, d, 1);
            int offset = (int)startDate.DayOfWeek;
            // Only the month's own days are drawn, Sunday first; the control also fills its grid
            // with days of the months around it.
            for (var day = startDate; day.Month == startDate.Month; day = day.AddDays(1))
            {
                var date = day;
                bool selected = date == selectedDate?.Date;
                grid.Children.Add(Tappable(date.Day.ToString(), selected ? SelectedTextColor : DatesTextColor, selected ? SelectedFontSize : DatesFontSize, () =>
                {
                    SelectedDate = date;
                    DateClicked?.Invoke(this, new DateTimeEventArgs { DateTime = date });
                }), (offset + date.Day - 1) % 7, 2 + (offset + date.Day - 1) / 7);
            }
            Content = grid;
        }
    }
}
