using Xamarin.Forms;

namespace ZenraVel.UtilityClasses
{
    // The images the screens share.
    public static class AnimationCLS
    {
        public static ImageSource HomeLobbyBG = "HomeLobbyBG";
        public static ImageSource Icon_PopupBackground = "Icon_PopupBackground";
        public static ImageSource Icon_PopupHeader = "Icon_PopupHeader";
        public static ImageSource Icon_PopupPageClose = "Icon_PopupPageClose";
        public static ImageSource Icon_PopupFooter = "Icon_PopupFooter";
    }
}
