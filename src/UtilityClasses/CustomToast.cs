using Android.Widget;

namespace ZenraVel.UtilityClasses
{
    // The app's toast: a short text over the screen.
    public static class CustomToast
    {
        public static void ShortMessage(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Short).Show();
        }

        public static void LongMessage(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long).Show();
        }
    }
}
