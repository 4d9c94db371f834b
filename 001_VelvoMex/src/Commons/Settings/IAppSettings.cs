/*
 * Contract for the persisted user and app values, so callers can read and write them without
 * depending on the storage plugin.
 */
namespace VelvoMex.Commons.Settings
{
    public interface IAppSettings
    {
        bool IsLogin { get; set; }
        string SoDienThoai { get; set; }
        string Token { get; set; }
        string Imei { get; set; }
        int DonViID { get; set; }
        string UserName { get; set; }
        string HoTen { get; set; }
        bool AppUpdated_V1 { get; set; }
        string NotifySettingJson { get; set; }
    }
}
