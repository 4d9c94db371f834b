/*
 * Backs a form for registering a unit. The user fills DonViDoVe_Ins_Param, picks a ward and then a
 * street from lists loaded from the server, and attaches two separate sets of documents. Index "1"
 * maps to ListTapTin_KD and any other index maps to ListTapTin_NL. Each photo or file is uploaded
 * as soon as it is picked: UploadFile appends an entry to the matching list in place, and the
 * caller then assigns a fresh copy so the bound view is notified. Entries carry an ID equal to
 * their list position, and both viewing and deleting rely on that. GuiThongTin checks the fields
 * in a fixed order, packs both lists' server paths into strings and hands off to
 * PostDataToService, which submits, sends a push to any returned tokens and returns to the root
 * page.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Services;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using Prism;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DonViDoVe
{
    public class DVDV_DangKyDonViViewModel : ViewModelBase
    {
        #region ==== Khởi tạo ====
        /// <summary>
        /// Both file lists start empty rather than null because UploadFile reads their Count
        /// directly. The phone number is prefilled from app settings and can still be edited before
        /// submitting.
        /// </summary>
        public DVDV_DangKyDonViViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings)
              : base(navigationService, common, appSettings)
        {
            ListTapTin_KD = new List<Camera_FilePicker>();
            ListTapTin_NL = new List<Camera_FilePicker>();
            DonViDoVe_Ins_Param = new DVC_DKDonViDoVe_Ins_Param();
            DonViDoVe_Ins_Param.SoDT = appSettings.SoDienThoai;
        }
        #endregion

        #region ==== Đăng ký kinh doanh ====
        private DVC_DKDonViDoVe_Ins_Param _donViDoVe_Ins_Param;
        public DVC_DKDonViDoVe_Ins_Param DonViDoVe_Ins_Param
        {
            get { return _donViDoVe_Ins_Param; }
            set
            {
                SetProperty(ref _donViDoVe_Ins_Param, value);
            }
        }

        private List<Camera_FilePicker> _listTapTin_KD;
        public List<Camera_FilePicker> ListTapTin_KD
        {
            get { return _listTapTin_KD; }
            set
            {
                SetProperty(ref _listTapTin_KD, value);
            }
        }

        private List<Camera_FilePicker> _listTapTin_NL;
        public List<Camera_FilePicker> ListTapTin_NL
        {
            get { return _listTapTin_NL; }
            set
            {
                SetProperty(ref _listTapTin_NL, value);
            }
        }

        private List<Camera_FilePicker> ListTapTin_Temp { get; set; }

        private bool _isUpload_KD = false;

        /// <summary>
        /// UploadFile sets this to true when an upload starts, and the method that called
        /// UploadFile sets it back to false after replacing the list.
        /// </summary>
        public bool IsUpload_KD
        {
            get { return _isUpload_KD; }
            set { SetProperty(ref _isUpload_KD, value); }
        }

        private bool _isUpload_NL = false;

        public bool IsUpload_NL
        {
            get { return _isUpload_NL; }
            set { SetProperty(ref _isUpload_NL, value); }
        }

        private bool _isToggle = true;

        public bool IsToggle
        {
            get { return _isToggle; }
            set { SetProperty(ref _isToggle, value); }
        }
        #endregion

        #region Components
        /// <summary>
        /// Wards load only on first arrival (NavigationMode.New). Coming back from a pushed page
        /// such as the media viewer keeps the current lists, selections and attached files.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                GetDataCombobox_Phuong();
            }
        }

        private List<DVC_FieldCombobox> _comboboxPhuong;
        public List<DVC_FieldCombobox> ComboboxPhuong
        {
            get { return _comboboxPhuong; }
            set
            {
                SetProperty(ref _comboboxPhuong, value);
            }
        }

        private List<DVC_FieldCombobox> _comboboxDuong;
        public List<DVC_FieldCombobox> ComboboxDuong
        {
            get { return _comboboxDuong; }
            set
            {
                SetProperty(ref _comboboxDuong, value);
            }
        }

        private DVC_FieldCombobox _selectCombobox_Phuong;
        public DVC_FieldCombobox SelectCombobox_Phuong
        {
            get { return _selectCombobox_Phuong; }
            set
            {
                SetProperty(ref _selectCombobox_Phuong, value);
                // Changing the ward reloads streets for the new key and clears the street choice.
                // The street setter ignores null, so DuongID and TenDuong are reset here
                // explicitly; a street from the old ward therefore cannot pass validation. A null
                // ward still empties the street but leaves PhuongID and TenPhuong unchanged.
                GetDataCombobox_Duong(value?.Key);
                SelectCombobox_Duong = null;
                DonViDoVe_Ins_Param.DuongID = 0;
                DonViDoVe_Ins_Param.TenDuong = null;
                if (value != null)
                {
                    // The key is a string, and Convert.ToInt64 turns it into the numeric ID that
                    // GuiThongTin requires to be above zero.
                    DonViDoVe_Ins_Param.PhuongID = Convert.ToInt64(value.Key);
                    DonViDoVe_Ins_Param.TenPhuong = value.Value;
                }
            }
        }

        private DVC_FieldCombobox _selectCombobox_Duong;
        public DVC_FieldCombobox SelectCombobox_Duong
        {
            get { return _selectCombobox_Duong; }
            set
            {
                SetProperty(ref _selectCombobox_Duong, value);
                // A null selection, such as the one the ward setter assigns, leaves the street
                // fields of the param unchanged.
                if (value != null)
                {
                    DonViDoVe_Ins_Param.DuongID = Convert.ToInt64(value.Key);
                    DonViDoVe_Ins_Param.TenDuong = value.Value;
                }
            }
        }

        /// <summary>
        /// This runs as async void and is not awaited, so ComboboxPhuong is replaced only when the
        /// call finishes. A null service result gives an empty list. On an exception the property
        /// keeps its old value and the error is reported to App Center.
        /// </summary>
        private async void GetDataCombobox_Phuong()
        {
            try
            {
                List<DVC_FieldCombobox> _fieldCombobox = new List<DVC_FieldCombobox>();
                // Null filter asks for the default district's wards.
                var result = await _connectAPI.GetDM_Phuong(null);
                if (result != null)
                {
                    foreach (var items in result)
                    {
                        DVC_FieldCombobox field = new DVC_FieldCombobox();
                        field.Key = items.PhuongID;
                        field.Value = items.TenPhuong;
                        _fieldCombobox.Add(field);
                    }
                }
                ComboboxPhuong = _fieldCombobox;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Street IDs arrive as numbers and are stored as strings to fit the combobox shape. On an
        /// exception ComboboxDuong keeps its previous list, and Debugger.Break runs instead of any
        /// report.
        /// </summary>
        private async void GetDataCombobox_Duong(string maPhuong)
        {
            try
            {
                List<DVC_FieldCombobox> FieldCombobox = new List<DVC_FieldCombobox>();
                var result = await _connectAPI.GetDM_Duong(maPhuong);
                if (result != null)
                {
                    foreach (var items in result)
                    {
                        DVC_FieldCombobox field = new DVC_FieldCombobox();
                        field.Key = items.DuongID.ToString();
                        field.Value = items.TenDuong;
                        FieldCombobox.Add(field);
                    }
                }
                ComboboxDuong = FieldCombobox;
            }
            catch (Exception)
            {
                Debugger.Break();
            }
        }
        #endregion

        #region ==== Chọn File ====
        public ICommand SelectDMFile
        {
            get
            {
                // SelectOption is async void and returns at its first await, so IsBusy is cleared
                // as soon as the action sheet appears, not when the upload finishes.
                return new Command<string>((index) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    SelectOption(index);
                    IsBusy = false;
                });
            }
        }
        #endregion

        #region === Xem chi tiết File ===
        public ICommand FilePicker_Selected_KD
        {
            get
            {
                return new Command<Camera_FilePicker>((file) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    // XemMedia is also async void and not awaited. Index "1" selects the KD list
                    // and "2" selects the NL list.
                    XemMedia("1", file);
                    IsBusy = false;
                });
            }
        }

        public ICommand FilePicker_Selected_NL
        {
            get
            {
                return new Command<Camera_FilePicker>((file) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    XemMedia("2", file);
                    IsBusy = false;
                });
            }
        }
        #endregion

        #region === Xóa File ===
        public ICommand FilePicker_Deleted_KD
        {
            get
            {
                return new Command<Camera_FilePicker>((file) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    // XoaMedia is synchronous, so here the busy guard covers the whole removal.
                    XoaMedia("1", file);
                    IsBusy = false;
                });
            }
        }

        public ICommand FilePicker_Deleted_NL
        {
            get
            {
                return new Command<Camera_FilePicker>((file) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    XoaMedia("2", file);
                    IsBusy = false;
                });
            }
        }
        #endregion

        #region ==== SelectOption ====
        private async void SelectOption(string index)
        {
            string[] _strSelect;
            // iOS offers "Album" and other platforms offer "Tập tin", but both lead to SelectFile.
            // Cancelling returns a string that matches no case, so nothing happens.
            if (Device.RuntimePlatform == Device.iOS)
                _strSelect = new string[] { "Chụp hình", "Album" };
            else
                _strSelect = new string[] { "Chụp hình", "Tập tin" };
            var selectFunction = await Application.Current.MainPage.DisplayActionSheet("Chọn chức năng", "Hủy", null, _strSelect);
            switch (selectFunction)
            {
                case "Chụp hình":
                    TakePhoto(index);
                    break;
                case "Album":
                    SelectFile(index);
                    break;
                case "Tập tin":
                    SelectFile(index);
                    break;
            }
        }
        #endregion

        #region ==== Chụp hình ====
        private async void TakePhoto(string index)
        {
            try
            {
                MediaFile photo = await _common.TakePhoto();
                if (photo != null)
                {
                    // UploadFile appends to the field list itself and returns that same instance.
                    // Wrapping it in a new List gives SetProperty a different reference, so the
                    // change notification fires. The upload flag is reset here because UploadFile
                    // only ever sets it.
                    var _dataTapTIn = await UploadFile(index, photo.Path, false);
                    if (index == "1")
                    {
                        ListTapTin_KD = new List<Camera_FilePicker>(_dataTapTIn);
                        IsUpload_KD = false;
                    }
                    else
                    {
                        ListTapTin_NL = new List<Camera_FilePicker>(_dataTapTIn);
                        IsUpload_NL = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        #endregion

        #region ==== Mở Album ====
        private async void PhotoAlbum(string index)
        {
            try
            {
                MediaFile photo = await _common.PickPhoto();
                if (photo != null)
                {
                    var _dataTapTIn = await UploadFile(index, photo.Path, false);
                    if (index == "1")
                    {
                        ListTapTin_KD = new List<Camera_FilePicker>(_dataTapTIn);
                        IsUpload_KD = false;
                    }
                    else
                    {
                        ListTapTin_NL = new List<Camera_FilePicker>(_dataTapTIn);
                        IsUpload_NL = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        #endregion

        #region ==== Mở Tập Tin ====
        private async void SelectFile(string index)
        {
            try
            {
                // Several items may come back. Each non-null one is uploaded and awaited in turn,
                // so IDs are assigned in pick order.
                IList<MediaFileResult> photo = await _common.PickMultiPhotosAsync();
                if (photo != null)
                {
                    // Starting from the current list means an empty pick still reassigns the list
                    // and resets the upload flag.
                    List<Camera_FilePicker> _dataTapTIn = (index == "1" ? ListTapTin_KD : ListTapTin_NL) ?? new List<Camera_FilePicker>();
                    foreach (MediaFileResult item in photo)
                    {
                        if (item != null)
                        {
                            // Each call returns the updated field list, so after the loop this
                            // holds every successful upload. Failed items only produce a toast and
                            // are absent from the list.
                            _dataTapTIn = await UploadFile(index, item.Path, false, data: item.DataArray);
                        }

                    }
                    if (index == "1")
                    {
                        ListTapTin_KD = new List<Camera_FilePicker>(_dataTapTIn);
                        IsUpload_KD = false;
                    }
                    else
                    {
                        ListTapTin_NL = new List<Camera_FilePicker>(_dataTapTIn);
                        IsUpload_NL = false;
                    }
                }

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        #endregion

        #region ==== Xem chi tiết ====
        private async void XemMedia(string index, Camera_FilePicker file)
        {
            // Reads the backing fields directly. A null or empty list means nothing is opened.
            List<Camera_FilePicker> _data = index == "1" ? _listTapTin_KD : _listTapTin_NL;
            if (_data != null && _data.Count > 0)
            {
                NavigationParameters _parameter = new NavigationParameters();
                List<string> _baseImg = new List<string>();
                foreach (var items in _data)
                {
                    // Photos are shown from their local path in IMGShow. Files (IsFile) are loaded
                    // from the server by joining Url_Web with the trimmed UrlIMG.
                    string load = items.IsFile == false ? items.IMGShow : _connectAPI.Url_Web + items.UrlIMG;
                    _baseImg.Add(load);
                }
                _parameter.Add("ImgURL", _baseImg);
                // Pos is the tapped entry's ID. It matches the entry's position in ImgURL because
                // IDs track list positions.
                _parameter.Add("Pos", file.ID);
                await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), _parameter);
            }
        }
        #endregion

        #region ==== Xóa ====
        private void XoaMedia(string index, Camera_FilePicker file)
        {
            List<Camera_FilePicker> _data = index == "1" ? _listTapTin_KD : _listTapTin_NL;
            if (file != null)
            {
                // The entry is removed by ID rather than by reference, so it must sit at index ID.
                // The loop then shifts later IDs down to keep that true. Example: with IDs 0, 1,
                // 2, deleting ID 1 leaves 0 and 2, and the 2 becomes 1.
                int id = file.ID;
                _data.RemoveAt(id);
                for (int i = 0; i < _data.Count; i++)
                {
                    if (_data[i].ID >= id)
                    {
                        _data[i].ID--;
                    }
                }
                // A fresh list is assigned again so the bound view is notified of the removal.
                if (index == "1")
                    ListTapTin_KD = new List<Camera_FilePicker>(_data);
                else
                    ListTapTin_NL = new List<Camera_FilePicker>(_data);
            }
        }
        #endregion

        #region ==== Đăng ký kinh doanh ====
        private async Task<List<Camera_FilePicker>> UploadFile(String index, String pathFile, Boolean isFile, string typeFile = null, byte[] data = null)
        {
            // idFile ends up equal to the current count in both branches (0 for an empty list),
            // which is exactly the index the new entry gets when it is appended.
            Int32 idFile = 0;
            Int32 _count = 0;
            List<Camera_FilePicker> _listTapTin_Temp = new List<Camera_FilePicker>();
            if (index == "1")
            {
                // Raises the upload flag for the bound view. Clearing it is left to the caller.
                IsUpload_KD = true;
                _count = _listTapTin_KD.Count;
                // The temporary list is the field list itself, not a copy, so the Add below
                // changes ListTapTin_KD or ListTapTin_NL before the caller reassigns it.
                _listTapTin_Temp = _listTapTin_KD;
            }
            else
            {
                IsUpload_NL = true;
                _count = _listTapTin_NL.Count;
                _listTapTin_Temp = _listTapTin_NL;
            }
            if (_count > 0)
            {
                idFile = _count++;
            }
            try
            {
                // Sends the local path, plus the raw bytes when they are given (as from the
                // multi-pick), under the "DK_BanVe" target. The returned string is taken as the
                // stored path.
                var _pathFile = await _connectAPI.UploadFile(pathFile, "DK_BanVe", isFile, data);
                if (!string.IsNullOrEmpty(_pathFile))
                {
                    // The returned path is trimmed before it is stored: for photos only the first
                    // character is dropped, and for files both the first and the last are dropped.
                    var _pathclean = isFile ? (_pathFile.Substring(1, _pathFile.Length - 2)) : _pathFile.Substring(1, _pathFile.Length - 1);
                    var _image = new Camera_FilePicker
                    {
                        ID = idFile,
                        IMGShow = isFile == true ? "fileType.png" : pathFile,
                        UrlIMG = _pathclean,
                        IsFile = isFile
                    };
                    _listTapTin_Temp.Add(_image);
                }
                else
                {
                    // On an empty response nothing is added, so the list comes back unchanged and
                    // the caller's reassignment only refreshes the view.
                    _common.Toast("Tải tập tin không thành công", 2000, 2, null);
                }
                return _listTapTin_Temp;
            }
            catch (Exception error)
            {
                // Any exception during upload is reported and the list is returned as it was,
                // without the new entry.
                Crashes.TrackError(error);
                return _listTapTin_Temp;
            }
        }

        public ICommand GuiThongTin
        {
            get
            {
                return new Command(() =>
                {
                    // Checks run in this order and stop at the first failure with a red toast.
                    // Nothing is submitted until every check passes.
                    if (string.IsNullOrWhiteSpace(_donViDoVe_Ins_Param.SoCN_DKKD))
                    {
                        _common.Toast("Chưa nhập số chứng nhận", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(_donViDoVe_Ins_Param.TenDonVi))
                    {
                        _common.Toast("Chưa nhập tên công ty", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(_donViDoVe_Ins_Param.SoNha))
                    {
                        _common.Toast("Chưa nhập số nhà", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    // Zero means no ward has been chosen. Only the ward setter assigns PhuongID,
                    // and every ward change resets DuongID to 0, so the street check below fails
                    // until a new street is picked.
                    if (_donViDoVe_Ins_Param.PhuongID <= 0)
                    {
                        _common.Toast("Chưa chọn phường", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    if (_donViDoVe_Ins_Param.DuongID <= 0)
                    {
                        _common.Toast("Chưa chọn đường", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    // SoDT starts from app settings but is still checked, so an invalid stored
                    // number blocks the submit until the user edits it.
                    if (string.IsNullOrWhiteSpace(_donViDoVe_Ins_Param.SoDT) || _common.IsPhoneNumber(_donViDoVe_Ins_Param.SoDT) == false)
                    {
                        _common.Toast("Chưa nhập số điện thoại hoặc số điện thoại không đúng", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(_donViDoVe_Ins_Param.Email) || _common.IsValidEmail(_donViDoVe_Ins_Param.Email) == false)
                    {
                        _common.Toast("Chưa nhập Email hoặc Email không đúng", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    // Both document sets are required, with at least one entry each.
                    if (ListTapTin_KD == null || ListTapTin_KD.Count == 0)
                    {
                        _common.Toast("Chưa chọn giấy chứng nhận kinh doanh", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    if (ListTapTin_NL == null || ListTapTin_NL.Count == 0)
                    {
                        _common.Toast("Chưa chọn giấy chứng nhận năng lực", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    // Each non-empty server path is followed by the "☺" separator, including the
                    // last one. For example, paths a and b give "a☺b☺". Entries without a path are
                    // skipped.
                    String listFile_KD = "";
                    foreach (var item in ListTapTin_KD)
                    {
                        if (item != null && !string.IsNullOrEmpty(item.UrlIMG))
                        {
                            listFile_KD = listFile_KD + item.UrlIMG + "☺";
                        }
                    }
                    DonViDoVe_Ins_Param.File_DKKD = listFile_KD;
                    String listFile_NL = "";
                    foreach (var item in ListTapTin_NL)
                    {
                        if (item != null && !string.IsNullOrEmpty(item.UrlIMG))
                        {
                            listFile_NL = listFile_NL + item.UrlIMG + "☺";
                        }
                    }
                    DonViDoVe_Ins_Param.File_NLuc = listFile_NL;
                    // This call is not awaited, so the command returns while the submit runs.
                    // PostDataToService's own IsBusy check blocks a second submit in the meantime.
                    PostDataToService();
                });
            }
        }

        private async void PostDataToService()
        {
            try
            {
                // The busy flag set here stays set for the whole request and is cleared on every
                // exit path below.
                if (IsBusy)
                    return;
                IsBusy = true;
                _common.ShowLoading("Đang xử lý");

                var data = await _connectAPI.DVC_DonViThietKe_Ins(_donViDoVe_Ins_Param);
                if (data != null)
                {
                    // A non-empty ThongBao ends the request: its text is shown, and the user stays
                    // on the form with the loader hidden.
                    if (!string.IsNullOrEmpty(data.ThongBao))
                    {
                        _common.HideLoading();
                        IsBusy = false;
                        _common.Alert("Thông báo", data.ThongBao, "Thoát");
                        return;
                    }
                    // Returned tokens receive a push naming the unit. An exception in this push
                    // falls into the catch and shows the failure alert, even though the insert
                    // call has already returned.
                    if (data.Tokens != null && data.Tokens.Count > 0)
                    {
                        var title = "Thông báo";
                        var content = _donViDoVe_Ins_Param.TenDonVi + " đã đăng ký đo vẽ.";
                        await _connectAPI.PushNotifiAsync(data.Tokens, title, content, "", "DVDV");
                    }
                    _common.HideLoading();
                    // The success alert is awaited, so navigation to the root happens only after
                    // the user dismisses it.
                    await _common.AlertAsync("Thông báo", data.ThongBaoSuccess, "Đóng");
                    await NavigationService.GoBackToRootAsync();
                    IsBusy = false;
                }
                else
                {
                    ErrorThongBao();
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                ErrorThongBao();
            }
        }

        /// <summary>
        /// Shared failure path for a null response and for any exception. It hides the loader,
        /// shows a generic retry message and releases IsBusy.
        /// </summary>
        private void ErrorThongBao()
        {
            _common.HideLoading();
            _common.Alert("Thông báo", "Gửi không thành công. Vui lòng gửi lại sau !", "Thoát");
            IsBusy = false;
        }
        #endregion
    }
}
