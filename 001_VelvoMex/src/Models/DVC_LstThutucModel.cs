/*
 * Declares the ThuTuc list models and their file slots. DVC_ThuTuc_LinhVucGroup holds one LinhVuc
 * with its ThuTuc items, and DM_ThuTuc_Detail_Result holds one ThuTuc with its DVC_DMFile items.
 * Each DVC_DMFile can hold the Camera_FilePicker items picked for it. The two observable file
 * classes keep their own loading flag, completion flag and progress number, so a view can follow
 * each file separately.
 */
using System.Collections.Generic;

namespace VelvoMex.Models
{
    /// <summary>
    /// LinhVucID is a long here but an int in DVC_ThuTuc, so a value beyond the int range fits only
    /// in the group.
    /// </summary>
    public class DVC_ThuTuc_LinhVucGroup
    {
        //Linh vực
        public long LinhVucID { get; set; }
        public string MaLinhVuc { get; set; }
        public string TenLinhVuc { get; set; }
        public int? ThuTu_LinhVuc { get; set; }
        //Thủ tục
        public List<DVC_ThuTuc> ThuTucLst { get; set; }
    }

    public class DVC_ThuTuc
    {
        public int ThuTucID { get; set; }
        public int LinhVucID { get; set; }
        public string MaLinhVuc { get; set; }
        public string TenLinhVuc { get; set; }
        public string MaThuTuc { get; set; }
        public string TenThuTuc { get; set; }
        public string ImageURL { get; set; }
        public string MoTaNgan { get; set; }
        /// <summary>
        /// Both ordering values are nullable, so any sort on them has to decide where nulls go.
        /// </summary>
        public int? ThuTu_ThuTuc { get; set; }
        public int? ThuTu_LinhVuc { get; set; }
        public bool? IsBanVe { get; set; }
        public int? PhanLoai { get; set; }
    }


    //ThuTucDetail

    public class DM_ThuTuc_Detail_Result
    {
        /// <summary>
        /// Files may be null, so readers must check it before iterating.
        /// </summary>
        public int ThuTucID { get; set; }
        public string TenThuTuc { get; set; }
        public string MaThuTuc { get; set; }
        public string MoTa { get; set; }
        public List<DVC_DMFile> Files { get; set; }
    }

    public class DVC_DMFile : ObservableProperty
    {
        public long ID { get; set; }
        public string MaThuTuc { get; set; }
        public long? FileID { get; set; }
        public string TenFile { get; set; }
        public string GioiThieu { get; set; }
        public string Template_Mau { get; set; }
        public string Template_Trong { get; set; }
        public string MoTaNgan { get; set; }
        /// <summary>
        /// A download handle from the FileManager plugin; it may be null.
        /// </summary>
        public FileManager.Plugin.Abstractions.IDownloadFile FileDownload { get; set; }
        private int _heightItem = 80;
        public int HeightItem
        {
            get => _heightItem;
            set => SetProperty(ref _heightItem, value);
        }
        public bool? IsBanVe { get; set; }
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
                // Same rule as FileDinhKen: 150 with at least one picked file and 80 otherwise,
                // but this class starts at 80 rather than 100.
                HeightItem = _listTapTin != null && _listTapTin.Count > 0 ? 150 : 80;
            }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        private bool _isLoadComplete;
        public bool IsLoadComplete
        {
            get => _isLoadComplete;
            set => SetProperty(ref _isLoadComplete, value);
        }

        int _proccessCurrent;
        public int ProccessCurrent
        {
            get => _proccessCurrent;
            set
            {
                // The equality check skips SetProperty when the number has not changed, so
                // repeated identical progress values do nothing.
                if (_proccessCurrent != value)
                {
                    SetProperty(ref _proccessCurrent, value);
                }
            }
        }
    }

    /// <summary>
    /// One picked image or file. IsUpload here is a plain property, so unlike IsLoading it does not
    /// go through SetProperty.
    /// </summary>
    public class Camera_FilePicker : ObservableProperty
    {
        public int ID { get; set; }
        public long PicID { get; set; }
        public string IMGShow { get; set; }
        public bool IsUpload { get; set; }
        public string UrlIMG { get; set; }
        public bool IsFile { get; set; }
        /// <summary>
        /// An upload handle from the FileManager plugin; it may be null.
        /// </summary>
        public FileManager.Plugin.Abstractions.IUploadFile FileUpload { get; set; }
        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        private bool _isLoadComplete;
        public bool IsLoadComplete
        {
            get => _isLoadComplete;
            set => SetProperty(ref _isLoadComplete, value);
        }

        int _proccessCurrent;
        public int ProccessCurrent
        {
            get => _proccessCurrent;
            set
            {
                if (_proccessCurrent != value)
                {
                    SetProperty(ref _proccessCurrent, value);
                }
            }
        }
    }
}
