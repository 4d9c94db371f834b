/*
 * Collects a landowner's request for a drawing design from a chosen design unit, attaches uploaded
 * photos or files, and submits it. OnNavigatedTo fills DKThietKeBanVe_Param from the navigation
 * parameters and loads the ward list; picking a ward loads its streets and clears any street
 * chosen before. Each picked or photographed file is uploaded one at a time, appended to
 * ListTapTin_Temp and rebound through ListTapTin, whose setter keeps both names on the same list.
 * GuiThongTin checks the required fields in a fixed order, joins the uploaded paths into
 * FileGCNDat and calls PostDataToService, which pushes a notice to any returned tokens and opens
 * the success page.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Services;
using FFImageLoading;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DonViDoVe
{
    public class DVDV_DangKyBanVeViewModel : ViewModelBase
    {
        /// <summary>
        /// Lưu Tập tin
        /// </summary>
        private List<Camera_FilePicker> _listTapTin;
       
        /// <summary>
        /// Danh sách tập Tin lưu tam
        /// </summary>
        private List<Camera_FilePicker> ListTapTin_Temp { get; set; }

        /// <summary>
        /// Upload
        /// </summary>
        private bool _isUpload;

        /// <summary>
        /// MY VARIABLE FOR BindableProperty
        /// </summary>
        private DVC_DKThietKeBanVe_Param _DKThietKeBanVe_Param;

        public DVDV_DangKyBanVeViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            // Created here so OnNavigatedTo and the ward and street setters can write fields into
            // it without a null check.
            DKThietKeBanVe_Param = new DVC_DKThietKeBanVe_Param();          
        }

        #region BindableProperty

        /// <summary>
        /// Lưu Tập tin
        /// </summary>
        public List<Camera_FilePicker> ListTapTin
        {
            get { return _listTapTin; }
            set {
                SetProperty(ref _listTapTin, value);
                // Points ListTapTin_Temp at the list just bound, so UploadFile and
                // FilePicker_Deleted, which edit the temp list, change what ListTapTin holds until
                // the next assignment. Callers therefore assign a new List copy, so SetProperty
                // sees a different reference and raises the change.
                ListTapTin_Temp = _listTapTin;
            }
        }

        /// <summary>
        /// Upload
        /// </summary>
        public bool IsUpload
        {
            get { return _isUpload; }
            set { SetProperty(ref _isUpload, value); }
        }

        /// <summary>
        /// Thông tin đăng ký xin phép
        /// </summary>
        public DVC_DKThietKeBanVe_Param DKThietKeBanVe_Param
        {
            get { return _DKThietKeBanVe_Param; }
            set { SetProperty(ref _DKThietKeBanVe_Param, value); }
        }
        #endregion

        #region INavigationService
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only a fresh navigation fills the form; coming back from the ViewMedia page keeps
            // what the user typed, picked and uploaded.
            if (parameters.GetNavigationMode() == Prism.Navigation.NavigationMode.New)
            {
                string tenThuTuc = (string)parameters["TenThuTuc"];
                string maThuTuc = (string)parameters["MaThuTuc"];

                string tenLinhVuc = (string)parameters["TenLinhVuc"];
                string maLinhVuc = (string)parameters["MaLinhVuc"];

                // The unboxing cast needs DonViThietKeID to be passed as a boxed long; a missing
                // value or a boxed int throws here.
                long donViThietKeId = (long)parameters["DonViThietKeID"];
                string tenDonViThietKe = (string)parameters["TenDonViThietKe"];

                DKThietKeBanVe_Param.MaLinhVuc = maLinhVuc;
                DKThietKeBanVe_Param.TenLinhVuc = tenLinhVuc;
                DKThietKeBanVe_Param.MaThuTuc = maThuTuc;
                DKThietKeBanVe_Param.TenThuTuc = tenThuTuc;
                DKThietKeBanVe_Param.DonViThietKeID = donViThietKeId;                
                // ChuDauTu takes the phone number stored in app settings, not a navigation
                // parameter.
                DKThietKeBanVe_Param.ChuDauTu = _appSetting.SoDienThoai;
                // Not awaited: the ward list binds whenever the request finishes.
                GetDataCombobox_Phuong();
            }
        }
        #endregion

        #region ICommand

        /// <summary>
        /// Each read of this property builds a new Command, as with the other commands below.
        /// </summary>
        public ICommand GuiThongTin => new Command(() =>
        {
            // Checks run in this order and stop at the first failure, so only one red toast shows
            // at a time. IsBusy is cleared on each exit even though this command never sets it.
            if (String.IsNullOrWhiteSpace(_DKThietKeBanVe_Param.TenChuHo))
            {
                _common.Toast("Chưa nhập chủ sử dụng đất", 2000, 3, "#FF0000");
                IsBusy = false;
                return;
            }
            if (String.IsNullOrWhiteSpace(_DKThietKeBanVe_Param.SoTo))
            {
                _common.Toast("Chưa nhập tờ bản đồ số", 2000, 3, "#FF0000");
                IsBusy = false;
                return;
            }
            if (String.IsNullOrWhiteSpace(_DKThietKeBanVe_Param.SoThua))
            {
                _common.Toast("Chưa nhập thứa đất số", 2000, 3, "#FF0000");
                IsBusy = false;
                return;
            }
            if (String.IsNullOrWhiteSpace(_DKThietKeBanVe_Param.SoNha))
            {
                _common.Toast("Chưa nhập số nhà", 2000, 3, "#FF0000");
                IsBusy = false;
                return;
            }
            // Zero is what the ward setter writes when the street is reset, so any non-positive ID
            // counts as not chosen; the same holds for DuongID below.
            if (_DKThietKeBanVe_Param.PhuongID <= 0)
            {
                _common.Toast("Chưa chọn phường", 2000, 3, "#FF0000");
                IsBusy = false;
                return;
            }
            if (_DKThietKeBanVe_Param.DuongID <= 0)
            {
                _common.Toast("Chưa chọn đường", 2000, 3, "#FF0000");
                IsBusy = false;
                return;
            }
            // Empty input is rejected first, then the format is checked through
            // _common.IsPhoneNumber.
            if (String.IsNullOrWhiteSpace(_DKThietKeBanVe_Param.SoDT) || !_common.IsPhoneNumber(_DKThietKeBanVe_Param.SoDT))
            {
                _common.Toast("Chưa nhập số điện thoại hoặc số điện thoại không đúng", 2000, 3, "#FF0000");
                IsBusy = false;
                return;
            }
            if (ListTapTin == null || ListTapTin.Count == 0)
            {
                _common.Toast("Chưa chọn tập tin đính kèm", 2000, 3, "#FF0000");
                IsBusy = false;
                return;
            }
            // Every non-empty upload path is followed by the ☺ separator, the last one included:
            // paths a and b give "a☺b☺". Null entries and empty paths are skipped.
            string url = "";
            foreach (var item in ListTapTin)
            {
                if (item != null && !string.IsNullOrEmpty(item.UrlIMG))
                    url += item.UrlIMG + "☺";
            }
            DKThietKeBanVe_Param.FileGCNDat = url;
            // PostDataToService does its own IsBusy guard and shows the loading indicator.
            PostDataToService();
        });

        public ICommand SelectDMFile => new Command(() =>
        {
            if (IsBusy)
                return;
            // SelectOption is async void, so it returns at its first await on the action sheet and
            // IsBusy is cleared before the user picks; the flag only blocks re-entry during the
            // synchronous part.
            IsBusy = true;
            SelectOption();

            IsBusy = false;
        });

        public ICommand FilePicker_Selected => new Command<Camera_FilePicker>(async (file) =>
        {
            if (IsBusy)                                                      
                return;

            IsBusy = true;

            // With no files nothing opens, but IsBusy is still reset below.
            if (ListTapTin != null && ListTapTin.Count > 0)
            {
                NavigationParameters param = new NavigationParameters();
                List<string> list = new List<string>();
                foreach (var item in ListTapTin)
                {
                    // Entries uploaded as documents are shown from the server, their relative
                    // UrlIMG prefixed by Url_Web; images use IMGShow, the local path stored at
                    // upload.
                    string url = item.IsFile ? _connectAPI.Url_Web + item.UrlIMG : item.IMGShow;
                    list.Add(url);
                }
                param.Add("ImgURL", list);
                // file.ID doubles as the list index, which UploadFile and the delete command keep
                // equal, so the viewer opens at the tapped item.
                param.Add("Pos", file.ID);
                await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), param);
            }
            IsBusy = false;
        });

        public ICommand FilePicker_Deleted => new Command<Camera_FilePicker>((file) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            if (file != null)
            {
                long picID = file.PicID;
                int pos = file.ID;
                // ID is used as the index into the list. Example: IDs 0, 1, 2; deleting ID 1
                // removes index 1, then the loop turns the old 2 into 1, leaving 0, 1.
                ListTapTin_Temp.RemoveAt(pos);
                for (int i = 0; i < ListTapTin_Temp.Count; i++)
                {
                    if (ListTapTin_Temp[i].ID >= pos)
                    {
                        ListTapTin_Temp[i].ID--;
                    }
                }
                // A new list is bound so the view refreshes; the setter then points
                // ListTapTin_Temp at this copy.
                ListTapTin = new List<Camera_FilePicker>(ListTapTin_Temp);
            }
            IsBusy = false;
        });
        #endregion

        #region Load Media

        /// <summary>
        /// Tùy chọn
        /// </summary>
        private async void SelectOption()
        {
            // Only the second button label differs by platform and both lead to SelectFile; cancel
            // or dismissing the sheet falls through to default.
            var actionSheet = Device.RuntimePlatform == "iOS" ? new string[] { "Chụp hình", "Album" } : new string[] { "Chụp hình", "Tập tin" };
            string action = await Application.Current.MainPage.DisplayActionSheet("Chọn chức năng", "Hủy", null, actionSheet);
            switch (action)
            {
                case "Chụp hình":
                    TakePhoto();
                    break;
                case "Album":
                    SelectFile();
                    break;
                case "Tập tin":
                    SelectFile();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Take Photo
        /// </summary>
        private async void TakePhoto()
        {
            try
            {
                var selectedImage = await _common.TakePhoto();
                // A null result leaves the list untouched.
                if (selectedImage != null)
                {
                    IsUpload = true;
                    // Upload file
                    var listFile = await UploadFile(selectedImage.Path, false);
                    // UploadFile returns ListTapTin_Temp itself, so a copy is bound to give
                    // SetProperty a new reference.
                    ListTapTin = new List<Camera_FilePicker>(listFile);
                    IsUpload = false;
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Select Photo Album
        /// </summary>
        private async void PhotoAlbum()
        {
            try
            {
                // Same flow as TakePhoto, for one picked image.
                var photo = await _common.PickPhoto();
                if (photo != null)
                {
                    IsUpload = true;
                    var listFile = await UploadFile(photo.Path, false);
                    ListTapTin = new List<Camera_FilePicker>(listFile);
                    IsUpload = false;
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Select Files
        /// </summary>
        private async void SelectFile()
        {
            try
            {
                var value = await _common.PickMultiPhotosAsync();
                if (value != null)
                {
                    IsUpload = true;
                    // Starts from the current list so nothing is lost if no item uploads. Each
                    // UploadFile call returns the same growing temp list, so after the loop
                    // listFile holds every earlier file plus each new one that succeeded.
                    var listFile = ListTapTin ?? new List<Camera_FilePicker>();
                    foreach (var item in value)
                    {
                        if (item != null)
                        {
                            // Uploads run one after another, so each new entry's ID is the count
                            // at its turn and IDs stay in order. The raw bytes are passed along
                            // with the path.
                            listFile = await UploadFile(item.Path, false, null, item.DataArray);
                        }
                    }
                    ListTapTin = new List<Camera_FilePicker>(listFile);
                    IsUpload = false;
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }


        /// <summary>
        /// Opens ViewMedia at pos with the IMGShow path of every entry, unlike FilePicker_Selected,
        /// which uses server URLs for documents.
        /// </summary>
        private async void XemMedia(int pos, List<Camera_FilePicker> camera_FilePicker)
        {
            NavigationParameters param = new NavigationParameters();
            List<string> list = new List<string>();
            foreach (var item in camera_FilePicker)
            {
                list.Add(item.IMGShow);
            }
            param.Add("ImgURL", list);
            param.Add("Pos", pos);
            await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), param);
        }
        private void XoaMedia(Camera_FilePicker file)
        {
            // Removes entries whose ID matches file.ID, without renumbering the rest.
            for (int i = 0; i < ListTapTin.Count; i++)
            {
                if (ListTapTin[i].ID == file.ID)
                {
                    ListTapTin.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Upload file lên server
        /// </summary>
        private async Task<List<Camera_FilePicker>> UploadFile(string pathFile, bool isFile, string typeFile = null, byte[] b = null)
        {
            try
            {
                // The new entry's ID is the current count, so it equals its index once appended:
                // with two files, the third gets ID 2.
                int idFile = 0;
                if (_listTapTin?.Count > 0)
                {
                    idFile = _listTapTin.Count;
                }
                else
                {
                    // Binding a new list here also sets ListTapTin_Temp, which is null until
                    // ListTapTin is first assigned, so the Add below has a list to add to.
                    ListTapTin = new List<Camera_FilePicker>();
                }

                var result = await _connectAPI.UploadFile(pathFile, "DK_BanVe", isFile, b);

                if (!string.IsNullOrEmpty(result))
                {
                    // Removes every backslash, quote, tilde sequence from the reply before
                    // trimming.
                    result = result.Replace("\\\"~", "");

                    // Documents lose the first and last character, images only the first: for a
                    // reply xpathx, a document keeps path and an image keeps pathx.
                    string resultImg = isFile ? result.Substring(1, result.Length - 2) : result.Substring(1, result.Length - 1);

                    ListTapTin_Temp.Add(new Camera_FilePicker
                    {
                        ID = idFile,
                        IMGShow = isFile ? "fileType.png" : pathFile,
                        UrlIMG = resultImg,
                        IsFile = isFile
                    });
                }
                else
                {
                    // On an empty reply nothing is added, and the unchanged temp list is still
                    // returned.
                    _common.Toast("Tải tập tin không thành công", 2000, 2);
                }
                return ListTapTin_Temp;
            }
            catch (Exception e)
            {
                // The error is reported and the temp list returned as it stands, so callers rebind
                // what was already there.
                Crashes.TrackError(e);
                return ListTapTin_Temp;
            }
        }
        #endregion

        #region Data Combobox

        /// <summary>
        /// BindableProperty Phuong
        /// </summary>
        private List<DVC_FieldCombobox> _comboboxPhuong;
        public List<DVC_FieldCombobox> ComboboxPhuong
        {
            get { return _comboboxPhuong; }
            set { SetProperty(ref _comboboxPhuong, value); }
        }

        /// <summary>
        /// BindableProperty Duong
        /// </summary>
        private List<DVC_FieldCombobox> _comboboxDuong;
        public List<DVC_FieldCombobox> ComboboxDuong
        {
            get { return _comboboxDuong; }
            set { SetProperty(ref _comboboxDuong, value); }
        }

        /// <summary>
        /// Lựa chọn Phuong
        /// </summary>
        private DVC_FieldCombobox _selectCombobox_Phuong;
        public DVC_FieldCombobox SelectCombobox_Phuong
        {
            get { return _selectCombobox_Phuong; }
            set
            {
                SetProperty(ref _selectCombobox_Phuong, value);
                // Streets load for the new ward's key, or with null when the selection is cleared.
                GetDataCombobox_Duong(value?.Key);
                // The street setter ignores null, so DuongID and TenDuong are cleared by hand to
                // drop a street from the previous ward; GuiThongTin then rejects the form until a
                // new street is chosen.
                SelectCombobox_Duong = null;
                DKThietKeBanVe_Param.DuongID = 0;
                DKThietKeBanVe_Param.TenDuong = null;
                // Clearing the ward leaves the old PhuongID and TenPhuong in place.
                if (value != null)
                {
                    // Key is a string; Convert.ToInt64 gives 0 for null and throws on non-numeric
                    // text.
                    DKThietKeBanVe_Param.PhuongID = Convert.ToInt64(value.Key);
                    DKThietKeBanVe_Param.TenPhuong = value.Value;
                }
            }
        }

        /// <summary>
        /// Lựa chọn Duong
        /// </summary>
        private DVC_FieldCombobox _selectCombobox_Duong;
        public DVC_FieldCombobox SelectCombobox_Duong
        {
            get { return _selectCombobox_Duong; }
            set
            {
                SetProperty(ref _selectCombobox_Duong, value);
                // A null selection keeps the previous street fields; the ward setter is what
                // resets them.
                if (value != null)
                {
                    DKThietKeBanVe_Param.DuongID = Convert.ToInt64(value.Key);
                    DKThietKeBanVe_Param.TenDuong = value.Value;
                }
            }
        }

        /// <summary>
        /// Lấy dữ liệu combobox
        /// </summary>
        private async void GetDataCombobox_Phuong()
        {
            try
            {
                List<DVC_FieldCombobox> _fieldCombobox = new List<DVC_FieldCombobox>();
                // A null argument asks for the default district's wards. A null reply binds an
                // empty list rather than leaving the old one.
                var data = await _connectAPI.GetDM_Phuong(null);
                if (data != null)
                {
                    foreach (var item in data)
                    {
                        var CComboboxField = new DVC_FieldCombobox();
                        CComboboxField.Key = item.PhuongID;
                        CComboboxField.Value = item.TenPhuong;
                        _fieldCombobox.Add(CComboboxField);
                    }
                }
                // Bind Danh mục Phường
                ComboboxPhuong = _fieldCombobox;

            }
            catch (Exception)
            {
                // Failures are not reported and the ward list keeps its previous value.
                Debugger.Break();
            }
        }

        /// <summary>
        /// Lấy dữ liệu combobox
        /// </summary>
        private async void GetDataCombobox_Duong(string maPhuong)
        {
            try
            {
                List<DVC_FieldCombobox> FieldCombobox = new List<DVC_FieldCombobox>();
                // A null reply binds an empty street list, replacing the previous ward's streets.
                var data = await _connectAPI.GetDM_Duong(maPhuong);
                if (data != null)
                {
                    foreach (var item in data)
                    {
                        var CComboboxField = new DVC_FieldCombobox();
                        // DuongID is turned into the string Key that the street setter parses back
                        // to a long.
                        CComboboxField.Key = item.DuongID.ToString();
                        CComboboxField.Value = item.TenDuong;
                        FieldCombobox.Add(CComboboxField);
                    }
                }
                // Bind Danh mục Đường
                ComboboxDuong = FieldCombobox;

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }
        #endregion

        #region Gửi thông tin đăng ký Thiết kế Bản vẽ

        /// <summary>
        /// Gửi thông tin đăng ký thiết kế bản vẽ
        /// </summary>
        private async void PostDataToService()
        {
            try
            {
                // Blocks a second submit while one is in flight; GuiThongTin leaves IsBusy false
                // before calling here.
                if (IsBusy) return;
                IsBusy = true;
                _common.ShowLoading("Đang xử lý");

                DVC_DKDonViDoVe_Result _DKBV_Results = await _connectAPI.DVC_DKThietKeBanVe(DKThietKeBanVe_Param);

                if (_DKBV_Results != null)
                {

                    // The landowner name from the reply goes into the message, and the push is
                    // sent only when the reply lists device tokens.
                    if (_DKBV_Results.Tokens != null && _DKBV_Results.Tokens.Count > 0)
                    {
                        var title = "Thông báo";
                        var body = _DKBV_Results.TenChuDat + " đã chọn bạn làm đơn vị thiết kế đo vẽ!";
                        await _connectAPI.PushNotifiAsync(_DKBV_Results.Tokens, title, body, null, "DKBV");
                    }

                    // Busy state and the loading overlay end before the success page opens.
                    IsBusy = false;
                    _common.HideLoading();

                    NavigationParameters param = new NavigationParameters
                    {
                        { "DVDV", _DKBV_Results }
                    };
                    // The whole reply goes to the success page under the key DVDV.
                    await NavigationService.NavigateAsync(new Uri("/DVDV_DangKyThanhCong", UriKind.Relative), param);
                }
                else
                {
                    // A null reply takes the same path as an exception.
                    ErrorThongBao();
                }
            }
            catch (Exception ex)
            {
                ErrorThongBao();
                Crashes.TrackError(ex);
            }

        }
        /// <summary>
        /// Shared failure path: hides loading, clears IsBusy so the user can submit again, and
        /// shows a retry alert.
        /// </summary>
        private void ErrorThongBao()
        {
            _common.HideLoading();
            IsBusy = false;
            _common.Alert("Thông báo", "Gửi không thành công. Vui lòng gửi lại sau !", "Thoát");
        }

        #endregion

    }
}
