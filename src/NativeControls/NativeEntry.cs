using System.Linq;
using Xamarin.Forms;

namespace ZenraVel.NativeControls
{
    // The app's entry: its renderer draws the background and border as asked; IsOnlyNumbers keeps digits only.
    public class NativeEntry : Entry
    {
        public static readonly BindableProperty IsOnlyNumbersProperty = BindableProperty.Create(nameof(IsOnlyNumbers), typeof(bool), typeof(NativeEntry), false);
        public bool IsOnlyNumbers { get => (bool)GetValue(IsOnlyNumbersProperty); set => SetValue(IsOnlyNumbersProperty, value); }
        public bool IsShowBGC { get; set; }
        public bool IsBorderless { get; set; }
        public bool IsCustomtPassword { get; set; }
        public bool IsLoginPassBG { get; set; }
        public bool IsPlayerEntry { get; set; } // drawn as the table popups' entry

        public NativeEntry()
        {
            TextChanged += (sender, e) =>
            {
                if (IsOnlyNumbers && Text != null && !Text.All(char.IsDigit))
                    Text = new string(Text.Where(char.IsDigit).ToArray());
            };
        }
    }
}
