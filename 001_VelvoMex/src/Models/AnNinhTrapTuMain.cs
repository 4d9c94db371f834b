/*
 * Plain data classes with public get/set properties and no logic, so a JSON deserializer can fill
 * them by property name. TruyNaToiPham_Lst_Result and TrinhBaoCongAnbyImei are wide records with a
 * numeric key, many text fields, nullable dates and audit fields. ThuTuc_Lst_Result is a small id,
 * code, name and image row. Nothing here checks values, so any field may be null or empty.
 */
using System;

namespace VelvoMex.Models
{
    /// <summary>
    /// The key is a non-nullable long, so it reads 0 when the source omits it. NgayQuyetDinh,
    /// NgayTamGiam and NgayCapCMND are DateTime? and stay null when missing.
    /// </summary>
    public class TruyNaToiPham_Lst_Result
    {
        public long Id { get; set; }
        public string NguoiQuyetDinh { get; set; }
        public string ChucVu { get; set; }
        public string SoQuyetDinh { get; set; }
        public DateTime? NgayQuyetDinh { get; set; }
        public string TenDonVi { get; set; }
        public string SoTamGiam { get; set; }
        public DateTime? NgayTamGiam { get; set; }
        public string NoiTamGiam { get; set; }
        public string TenToiPham { get; set; }
        public string HinhDaiDien { get; set; }
        public string HinhAnhToiPham { get; set; }
        public string HanhViViPham { get; set; }
        public string LuatHinhSu { get; set; }
        public string GioiTinh { get; set; }
        public string BietDanh { get; set; }
        /// <summary>
        /// NgaySinh is a string rather than a date, unlike the DateTime? fields above, so it keeps
        /// whatever text the source sends and nothing parses it.
        /// </summary>
        public string NgaySinh { get; set; }
        public string QueQuan { get; set; }
        public string NoiDKHoKhauTT { get; set; }
        public string ChoOThuongTru { get; set; }
        public string ChoOTruocKhiTron { get; set; }
        public string NgheNghiep { get; set; }
        public string DanToc { get; set; }
        public string QuocTich { get; set; }
        public string HoTenCha { get; set; }
        /// <summary>
        /// The parents' birth years are strings too, so a missing or partial value is just empty or
        /// odd text, never a parse error.
        /// </summary>
        public string NamSinhCha { get; set; }
        public string HoTenMe { get; set; }
        public string NamSinhMe { get; set; }
        public string ChieuCao { get; set; }
        public string MauDa { get; set; }
        public string Toc { get; set; }
        public string LongMay { get; set; }
        public string SongMui { get; set; }
        public string DaiTai { get; set; }
        public string Mat { get; set; }
        public string DauVetDatBiet { get; set; }
        public string DCBSo { get; set; }
        public string SoCMND { get; set; }
        public DateTime? NgayCapCMND { get; set; }
        public string NoiCapCMND { get; set; }
        public string TapTinDinhKem { get; set; }
        public string SoDienThoaiBaoCao { get; set; }
        public string TenCanBoBaoCao { get; set; }
        /// <summary>
        /// The audit pair uses nullable user ids and timestamps, so a row that was never updated
        /// can leave both LastUpd fields null.
        /// </summary>
        public int? CreatedUserID { get; set; }
        public DateTime? CreatedDate { get; set; }
        public int? LastUpdUserID { get; set; }
        public DateTime? LastUpdDate { get; set; }
    }

    public class ThuTuc_Lst_Result
    {
        /// <summary>
        /// System.Nullable&lt;int&gt; is the same type as int?, so ThuTucID is null when absent
        /// rather than 0.
        /// </summary>
        public System.Nullable<int> ThuTucID { get; set; }
        public string MaThuTuc { get; set; }
        public string TenThuTuc { get; set; }
        public string ImageURL { get; set; }
       
    }

    /// <summary>
    /// Keyed by a long ID, like TruyNaToiPham_Lst_Result. TinhTrangID and TenTinhTrang carry a
    /// status as a number and as text side by side.
    /// </summary>
    public class TrinhBaoCongAnbyImei
    {
        public long ID { get; set; }
        public Nullable<int> LoaiMatTich { get; set; }
        public string HoTenMatTich { get; set; }
        public string NoiDungMatTich { get; set; }
        public string DacDiemNhanDang { get; set; }
        public string NgaySinhMatTich { get; set; }
        public string HoTenCha { get; set; }
        public string HoTenMe { get; set; }
        public string HoKhauThuongTru { get; set; }
        public string HoKhauTamTru { get; set; }
        public string AnhDaiDien { get; set; }
        public string HinhAnh { get; set; }
        public string TapTinDinhKem { get; set; }
        public string SoQuyetDinh { get; set; }
        public System.Nullable<System.DateTime> NgayQuyetDinh { get; set; }
        public string DonViTrinhBao { get; set; }
        public string DienThoaiTrinhBao { get; set; }
        public string TenNguoiGui { get; set; }
        public string DienThoaiNguoiGui { get; set; }
        public string Imei { get; set; }
        public Nullable<int> TinhTrangID { get; set; }
        public string TenTinhTrang { get; set; }
        /// <summary>
        /// Nullable&lt;bool&gt; gives three states (true, false, or null when not sent), so a check
        /// such as IsDelete == true treats null like false.
        /// </summary>
        public Nullable<bool> IsDelete { get; set; }
        public Nullable<bool> IsApp { get; set; }
        /// <summary>
        /// HanXuLy is a nullable date. It stays null when no value is given, so any comparison must
        /// handle the missing case.
        /// </summary>
        public Nullable<System.DateTime> HanXuLy { get; set; }
        public Nullable<int> CreatedUserID { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<int> LastUpdUserID { get; set; }
        public Nullable<System.DateTime> LastUpdDate { get; set; }
    }
}
