/*
 * Defines data classes for one record and its detail view. DMThongTinCongTrinhModel is the record
 * itself. DanhSachQuaTrinhModel is one entry of its QuaTrinh list, and
 * ThongTinCongTrinhDetailModel puts one record and that list into a single object. FileDinhKen
 * tracks one slot of attached files. Most members are plain auto-properties; only a few go through
 * the base SetProperty, and FileDinhKen recomputes HeightItem whenever its file list is replaced.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace VelvoMex.Models
{
    /// <summary>
    /// Most ID fields are nullable and sit beside a Ten* string for the matching display text, so a
    /// record can carry a name even when its ID is absent. Only Vitri and the two IsShowItemFile
    /// flags go through SetProperty; every other property is a plain auto-property.
    /// </summary>
    public class DMThongTinCongTrinhModel : ObservableProperty
    {
        public long CongTrinhID { get; set; }
        public string TenNguoiGui { get; set; }
        public string socmnd { get; set; }
        public string SdtNguoiGui { get; set; }
        public string DiaChiNguoiGui { get; set; }
        public string ImeiNguoiGui { get; set; }
        public string HienTrang { get; set; }
        private string _Vitri;
        public string Vitri
        {
            get => _Vitri;
            set => SetProperty(ref _Vitri, value);
        }
        public string LoDatSo { get; set; }
        public string DienTich { get; set; }
        public string SoLoDat { get; set; }
        public long? DuongID { get; set; }
        public string TenDuong { get; set; }
        public long? PhuongXaID { get; set; }
        public string TenPhuongXa { get; set; }
        public string NoiDungDeNghi { get; set; }
        public long? LoaiCongTrinhID { get; set; }
        public string TenLoaiCongTrinh { get; set; }
        public int? CapCongTrinhID { get; set; }
        public string TenCapCongTrinh { get; set; }
        public double? DienTichTang1 { get; set; }
        public double? TongDienTichSan { get; set; }
        public double? ChieuCao { get; set; }
        public int? SoTan { get; set; }
        public long? ThoiGianDuKien { get; set; }
        public DateTime? NgayGui { get; set; }
        public string FileHTCT { get; set; }
        public string DonViThiCong { get; set; }
        public int? IDTinhTrang { get; set; }
        public string TenTinhTrang { get; set; }
        public long? NguoiXuLyID { get; set; }
        public string TenNguoiXuLy { get; set; }
        public long? DonViXuLy { get; set; }
        public long? NguoiHenXacMinhID { get; set; }
        public string TenNguoiHenXacMinh { get; set; }
        public DateTime? GioHenXacMinh { get; set; }
        public DateTime? NgayHenXacMinh { get; set; }
        public string NoiDungHenXacMinh { get; set; }
        public long? NguoiXacMinhID { get; set; }
        public string TenNguoiXacMinh { get; set; }
        public DateTime? NgayXacMinh { get; set; }
        public string NoiDungXacMinh { get; set; }
        public string FileXacMinh { get; set; }
        public long? NguoiDuyetID { get; set; }
        public DateTime? NgayDuyet { get; set; }
        public string TenNguoiDuyet { get; set; }
        /// <summary>
        /// Nullable, so it has three states (unset, true, false), and readers must treat null apart
        /// from false.
        /// </summary>
        public bool? isDelete { get; set; }  
        /// <summary>
        /// Computed on each read. It is true only when IDTinhTrang equals 1, so a null IDTinhTrang
        /// gives false. It has no setter and does not pass through SetProperty.
        /// </summary>
        public bool IsHideButton => IDTinhTrang == 1;

        /// <summary>
        /// Two independent lists of Camera_FilePicker items; either may be null when it has not
        /// been filled.
        /// </summary>
        public List<Camera_FilePicker> fileDinhKems { get; set; }
        public List<Camera_FilePicker> LstFileXacMinh { get; set; }

        /// <summary>
        /// These TT* strings are not derived from the raw fields here; whatever assigns them
        /// decides their content.
        /// </summary>
        public string TTNguoiGui { get; set; }
        public string TTVitri { get; set; }
        public string TTNoidungXacMinh { get; set; }
        public string TTNoidungHenXacMinh { get; set; }

        /// <summary>
        /// One visibility flag per file list; both start false.
        /// </summary>
        private bool _isShowItemFile;
        public bool IsShowItemFile
        {
            get => _isShowItemFile;
            set => SetProperty(ref _isShowItemFile, value);
        }
        private bool _isShowItemFile_XM;
        public bool IsShowItemFile_XM
        {
            get => _isShowItemFile_XM;
            set => SetProperty(ref _isShowItemFile_XM, value);
        }
    }

    /// <summary>
    /// One QuaTrinh entry. ID is nullable and separate from the QuaTrinhID key, and every other
    /// member may be null.
    /// </summary>
    public class DanhSachQuaTrinhModel
    {
        public long QuaTrinhID { get; set; }
        public long? ID { get; set; }
        public long? TinhTrangID { get; set; }
        public string TenTinhTrang { get; set; }
        public long? NguoiChuyenID { get; set; }
        public string TenNguoiChuyen { get; set; }
        public long? NguoiNhanID { get; set; }
        public string TenNguoiNhan { get; set; }
        public DateTime? NgayChuyen { get; set; }
        public DateTime? HanXuLy { get; set; }
        public bool? XuLyCuoi { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string NoiDung { get; set; }
    }

    /// <summary>
    /// Either member may be null, so readers must check both before use.
    /// </summary>
    public class ThongTinCongTrinhDetailModel
    {
        public DMThongTinCongTrinhModel ChitietCongTrinh { get; set; }
        public List<DanhSachQuaTrinhModel> DanhSachQuaTrinh { get; set; }
    }
    /// <summary>
    /// Tracks one file slot: its name, upload and loading flags, and the picked files, with a row
    /// height that follows the file list.
    /// </summary>
    public class FileDinhKen : ObservableProperty
    {
        public long ID { get; set; }
        public string keyID { get; set; }
        public string _TenFile;
        public string TenFile
        {
            get => _TenFile;
            set => SetProperty(ref _TenFile, value);
        }
        /// <summary>
        /// Starts at 100 until ListTapTin is first assigned. After that it is only ever 150 or 80.
        /// </summary>
        private int _heightItem = 100;
        public int HeightItem
        {
            get => _heightItem;
            set => SetProperty(ref _heightItem, value);
        }
        private bool _isUpload;
        public bool IsUpload
        {
            get => _isUpload;
            set => SetProperty(ref _isUpload, value);
        }
        private List<Camera_FilePicker> _listTapTin;
        public List<Camera_FilePicker> ListTapTin
        {
            get => _listTapTin;
            set
            {
                SetProperty(ref _listTapTin, value);
                // A list of 2 files gives 150, and null or an empty list gives 80. The list is
                // stored first and the height second, so both changes pass through SetProperty in
                // that order.
                HeightItem = _listTapTin != null && _listTapTin.Count > 0 ? 150 : 80;
            }
        }
        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
    }
}
