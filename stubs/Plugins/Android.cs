// Stand-in for the Android namespaces the app's platform files name (Xamarin.Android's runtime).
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Xamarin.Android fixes the resource ids of referenced libraries here; this app's ids are constants already.
        public static void UpdateIdValues() { }
    }
}
