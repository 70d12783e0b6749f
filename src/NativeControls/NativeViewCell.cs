using Xamarin.Forms;

namespace ZenraVel.NativeControls
{
    // The list rows' cell (a ViewCell drawn natively on the phone).
    public class NativeViewCell : ViewCell
    {
    }
}
