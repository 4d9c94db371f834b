/*
 * Full record for one item as a flat set of properties covering the report, its transfer, the BB
 * and QD documents, the post-handling report, a reply and three URLs; every date is a nullable
 * DateTime, so a step not yet reached reads as null.
 */
using System;

namespace VelvoMex.Models.VPTT
{
    public class ViPhamDetail
    {
        /// <summary>
        /// Nullable here, while SauKhiGuiBaoCao.ViPhamID is a plain long, so copying between them
        /// needs a null check.
        /// </summary>
        public long? ViPhamID { get; set; }
        public int? LoaiPA { get; set; }
        public string TenLoaiPA { get; set; }
        public string TenLoaiViPham { get; set; }
        public long? PhuongID { get; set; }
        public string ViTri { get; set; }
        public string DienThoaiNguoiPhanAnh { get; set; }
        public string NoiDungPhanAnh { get; set; }
        public DateTime? ThoiGianPhanAnh { get; set; }
        public long? TinhTrangID { get; set; }
        public string TenTinhTrang { get; set; }
        public string NguoiChuyen { get; set; }
        public DateTime? ThoiGianChuyen { get; set; }
        public string NoiDungChuyenQuyetDinh { get; set; }
        public string SoBB { get; set; }
        public DateTime? NgayLapBB { get; set; }
        public string FileBB { get; set; }
        public string TenChuViPham { get; set; }
        public string NoiDungXuLy { get; set; }
        public string SoQD { get; set; }
        public DateTime? NgayLapQD { get; set; }
        public string FileQD { get; set; }
        public string NoiDungBaoCaoSauXL { get; set; }
        public DateTime? NgayBaoCaoSauXL { get; set; }
        public string TenNguoiBaoCao { get; set; }
        public string URLBaoCaoSauXL { get; set; }
        public string NguoiPhanHoi { get; set; }
        public DateTime? ThoiGianPhanHoi { get; set; }
        public string NoiDungPhanHoi { get; set; }
        public string URL1 { get; set; }
        public string URL2 { get; set; }
        public string URL3 { get; set; }
        /// <summary>
        /// IsLike and Hailong are non-nullable bools that read false when absent, unlike the
        /// nullable SoLuotLike count.
        /// </summary>
        public bool IsLike { get; set; }
        public int? SoLuotLike { get; set; }
        public bool Hailong { get; set; }
    }
}
