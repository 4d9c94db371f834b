/*
 * Shapes one HoSo record with its list of DanhSachQuaTrinh entries. Every value, including dates
 * and day counts, is held as text.
 */
using System.Collections.Generic;

namespace VelvoMex.Models
{
    public class DanhSachQuaTrinh
    {
        public string nguoiXuLy { get; set; }
        public string nguoiXuLyId { get; set; }
        public string thoiGianThucHien { get; set; }
        public string tenDangNhap { get; set; }
        public string soNgayConLai { get; set; }
        /// <summary>
        /// Typed as object, so it can hold a value of any type, unlike the string fields around it;
        /// any sort on it must handle whatever type it holds.
        /// </summary>
        public object ngayNhanDeSort { get; set; }
        public string ngayNhanXuLy { get; set; }
        public string tenBuocHienThi { get; set; }
        public string soNgayXuLy { get; set; }
        public string ngayXuLy { get; set; }
        public string tenBuoc { get; set; }
    }
    /// <summary>
    /// All members are strings or a list, and danhSachQuaTrinh may be null when no entries are
    /// present.
    /// </summary>
    public class HoSo_DonVi_Model
    {
        public string hoSoMotCuaId { get; set; }
        public string soBienNhan { get; set; }
        public string tenNguoiGui { get; set; }
        public string tenLinhVuc { get; set; }
        public string tenLoaiHoSo { get; set; }
        public string diaChiThuongTru { get; set; }
        public string diaChiTamTru { get; set; }
        public string ngayNhan { get; set; }
        public string ngayHenTra { get; set; }
        public string nguoiXuLy { get; set; }
        public string nguoiXuLyId { get; set; }
        public string soNgayHoSoConLai { get; set; }
        public string soNgayXuLyConLai { get; set; }
        public string tinhTrang { get; set; }
        public string diaChi { get; set; }
        public List<DanhSachQuaTrinh> danhSachQuaTrinh { get; set; }
    }
}
