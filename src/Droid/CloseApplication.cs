/*
 * Android's ICloseApplication, registered with DependencyService: it finishes the current activity
 * and the activities below it that share its affinity.
 */
using Plugin.CurrentActivity;
using Xamarin.Forms;
using ZenraVel.Models;

[assembly: Dependency(typeof(ZenraVel.Droid.CloseApplication))]
namespace ZenraVel.Droid
{
    public class CloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            CrossCurrentActivity.Current.Activity.FinishAffinity();
        }
    }
}
