/*
 * Android's ISharedClass, registered with DependencyService: it sets the current activity's
 * requested orientation to landscape, where it stays until something sets it again.
 */
using Android.Content.PM;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using ZenraVel.Models;

[assembly: Dependency(typeof(ZenraVel.Droid.SharedClass))]
namespace ZenraVel.Droid
{
    public class SharedClass : ISharedClass
    {
        public void SetOrientationLandscape()
        {
            CrossCurrentActivity.Current.Activity.RequestedOrientation = ScreenOrientation.Landscape;
        }
    }
}
