/*
 * List row mixing received data with IsVisible_DanhGia, a plain bool that defaults to false;
 * nothing in this class derives it from IsDanhGia.
 */
using System;

namespace VelvoMex.Models
{
    public class DVC_HoSoDaNop_LstByUser_Result
    {
        public string HoSoID { get; set; }
        public string TenThuTuc { get; set; }
        public string HoTen { get; set; }
        public string TenTinhTrang { get; set; }
        public string ChuDauTu { get; set; }
        public long? DonViThietKeID { get; set; }
        public string TenDonViThietKe { get; set; }
        public string TenChuDat { get; set; }
        public string DiaChiChuDat { get; set; }
        public DateTime? NgayTao { get; set; }
        public string NgayTaoStr { get; set; }
        public DateTime? NgayDangKyDV { get; set; }
        public string NgayDangKyDVStr { get; set; }
        /// <summary>
        /// Nullable int, so a row can carry null as well as any number.
        /// </summary>
        public int? IsDanhGia { get; set; }
        public bool IsVisible_DanhGia { get; set; }
    }
}
