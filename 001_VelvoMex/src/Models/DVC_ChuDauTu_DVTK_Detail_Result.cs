/*
 * Detail row holding the registration date both as a nullable DateTime and as a ready-made string;
 * nothing here keeps the two in step.
 */
using System;

namespace VelvoMex.Models
{
    public class DVC_ChuDauTu_DVTK_Detail_Result
    {
        public string HoSoID { get; set; }
        public string ChuDauTu { get; set; }
        public long? DonViThietKeID { get; set; }
        public string TenDonViThietKe { get; set; }
        public string TenChuDat { get; set; }
        public string DiaChiChuDat { get; set; }
        public DateTime? NgayDangKyDV { get; set; }
        public string NgayDangKyDVStr { get; set; }
    }
}
