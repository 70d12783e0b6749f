// Stand-in for the Android namespaces the app's platform files name (Xamarin.Android's runtime, context, activity and toast).
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Xamarin.Android fixes the resource ids of referenced libraries here; this app's ids are constants already.
        public static void UpdateIdValues() { }
    }
}

namespace Android.Content
{
    public class Context { }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified, Landscape, Portrait }
}

namespace Android.App
{
    public static class Application
    {
        public static Android.Content.Context Context { get; } = new Android.Content.Context();
    }

    public class Activity : Android.Content.Context
    {
        public bool IsFinishing { get; private set; }
        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }
        public event EventHandler Finished;
        // Closes the app's task: the device ends the app.
        public void FinishAffinity() { IsFinishing = true; Finished?.Invoke(this, EventArgs.Empty); }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    // A toast is a short text over the screen for two (short) or three and a half (long) seconds.
    public class Toast
    {
        public static readonly List<Toast> Shown = new List<Toast>();
        public string Text { get; private set; }
        public DateTime Until { get; private set; }
        ToastLength length;

        public static Toast MakeText(Android.Content.Context context, string text, ToastLength duration) => new Toast { Text = text, length = duration };

        public void Show()
        {
            Until = DateTime.UtcNow.AddSeconds(length == ToastLength.Long ? 3.5 : 2);
            lock (Shown) Shown.Add(this);
        }
    }
}
