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

        // A page's toast (Xamarin.CommunityToolkit's DisplayToastAsync): long from 3 s on.
        public static System.Threading.Tasks.Task DisplayToastAsync(this Xamarin.Forms.Page page, string message, int durationMilliseconds = 3000)
        {
            Toast.MakeText(Android.App.Application.Context, message, durationMilliseconds >= 3000 ? ToastLength.Long : ToastLength.Short).Show();
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
