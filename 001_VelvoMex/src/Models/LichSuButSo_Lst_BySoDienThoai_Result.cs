/*
 * One history row keyed by a long Id and tied to a phone number. ThoiGianLaySo is a nullable date,
 * while LichHenDuKien is kept as plain text.
 */
using System;

namespace VelvoMex.Models
{
    public class LichSuButSo_Lst_BySoDienThoai_Result
    {
        public long Id { get; set; }
        public string SoDienThoai { get; set; }
        public string TenQuay { get; set; }
        public Nullable<System.DateTime> ThoiGianLaySo { get; set; }
        public string SoThuTu { get; set; }
        public string LichHenDuKien { get; set; }
        public string UrlBarcode { get; set; }
    }
}
