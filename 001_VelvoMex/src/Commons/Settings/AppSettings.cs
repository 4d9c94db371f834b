/*
 * Persists login state, user fields, a token, a unit ID, an update flag and a JSON string in the
 * Plugin.Settings key-value store. Each property is a thin get/set pair with no caching, so every
 * read and write goes straight to storage.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace VelvoMex.Commons.Settings
{
    public class AppSettings : IAppSettings
    {
        /// <summary>
        /// Expression-bodied, so CrossSettings.Current is fetched on every access rather than held
        /// in a field.
        /// </summary>
        private ISettings _settings => CrossSettings.Current;

        public bool IsLogin
        {
            // Keys come from nameof, so renaming a property changes its key, and values saved
            // under the old name stop being read.
            get => _settings.GetValueOrDefault(nameof(IsLogin), false);
            set => _settings.AddOrUpdateValue(nameof(IsLogin), value);
        }

        public string SoDienThoai
        {
            get => _settings.GetValueOrDefault(nameof(SoDienThoai), string.Empty);
            set => _settings.AddOrUpdateValue(nameof(SoDienThoai), value);
        }

        public string Token
        {
            get => _settings.GetValueOrDefault(nameof(Token), string.Empty);
            set => _settings.AddOrUpdateValue(nameof(Token), value);
        }

        public string Imei
        {
            get => _settings.GetValueOrDefault(nameof(Imei), string.Empty);
            set => _settings.AddOrUpdateValue(nameof(Imei), value);
        }

        public int DonViID
        {
            // Returns 0 until a value is saved; the string properties return string.Empty and the
            // bools return false.
            get => _settings.GetValueOrDefault(nameof(DonViID), 0);
            set => _settings.AddOrUpdateValue(nameof(DonViID), value);
        }

        public string UserName
        {
            get => _settings.GetValueOrDefault(nameof(UserName), string.Empty);
            set => _settings.AddOrUpdateValue(nameof(UserName), value);
        }

        public string HoTen
        {
            get => _settings.GetValueOrDefault(nameof(HoTen), string.Empty);
            set => _settings.AddOrUpdateValue(nameof(HoTen), value);
        }

        public bool AppUpdated_V1
        {
            get => _settings.GetValueOrDefault(nameof(AppUpdated_V1), false);
            set => _settings.AddOrUpdateValue(nameof(AppUpdated_V1), value);
        }

        public string NotifySettingJson
        {
            get => _settings.GetValueOrDefault(nameof(NotifySettingJson), string.Empty);
            set => _settings.AddOrUpdateValue(nameof(NotifySettingJson), value);
        }
    }
}
