/*
 * Search-result row for one record, with a number, date and file for both a BB and a QD, plus
 * report, reply and up to three URLs; dates are nullable DateTimes.
 */
using System;

namespace VelvoMex.Models.VPTT
{
    public class ListTraCuuViPham
    {
        public long? ViPhamID { get; set; }
        public int? LoaiPA { get; set; }
        public string TenLoaiPA { get; set; }
        public string TenLoaiViPham { get; set; }
        public string ViTri { get; set; }
        public DateTime? ThoiGianPhanAnh { get; set; }
        public long? TinhTrangID { get; set; }
        public string TenTinhTrang { get; set; }
        public string SoBB { get; set; }
        public DateTime? NgayLapBB { get; set; }
        public string FileBB { get; set; }
        public string SoQD { get; set; }
        public DateTime? NgayLapQD { get; set; }
        public string FileQD { get; set; }
        /// <summary>
        /// CheckSoBB and CheckSoQD are plain bools set independently of SoBB and SoQD; nothing in
        /// this class derives one from the other.
        /// </summary>
        public bool CheckSoBB { get; set; }
        public bool CheckSoQD { get; set; }
        public string NoiDungBaoCaoSauXL { get; set; }
        public string TenNguoiBaoCao { get; set; }
        public string URLBaoCaoSauXL { get; set; }
        public string NoiDungPhanAnh_NguoiDan { get; set; }
        public string NoiDungPhanHoi { get; set; }
        /// <summary>
        /// Three fixed URL slots; any not supplied stays null.
        /// </summary>
        public string URL1 { get; set; }
        public string URL2 { get; set; }
        public string URL3 { get; set; }
    }
}
