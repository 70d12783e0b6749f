// Stand-in for the Xamarin.Essentials package: the installed app's version and settings page, the phone's position, browser and clipboard.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class AppInfo
    {
        // The installed app's version (the package's versionName): the device setting ZENRAVEL_APP_VERSION, else this build's.
        public static string VersionString => Environment.GetEnvironmentVariable("ZENRAVEL_APP_VERSION") ?? "2.7.7.0";

        // The app's page of the phone's settings, where its location permission is switched (setting "LocationPermission").
        public static void ShowSettingsUI() =>
            Xamarin.Forms.Application.Current.MainPage.DisplayAlert("App info", "Location permission", "Allow", "Deny")
                .ContinueWith(t => Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("LocationPermission", t.Result ? "Granted" : "Denied"));
    }

    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout) { DesiredAccuracy = accuracy; Timeout = timeout; }
        public GeolocationAccuracy DesiredAccuracy { get; }
        public TimeSpan Timeout { get; }
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    // The phone's position: the setting "DeviceLocation" ("latitude,longitude"); none while it has no fix.
    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            var at = Plugin.Settings.CrossSettings.Current.GetValueOrDefault("DeviceLocation", "").Split(',');
            return Task.FromResult(at.Length == 2 ? new Location
            {
                Latitude = double.Parse(at[0], System.Globalization.CultureInfo.InvariantCulture),
                Longitude = double.Parse(at[1], System.Globalization.CultureInfo.InvariantCulture)
            } : null);
        }
    }

    // The system browser: the pages it was asked to open, last one on top.
    public static class Browser
    {
        public static readonly List<Uri> Opened = new List<Uri>();

        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            lock (Opened) Opened.Add(uri);
            return Task.FromResult(true);
        }
    }

    public static class Clipboard
    {
        public static string Text { get; private set; }

        public static Task SetTextAsync(string text)
        {
            Text = text;
            return Task.CompletedTask;
        }
    }
}
