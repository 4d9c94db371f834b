/*
 * Seeds the stored notification settings once: fetches the notification types, saves them as JSON
 * topic entries all switched on, then subscribes to each topic through the platform subscription
 * service.
 */
using System.Linq;
using VelvoMex.Commons.Settings;
using VelvoMex.Dependencys;
using VelvoMex.Services.ApiConnect;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace VelvoMex.Models
{
    public class SettingNotificationModel
    {
        public string KeyTopic { get; set; }
        public string NameTopic { get; set; }
        public bool IsNotify { get; set; }

        public static async void InitSettingNotification(IAppSettings appSettings, ConnectAPI connectAPI)
        {
            // Any saved JSON means setup already ran, so the fetch and subscriptions are skipped.
            if (!string.IsNullOrEmpty(appSettings.NotifySettingJson))
                return;
            var lst = await connectAPI.Notification_LoaiThongBao_GetList();
            // A null or empty list leaves the JSON empty, so the next call fetches again.
            if (lst?.Count > 0)
            {
                appSettings.NotifySettingJson = JsonConvert.SerializeObject(lst.Select(x => new SettingNotificationModel { KeyTopic = x.MaLoai, NameTopic = x.TenLoai, IsNotify = true }).ToList());
                // Every topic starts switched on, so each is subscribed as the settings page would.
                foreach (var x in lst) await DependencyService.Get<IFireBaseSubscribe>().Subscribe(x.MaLoai);
            }
        }
    }
}
