namespace ZenraVel.UtilityClasses
{
    // Which table popup is open and what it shows; a popup clears it when it closes.
    public static class PopUpCLS
    {
        public static bool IsPopup;
        public static string ShowData = "";
    }
}
