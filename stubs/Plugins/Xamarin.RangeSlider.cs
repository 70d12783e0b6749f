// Stand-in for the Xamarin.RangeSlider package: a slider with a lower and an upper thumb on a min..max bar, in steps.
using System;
using Xamarin.Forms;

namespace Xamarin.RangeSlider.Forms
{
    public class RangeSlider : View
    {
        public static readonly BindableProperty MinimumValueProperty = BindableProperty.Create(nameof(MinimumValue), typeof(float), typeof(RangeSlider), 0f);
        public static readonly BindableProperty MaximumValueProperty = BindableProperty.Create(nameof(MaximumValue), typeof(float), typeof(RangeSlider), 1f);
        public static readonly BindableProperty LowerValueProperty = BindableProperty.Create(nameof(LowerValue), typeof(float), typeof(RangeSlider), 0f,
            propertyChanged: (b, o, n) => ((RangeSlider)b).LowerValueChanged?.Invoke(b, EventArgs.Empty));
        public static readonly BindableProperty UpperValueProperty = BindableProperty.Create(nameof(UpperValue), typeof(float), typeof(RangeSlider), 1f,
            propertyChanged: (b, o, n) => ((RangeSlider)b).UpperValueChanged?.Invoke(b, EventArgs.Empty));
        public static readonly BindableProperty StepValueProperty = BindableProperty.Create(nameof(StepValue), typeof(float), typeof(RangeSlider), 0f);

        public float MinimumValue { get => (float)GetValue(MinimumValueProperty); set => SetValue(MinimumValueProperty, value); }
        public float MaximumValue { get => (float)GetValue(MaximumValueProperty); set => SetValue(MaximumValueProperty, value); }
        public float LowerValue { get => (float)GetValue(LowerValueProperty); set => SetValue(LowerValueProperty, value); }
        public float UpperValue { get => (float)GetValue(UpperValueProperty); set => SetValue(UpperValueProperty, value); }
        public float StepValue { get => (float)GetValue(StepValueProperty); set => SetValue(StepValueProperty, value); }
        /// <summary>
        /// Nothing here reads StepValueContinuously, the thumb and text flags or BarHeight, and the
        /// drag methods below snap whenever StepValue is positive; in the package these settings
        /// change when snapping happens and how the thumbs, labels and bar are shown.
        /// </summary>
        public bool StepValueContinuously { get; set; }
        public bool MinThumbHidden { get; set; }
        public bool MaxThumbHidden { get; set; }
        public bool MinThumbTextHidden { get; set; }
        public bool MaxThumbTextHidden { get; set; }
        public bool ShowTextAboveThumbs { get; set; }
        public double BarHeight { get; set; }

        // The lower thumb's place on the bar, 0..1.
        public double NormalizedValue
        {
            get => MaximumValue > MinimumValue ? (LowerValue - MinimumValue) / (MaximumValue - MinimumValue) : 0;
            set => LowerValue = (float)(MinimumValue + value * (MaximumValue - MinimumValue));
        }

        public event EventHandler LowerValueChanged;
        public event EventHandler UpperValueChanged;

        // The user drags the upper thumb: it stays between the lower thumb and the maximum, on a step.
        public void DragUpperThumb(double value)
        {
            double v = Math.Max(LowerValue, Math.Min(MaximumValue, value));
            if (StepValue > 0 && v < MaximumValue)
                v = MinimumValue + Math.Round((v - MinimumValue) / StepValue) * StepValue;
            UpperValue = (float)Math.Min(MaximumValue, v);
        }

        // The user drags the lower thumb: it stays between the minimum and the upper thumb, on a step.
        public void DragLowerThumb(double value)
        {
            double v = Math.Max(MinimumValue, Math.Min(UpperValue, value));
            if (StepValue > 0 && v < UpperValue)
                v = MinimumValue + Math.Round((v - MinimumValue) / StepValue) * StepValue;
            LowerValue = (float)Math.Min(UpperValue, v);
        }
    }
}
