using Xamarin.Forms;

namespace ZenraVel.NativeControls
{
    // A label drawn by the phone's own text view.
    public class NativeLabel : Label
    {
    }
}
