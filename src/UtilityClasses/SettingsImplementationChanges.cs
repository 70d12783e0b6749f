using Plugin.Settings;

namespace ZenraVel.UtilityClasses
{
    // The player's settings, kept on the device.
    public static class SettingsImplementationChanges
    {
        public static int GiftVersionCode
        {
            get { return CrossSettings.Current.GetValueOrDefault(nameof(GiftVersionCode), 0); }
            set { CrossSettings.Current.AddOrUpdateValue(nameof(GiftVersionCode), value); }
        }
    }
}
