using Plugin.Settings;
using Xamarin.Forms;
using ZenraVel.Models;

[assembly: Dependency(typeof(ZenraVel.Droid.GPSPermission))]
namespace ZenraVel.Droid
{
    // The phone's location service: on unless the setting "LocationServiceOn" says off; the GPS popup's Allow turns it on.
    public class GPSPermission : IGPSPermission
    {
        public bool IsLocationEnabled()
        {
            return CrossSettings.Current.GetValueOrDefault("LocationServiceOn", true);
        }

        public void EnableGPS()
        {
            CrossSettings.Current.AddOrUpdateValue("LocationServiceOn", true);
        }
    }
}
