/*
 * Notification type row; SettingNotificationModel uses MaLoai as the push topic it subscribes to.
 */
namespace VelvoMex.Models
{
    public class Notification_LoaiThongBao
    {
        public string MaLoai { get; set; }
        public string TenLoai { get; set; }
    }
}
