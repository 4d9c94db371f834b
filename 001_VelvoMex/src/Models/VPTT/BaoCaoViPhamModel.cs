/*
 * Report payload giving location both as ward, district and street IDs with names and as GPS
 * coordinates; the coordinates are non-nullable doubles, so an unset position reads 0, 0.
 */
namespace VelvoMex.Models.VPTT
{
    public class BaoCaoViPhamModel
    {
        public string SoNha { get; set; }
        public int? PhuongID { get; set; }
        public string TenPhuong { get; set; }
        public int? QuanID { get; set; }
        public string TenQuan { get; set; }
        public int? DuongID { get; set; }
        public string TenDuong { get; set; }
        public double GPS_lat { get; set; }
        public double GPS_lng { get; set; }
        public string NoiDungPhanAnh { get; set; }
        /// <summary>
        /// A string here, while ListLoaiViPham holds its same-named ID as an int, so copying one
        /// into the other needs a conversion.
        /// </summary>
        public string LoaiViPhamID { get; set; }
        public string TenLoaiViPham { get; set; }
        public string NguoiPhanAnh { get; set; }
        public string EmailNguoiPhanAnh { get; set; }
        public string DienThoaiNguoiPhanAnh { get; set; }
        public string URL1 { get; set; }
        public string URL2 { get; set; }
        public string URL3 { get; set; }
        public string Imei { get; set; }
        public string ViTriLocation { get; set; }
        public string LoaiPA { get; set; }
    }
}
