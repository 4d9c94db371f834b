/*
 * Holds one DVC_DangKyHoSo record as a flat set of values: its IDs, the LinhVuc and ThuTuc codes
 * with their names, the person, the status, the creation date in two forms, two height values, a
 * nested detail object and a token list.
 */
using System;
using System.Collections.Generic;

namespace VelvoMex.Models
{
    public class DVC_DangKyHoSo
    {
        public long ID { get; set; }
        public string HoSoID { get; set; }
        public string MaLinhVuc { get; set; }
        public string TenLinhVuc { get; set; }
        public string MaThuTuc { get; set; }
        public string TenThuTuc { get; set; }
        public string HoTen { get; set; }
        public string socmnd { get; set; }
        public string SoDT { get; set; }
        public long? TinhTrangID { get; set; }
        public string TenTinhTrang { get; set; }
        public DateTime? NgayTao { get; set; }
        /// <summary>
        /// Separate text that is not derived from NgayTao here, so the two values can differ.
        /// </summary>
        public string NgayTaoStr { get; set; }
        public int Height_File { get; set; }
        public int Height_Field { get; set; }
        public DVC_ChuDauTu_DVTK_Detail_Result Detail { get; set; }
        public List<string> Tokens { get; set; }
    }
}
