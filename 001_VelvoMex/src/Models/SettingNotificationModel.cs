using System.Linq;
using VelvoMex.Commons.Settings;
using VelvoMex.Services.ApiConnect;
using Newtonsoft.Json;

namespace VelvoMex.Models
{
    public class SettingNotificationModel
    {
        public string KeyTopic { get; set; }
        public string NameTopic { get; set; }
        public bool IsNotify { get; set; }

        public static async void InitSettingNotification(IAppSettings appSettings, ConnectAPI connectAPI)
        {
            if (!string.IsNullOrEmpty(appSettings.NotifySettingJson))
                return;
            var lst = await connectAPI.Notification_LoaiThongBao_GetList();
            if (lst?.Count > 0)
                appSettings.NotifySettingJson = JsonConvert.SerializeObject(lst.Select(x => new SettingNotificationModel { KeyTopic = x.MaLoai, NameTopic = x.TenLoai, IsNotify = true }).ToList());
        }
    }
}
