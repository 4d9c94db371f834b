/*
 * Notification content whose non-nullable DateCreate reads DateTime.MinValue until set.
 */
using System;

namespace VelvoMex.Models
{
    public class Notification_NoiDung
    {
        public string TieuDe { get; set; }
        public string NoiDung { get; set; }
        public DateTime DateCreate { get; set; }
    }
}
