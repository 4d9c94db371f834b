/*
 * Data shapes for construction records. The two classes at the top are long id plus name pairs for
 * level and type lists. ThongTinCongTrinhModel_Post is the full submission, with sender, lot,
 * address, size and contractor details. ThongTinCongTrinh_TokenModel carries back a record id with
 * a user name, a token and a message.
 */
using System;

namespace VelvoMex.Models
{
    /// <summary>
    /// A lookup row: a long id with its display name.
    /// </summary>
    public class CapCongTrinhModel
    {
        public long  CapCongTrinhID { get; set; }
        public string TenCapCongTrinh { get; set; }
    }

    /// <summary>
    /// A second lookup row of the same shape, a long id and a name.
    /// </summary>
    public class LoaiCongTrinhModel
    {
        public long LoaiCongTrinhID { get; set; }
        public string TenLoaiCongTrinh { get; set; }
    }

    public class ThongTinCongTrinhModel_Post
    {
        /// <summary>
        /// ID is nullable, so a record can be built without one and only get an id later.
        /// </summary>
        public Nullable<long> ID { get; set; }
        public string TenNguoiGui { get; set; }
        public string socmnd { get; set; }
        public string SdtNguoiGui { get; set; }
        public string DiaChiNguoiGui { get; set; }
        public string ImeiNguoiGui { get; set; }
        public string HienTrang { get; set; }
        public string LoDatSo { get; set; }
        public string DienTich { get; set; }
        public string SoLoDat { get; set; }

        /// <summary>
        /// Street and ward travel both as a nullable long id and as a name, so either may be filled
        /// without the other.
        /// </summary>
        public Nullable<long> DuongID { get; set; }
        public string TenDuong { get; set; }
        public Nullable<long> PhuongXaID { get; set; }
        public string TenPhuongXa { get; set; }
        public string NoiDungDeNghi { get; set; }
        public string TenLoaiCongTrinh { get; set; }
        public string TenCapCongTrinh { get; set; }

        /// <summary>
        /// These measures are non-nullable double and int, so any value left unset is sent as 0
        /// rather than as missing.
        /// </summary>
        public double DienTichTang1 { get; set; }
        public double TongDienTichSan { get; set; }
        public double ChieuCao { get; set; }
        public int SoTan { get; set; }
        public int ThoiGianDuKien { get; set; }
        public string FileHTCT { get; set; }
        public string DonViThiCong { get; set; }
    }

    public class ThongTinCongTrinh_TokenModel
    {
        /// <summary>
        /// congTrinhID is nullable and is null when no record id came back.
        /// </summary>
        public Nullable<long> congTrinhID { get; set; }
        public string userName { get; set; }
        public string token { get; set; }
        public string thongBao { get; set; }
    }
}
