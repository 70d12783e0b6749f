// Stand-in for the Plugin.Permissions package: the app's runtime permissions, kept as the settings "<Permission>Permission"; asking shows the system's dialog.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using Plugin.Settings;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Location }
    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
    }

    public sealed class PermissionsImplementation
    {
        /// <summary>
        /// Reads the answer RequestPermissionsAsync saved, or Unknown before any answer; the plugin
        /// asks the system instead.
        /// </summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
            Task.FromResult(System.Enum.TryParse(CrossSettings.Current.GetValueOrDefault(permission + "Permission", ""), out PermissionStatus status) ? status : PermissionStatus.Unknown);

        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var answers = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                // Asks again on each call, even for a permission already granted.
                bool allow = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Allow ZenraVel to access this device's " + permission.ToString().ToLower() + "?", null, "Allow", "Deny");
                CrossSettings.Current.AddOrUpdateValue(permission + "Permission", allow ? "Granted" : "Denied");
                answers[permission] = allow ? PermissionStatus.Granted : PermissionStatus.Denied;
            }
            return answers;
        }
    }
}
