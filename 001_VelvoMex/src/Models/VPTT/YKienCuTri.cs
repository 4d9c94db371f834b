/*
 * Declares four plain data classes with no behavior. YKienCuTri and DSLinhVuc use lower camel-case
 * property names. Item_DanhSachYKienCuTri and App_YKCC_ChiTiet_Result use Pascal case and share
 * most of their fields.
 */
using System;

namespace VelvoMex.Models.VPTT
{
    /// <summary>
    /// linhVucID is a long and donViID an int. Both are non-nullable, so they read as 0 when never
    /// set.
    /// </summary>
    public class YKienCuTri
    {
        public string tenNguoiGui { get; set; }
        public string email { get; set; }
        public string dienThoai { get; set; }
        public string diaChi { get; set; }
        public string tenTinhNong { get; set; }
        public string noiDungGui { get; set; }
        public long linhVucID { get; set; }
        public int donViID { get; set; }
        public string imei { get; set; }
    }
    /// <summary>
    /// id is an int while YKienCuTri.linhVucID is a long, so assigning the long to the int needs an
    /// explicit cast. isActive is an int, not a bool, so it can hold any integer, not only 0 or 1.
    /// </summary>
    public class DSLinhVuc
    {
        public int id { get; set; }
        public string maLinhVuc { get; set; }
        public string tenLinhVuc { get; set; }
        public int isActive { get; set; }
    }
    /// <summary>
    /// Apart from TinNongID, every value-typed property here is nullable, so a missing value stays
    /// null rather than becoming 0.
    /// </summary>
    public class Item_DanhSachYKienCuTri
    {
        public long TinNongID { get; set; }
        public string TenTinNong { get; set; }
        public int? LoaiTinNong { get; set; }
        public DateTime? NgayNhan { get; set; }
        public string TenNguoiGui { get; set; }
        public string Email { get; set; }
        public string DienThoai { get; set; }
        public string DiaChi { get; set; }
        public string NoiDungGui { get; set; }
        public string ViTri { get; set; }
        public int? MucDo { get; set; }
        public int? Nguon { get; set; }
        public long? LinhVucID { get; set; }
        public string TenLinhVuc { get; set; }
        public long? DonViThucHienID { get; set; }
        public string TenDonViThucHien { get; set; }
        public long? NguoiTiepNhanID { get; set; }
        public string TenNguoiTiepNhan { get; set; }
        public long? LanhDaoPhuTrachID { get; set; }
        public string TenLanhDaoPhuTrach { get; set; }
        /// <summary>
        /// This HanXuLy is a string, while App_YKCC_ChiTiet_Result declares it as a nullable
        /// DateTime. Copying between the two classes therefore needs a parse or a format step.
        /// </summary>
        public string HanXuLy { get; set; }
        public int? TinhTrangID { get; set; }
        public string TenTinhTrang { get; set; }
        public int? DonViID { get; set; }
        public long? IDThanhPho { get; set; }
        public string Imei { get; set; }
    }
    /// <summary>
    /// Matches Item_DanhSachYKienCuTri field for field, with three differences: HanXuLy is a
    /// nullable DateTime, Imei is absent, and CreatedUserID, CreatedDate, LastUpdUserID and
    /// LastUpdDate are added.
    /// </summary>
    public class App_YKCC_ChiTiet_Result
    {
        public long TinNongID { get; set; }
        public string TenTinNong { get; set; }
        public int? LoaiTinNong { get; set; }
        public System.DateTime? NgayNhan { get; set; }
        public string TenNguoiGui { get; set; }
        public string Email { get; set; }
        public string DienThoai { get; set; }
        public string DiaChi { get; set; }
        public string NoiDungGui { get; set; }
        public string ViTri { get; set; }
        public int? MucDo { get; set; }
        public int? Nguon { get; set; }
        public long? LinhVucID { get; set; }
        public string TenLinhVuc { get; set; }
        public long? DonViThucHienID { get; set; }
        public string TenDonViThucHien { get; set; }
        public long? NguoiTiepNhanID { get; set; }
        public string TenNguoiTiepNhan { get; set; }
        public long? LanhDaoPhuTrachID { get; set; }
        public string TenLanhDaoPhuTrach { get; set; }
        /// <summary>
        /// Nullable&lt;T&gt; and T? are the same type, so the mixed spellings in this class make no
        /// difference.
        /// </summary>
        public Nullable<System.DateTime> HanXuLy { get; set; }
        public Nullable<int> TinhTrangID { get; set; }
        public string TenTinhTrang { get; set; }
        public Nullable<int> DonViID { get; set; }
        public Nullable<int> CreatedUserID { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<int> LastUpdUserID { get; set; }
        public Nullable<System.DateTime> LastUpdDate { get; set; }
        public Nullable<long> IDThanhPho { get; set; }
    }    
}
