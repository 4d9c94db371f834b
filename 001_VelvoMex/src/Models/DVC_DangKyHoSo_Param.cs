/*
 * Declares request and result shapes with no logic of their own. DVC_DangKyHoSo_Ins_Param carries
 * the person and ThuTuc together with files and field values as single strings. DVC_File_Ins_Param
 * and DVC_ThuTuc_Fields_GiaTri_Ins_Param each describe one file or one field value, tied to a
 * HoSoID and a MaThuTuc.
 */
using System.Collections.Generic;

namespace VelvoMex.Models
{
    public class DVC_DangKyHoSo_Ins_Param 
    {
        public string HoTen { get; set; }
        public string UserName { get; set; }
        public long? DonViDoVeID { get; set; }
        public string socmnd { get; set; }
        public string SoDT { get; set; }
        public string DiaChi { get; set; }
        public string TenLinhVuc { get; set; }
        public string MaLinhVuc { get; set; }
        public string TenThuTuc { get; set; }
        public string MaThuTuc { get; set; }
        /// <summary>
        /// Files and Fields are plain strings, so any list of file or field entries must be turned
        /// into text before it is stored here.
        /// </summary>
        public string Files { get; set; }
        public string Fields { get; set; }
    }


    /// <summary>
    /// One file row. FileID is a non-nullable long and is 0 when it is not set.
    /// </summary>
    public class DVC_File_Ins_Param
    {
        public long FileID { get; set; }
        public string FileName { get; set; }
        public string HoSoID { get; set; }
        public string MaThuTuc { get; set; }
        public string LoaiHoSo { get; set; }
        public string URLFile { get; set; }
    }

    /// <summary>
    /// One field value. GiaTri is always text, whatever the field's Type.
    /// </summary>
    public class DVC_ThuTuc_Fields_GiaTri_Ins_Param
    {
        public string MaThuTuc { get; set; }
        public long FieldID { get; set; }
        public string FieldName { get; set; }
        public string MaField { get; set; }
        public string HoSoID { get; set; }
        public string LoaiHoSo { get; set; }
        public string GiaTri { get; set; }
    }

    public class DVC_DKThietKeBanVe_Param
    {
        public long DonViThietKeID { get; set; }
        public string ChuDauTu { get; set; }
        public string TenChuHo { get; set; }
        public string SoDT { get; set; }
        public string SoTo { get; set; }
        public string SoThua { get; set; }
        public string DienTich { get; set; }
        public string SoNha { get; set; }
        /// <summary>
        /// DuongID and PhuongID are non-nullable here, unlike in the other models, so an unset
        /// value goes out as 0 rather than null.
        /// </summary>
        public long DuongID { get; set; }
        public string TenDuong { get; set; }
        public long PhuongID { get; set; }
        public string TenPhuong { get; set; }
        public string SoGCNDat { get; set; }
        public string FileGCNDat { get; set; }
        public string TenLinhVuc { get; set; }
        public string MaLinhVuc { get; set; }
        public string TenThuTuc { get; set; }
        public string MaThuTuc { get; set; }
    }

    public class DVC_DKDonViDoVe_Ins_Param
    {
        public string UserName { get; set; }
        public string TenDonVi { get; set; }
        public string SoDT { get; set; }
        public string Email { get; set; }
        public string DiaChi { get; set; }
        public string SoNha { get; set; }
        public long DuongID { get; set; }
        public string TenDuong { get; set; }
        public long PhuongID { get; set; }
        public string TenPhuong { get; set; }
        public string SoCN_DKKD { get; set; }
        public string File_DKKD { get; set; }
        public string File_NLuc { get; set; }
        public long DonViThietKeID { get; set; }
        /// <summary>
        /// ThongBaoSuccess and Tokens have the same names and types on DVC_DKDonViDoVe_Ins_Result,
        /// so these values can be copied across one to one.
        /// </summary>
        public string ThongBaoSuccess { get; set; }
        public List<string> Tokens { get; set; }
    }

    /// <summary>
    /// Holds two message strings and a token list; Tokens may be null.
    /// </summary>
    public class DVC_DKDonViDoVe_Ins_Result
    {
        public string ThongBao { get; set; }
        public string ThongBaoSuccess { get; set; }
        public List<string> Tokens { get; set; }
    }
}
