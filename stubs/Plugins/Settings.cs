// Stand-in for Plugin.Settings: keeps values in a JSON file (VELVOMEX_SETTINGS_FILE, else velvomex-settings.json under local app data).
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);
        bool AddOrUpdateValue<T>(string key, T value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static string _file;
        static readonly object Gate = new object();

        public static string SettingsFile
        {
            get
            {
                if (_file != null) return _file;
                var env = Environment.GetEnvironmentVariable("VELVOMEX_SETTINGS_FILE");
                if (!string.IsNullOrEmpty(env)) return env;
                var dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(string.IsNullOrEmpty(dir) ? Directory.GetCurrentDirectory() : dir, "velvomex-settings.json");
            }
            set => _file = value;
        }

        public static ISettings Current { get; } = new JsonFileSettings();

        class JsonFileSettings : ISettings
        {
            static JObject Load(string file) => File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();

            public T GetValueOrDefault<T>(string key, T defaultValue)
            {
                lock (Gate)
                {
                    var token = Load(SettingsFile)[key];
                    return token == null ? defaultValue : token.ToObject<T>();
                }
            }

            public bool AddOrUpdateValue<T>(string key, T value)
            {
                lock (Gate)
                {
                    var file = SettingsFile;
                    var json = Load(file);
                    // Any value Json.NET can serialize is stored here, while Plugin.Settings
                    // accepts only a fixed set of simple types and throws for others.
                    json[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                    var dir = Path.GetDirectoryName(Path.GetFullPath(file));
                    Directory.CreateDirectory(dir);
                    File.WriteAllText(file, json.ToString(Formatting.Indented));
                    return true;
                }
            }
        }
    }
}
