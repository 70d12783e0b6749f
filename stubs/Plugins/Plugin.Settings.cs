// Stand-in for the Plugin.Settings package: app settings kept in a JSON file (ZENRAVEL_SETTINGS, else one in the temp folder).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null);
        bool AddOrUpdateValue<T>(string key, T value, string fileName = null);
        void Remove(string key, string fileName = null);
    }
}

namespace Plugin.Settings
{
    using Plugin.Settings.Abstractions;

    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();

        /// <summary>
        /// All keys share one JSON file; fileName, which picks a separate store in the plugin, is
        /// ignored here.
        /// </summary>
        sealed class FileSettings : ISettings
        {
            static string Path => Environment.GetEnvironmentVariable("ZENRAVEL_SETTINGS") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "zenravel-settings.json");

            Dictionary<string, string> Read() => File.Exists(Path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path)) : new Dictionary<string, string>();

            public T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null)
            {
                lock (this) return Read().TryGetValue(key, out var v) ? JsonConvert.DeserializeObject<T>(v) : defaultValue;
            }

            public bool AddOrUpdateValue<T>(string key, T value, string fileName = null)
            {
                lock (this)
                {
                    var all = Read();
                    all[key] = JsonConvert.SerializeObject(value);
                    File.WriteAllText(Path, JsonConvert.SerializeObject(all));
                    return true;
                }
            }

            public void Remove(string key, string fileName = null)
            {
                lock (this) { var all = Read(); all.Remove(key); File.WriteAllText(Path, JsonConvert.SerializeObject(all)); }
            }

        }
    }
}
