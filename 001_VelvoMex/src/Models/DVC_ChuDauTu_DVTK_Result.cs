/*
 * Result row carrying a unit's contact data together with the land, address and procedure details
 * of one record, all as plain settable properties; street and ward each come as a nullable ID
 * paired with a name.
 */
using System;

namespace VelvoMex.Models
{
    public class DVC_ChuDauTu_DVTK_Result
    {
        public long? DonViThietKeID { get; set; }
        public string TenDonViThietKe { get; set; }
        public string DiaChi { get; set; }
        public string Email { get; set; }
        public string SoDTDonVi { get; set; }
        public string ChuDauTu { get; set; }
        public string TenChuDat { get; set; }
        public string DiaChiChuDat { get; set; }
        public string SoDT { get; set; }
        public string SoTo { get; set; }
        public string SoThua { get; set; }
        public string SoNha { get; set; }
        public long? DuongID { get; set; }
        public string TenDuong { get; set; }
        public long? PhuongID { get; set; }
        public string TenPhuong { get; set; }
        public string FileGCNDat { get; set; }
        public string MaLinhVuc { get; set; }
        public string TenLinhVuc { get; set; }
        public string MaThuTuc { get; set; }
        public string TenThuTuc { get; set; }
        /// <summary>
        /// CreateDate and NgayTaoStr are separate properties, so setting one does not update the
        /// other.
        /// </summary>
        public DateTime? CreateDate { get; set; }
        public string NgayTaoStr { get; set; }
    }
}
