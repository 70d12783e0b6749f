namespace ZenraVel.UtilityClasses
{
    // The table's range slider (the bet bar).
    public class CSTRangeSliderCommon : Xamarin.RangeSlider.Forms.RangeSlider
    {
    }
}
