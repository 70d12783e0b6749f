using Xamarin.Forms;

namespace ZenraVel.NativeControls
{
    // A player's picture (an Image drawn round natively on the phone).
    public class NativeProfileImage : Image
    {
    }
}
