namespace ZenraVel.Constants
{
    public static class AppEnums
    {
        // The buttons App.AlertPopup shows.
        public enum AlertButtonType
        {
            Ok
        }
    }
}
