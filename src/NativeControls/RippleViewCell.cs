using Xamarin.Forms;

namespace ZenraVel.NativeControls
{
    // A list row that ripples when touched (a ViewCell drawn natively on the phone).
    public class RippleViewCell : ViewCell
    {
    }
}
