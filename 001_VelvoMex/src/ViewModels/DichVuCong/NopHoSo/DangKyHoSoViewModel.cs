/*
 * Drives a three-step application form whose current step is held as the string StepActive.
 * Leaving a step runs ValidateListFields, which sets that step's CheckDone flag. Saving requires
 * steps 2 and 3 to be done, at least one field, and at least one uploaded file in every file slot;
 * PostDataToService then serialises the files and field values to JSON, submits them, sends push
 * notifications and opens the success page. Picking a photo or file goes through SelectOption,
 * then TakePhoto or SelectFile, then UploadFile, which appends to the slot held in LstFile_Temp.
 * Most commands share IsBusy so they do not overlap.
 */
using Acr.UserDialogs;
using VelvoMex.Models;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DichVuCong.NopHoSo
{
    public partial class DangKyHoSoViewModel
    {
        public List<Grouping<string, DVC_GetLstFields>> LstFields
        {
            get { return _lstFields; }
            set { SetProperty(ref _lstFields, value); }
        }

        public int HeightListFile
        {
            get { return _heightListFile; }
            set { SetProperty(ref _heightListFile, value); }
        }

        public string MoTaNgan
        {
            get { return _moTaNgan; }
            set { SetProperty(ref _moTaNgan, value); }
        }

        public bool IsBanVe
        {
            get { return _isBanVe; }
            set { SetProperty(ref _isBanVe, value); }
        }

        public ObservableCollection<DVC_DMFile> LstFile
        {
            get { return _lstFile; }
            set
            {
                SetProperty(ref _lstFile, value);
                // Keeps LstFile_Temp pointing at the same collection whenever LstFile is replaced,
                // because UploadFile and the file picker commands look up slots through
                // LstFile_Temp.
                LstFile_Temp = _lstFile;
            }
        }

        //Xử lý hình ảnh
        private ObservableCollection<DVC_DMFile> LstFile_Temp { get; set; }

        #region ThongTin
        public string StepActive
        {
            get { return _stepActive; }
            set { SetProperty(ref _stepActive, value); }
        }

        public bool CheckDone_Step1
        {
            get { return _checkDone_Step1; }
            set { SetProperty(ref _checkDone_Step1, value); }
        }

        public bool CheckDone_Step2
        {
            get { return _checkDone_Step2; }
            set { SetProperty(ref _checkDone_Step2, value); }
        }

        public bool CheckDone_Step3
        {
            get { return _checkDone_Step3; }
            set { SetProperty(ref _checkDone_Step3, value); }
        }
        public DVC_ThongTinNguoiNop ThongTinNguoiNop
        {
            get { return _thongTinNguoiNop; }
            set { SetProperty(ref _thongTinNguoiNop, value); }
        }

        public string GioiThieu
        {
            get { return _gioiThieu; }
            set { SetProperty(ref _gioiThieu, value); }
        }
        #endregion ThongTin
        /// <summary>
        /// Steps are strings because the commands receive them as string parameters; the form
        /// starts on step "1".
        /// </summary>
        private string _stepActive = "1";
    }

    public partial class DangKyHoSoViewModel
    {
        #region Event
        /// <summary>
        /// Jumps straight to the step passed in, validating the step being left first so its
        /// CheckDone flag is up to date.
        /// </summary>
        public ICommand OnClickActive
        {
            get
            {
                return new Command<string>((index) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    if (!string.IsNullOrEmpty(index))
                    {
                        // Validates the step being left, not the target, so jumping ahead still
                        // records whether the current step was filled in.
                        ValidateListFields(_stepActive);
                        StepActive = index;
                    }

                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Moves by a relative offset taken from the parameter, except for "-2", which leaves the
        /// form for the DVDV_List page and carries the field and procedure codes along.
        /// </summary>
        public ICommand OnClickSteps
        {
            get
            {
                return new Command<string>(async (index) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    if (!string.IsNullOrEmpty(index))
                    {
                        if (index == "-2")
                        {
                            var parameters = new NavigationParameters();
                            parameters.Add("MaLinhVuc", _maLinhVuc);
                            parameters.Add("TenLinhVuc", _tenLinhVuc);
                            parameters.Add("MaThuTuc", _maThuTuc);
                            parameters.Add("TenThuTuc", _tenThuTuc);

                            await NavigationService.NavigateAsync(new Uri("/DVDV_List", UriKind.Relative), parameters);
                        }
                        else
                        {
                            ValidateListFields(_stepActive);

                            // The offset is added to the current step; from "2", index "1" gives
                            // "3" and index "-1" gives "1".
                            int stepNext = Convert.ToInt32(StepActive) + Convert.ToInt32(index);
                            StepActive = stepNext.ToString();
                        }
                    }

                    IsBusy = false;
                });
            }
        }

        public ICommand OnClickLuu
        {
            get
            {
                return new Command(() =>
                {
                    // Submission is blocked when step 2 or step 3 is unfinished.
                    if (!CheckDone_Step2 || !CheckDone_Step3)
                    {
                        _common.Toast("Vui lòng nhập đầy đủ thông tin !", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    // With no fields loaded, for example after a failed InitData, the form cannot
                    // be sent.
                    if (_lstFields == null || _lstFields.Count == 0)
                    {
                        _common.Toast("Không thể gửi!", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    //Check Files
                    bool checkFiles = true;
                    // Every file slot must hold at least one uploaded file; a null or empty slot
                    // list also blocks sending.
                    if (_lstFile != null && _lstFile.Count > 0)
                    {
                        foreach (var item in _lstFile)
                        {
                            if (item.ListTapTin == null || item.ListTapTin.Count == 0)
                            {
                                checkFiles = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        checkFiles = false;
                    }

                    if (!checkFiles)
                    {
                        _common.Toast("Vui lòng gửi đầy đủ hồ sơ đính kèm !", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    // PostDataToService sets IsBusy itself and returns at once if another task
                    // already holds it.
                    PostDataToService();
                });
            }
        }

        /// <summary>
        /// Opens the media viewer on the sample image of each file slot, starting at the first one.
        /// </summary>
        public ICommand XemMauHoSoMinhHoa
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    if (_lstFile != null)
                    {
                        NavigationParameters parameters = new NavigationParameters();

                        List<string> imgURL = new List<string>();
                        foreach (var item in _lstFile)
                        {
                            imgURL.Add(item.Template_Mau);
                        }

                        parameters.Add("ImgURL", imgURL);
                        parameters.Add("Pos", 0);

                        await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), parameters);
                    }

                    IsBusy = false;
                });
            }
        }

        public ICommand ShowListThanhPhanHS
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    if (_lstFile != null)
                    {
                        NavigationParameters parameters = new NavigationParameters();
                        // The modal receives the same LstFile collection instance, not a copy.
                        parameters.Add("LstFile", LstFile);

                        await NavigationService.NavigateAsync(new Uri("NavigationPage/ThanhPhanHSModal", UriKind.Relative), parameters, useModalNavigation: true);
                    }

                    IsBusy = false;
                });
            }
        }

        public ICommand SelectDMFile
        {
            get
            {
                return new Command<DVC_DMFile>((file) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    SelectOption(file);

                    IsBusy = false;
                });
            }
        }

        public ICommand FilePicker_Selected
        {
            get
            {
                return new Command<Camera_FilePicker>(async (file) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    // PicID identifies the file slot, while the picker's own ID is its position in
                    // that slot's list and becomes the viewer's start position.
                    var fileDM = LstFile_Temp.Where(x => x.ID == file.PicID)?.FirstOrDefault();
                    if (fileDM != null && fileDM.ListTapTin != null && fileDM.ListTapTin.Count > 0)
                    {
                        NavigationParameters parameters = new NavigationParameters();

                        List<string> imgURL = new List<string>();
                        foreach (var item in fileDM.ListTapTin)
                        {
                            // Uploaded non-image files are shown from the web base URL plus their
                            // server path; photos are shown from IMGShow, which UploadFile sets to
                            // the local path.
                            var filePath = item.IsFile ? _connectAPI.Url_Web + item.UrlIMG : item.IMGShow;

                            imgURL.Add(filePath);
                        }

                        parameters.Add("ImgURL", imgURL);
                        parameters.Add("Pos", file.ID);

                        await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), parameters);
                    }

                    IsBusy = false;
                });
            }
        }

        public ICommand FilePicker_Deleted
        {
            get
            {
                return new Command<Camera_FilePicker>((file) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    // Removes the picked item by its position, then shifts down the IDs of later
                    // items so each ID stays equal to its index; IDs 0,1,2,3 with 1 deleted become
                    // 0,1,2.
                    long _picID = file.PicID;

                    var fileDM = LstFile_Temp.Where(x => x.ID == _picID).FirstOrDefault();
                    if (fileDM != null && fileDM.ListTapTin != null && fileDM.ListTapTin.Count > 0)
                    {
                        int _idx = file.ID;
                        fileDM.ListTapTin.RemoveAt(_idx);

                        for (int i = 0; i < fileDM.ListTapTin.Count; i++)
                        {
                            if (fileDM.ListTapTin[i].ID >= _idx)
                            {
                                fileDM.ListTapTin[i].ID--;
                            }
                        }
                    }

                    LstFile.Where(x => x.ID == _picID).FirstOrDefault().ListTapTin = new List<Camera_FilePicker>(fileDM.ListTapTin);

                    IsBusy = false;
                });
            }
        }
        #endregion

        #region Function

        /// <summary>
        /// iOS offers "Album" and other platforms offer "Tập tin", but both lead to SelectFile;
        /// cancelling or dismissing the sheet falls through to the default case and does nothing.
        /// </summary>
        private async void SelectOption(DVC_DMFile file)
        {
            var selectOption = Device.RuntimePlatform == "iOS" ?
                new string[] { "Chụp hình", "Album" } :
                new string[] { "Chụp hình", "Tập tin" };
            string result = await Application.Current.MainPage.DisplayActionSheet("Chọn chức năng", "Hủy", null, selectOption);
            switch (result)
            {
                case "Chụp hình":
                    TakePhoto(file);
                    break;
                case "Album":
                    SelectFile(file);
                    break;
                case "Tập tin":
                    SelectFile(file);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Takes one photo, flags the slot as uploading while it is sent, then stores the slot's
        /// returned list and recalculates the list height.
        /// </summary>
        private async void TakePhoto(DVC_DMFile file)
        {
            try
            {
                var tp = await _common.TakePhoto();

                if (tp != null)
                {
                    var _fileID = LstFile.Where(x => x.ID == file.ID).FirstOrDefault();
                    _fileID.IsUpload = true;
                    // UploadFile returns the slot's list, unchanged when the five-file limit is
                    // reached or the upload fails.
                    List<Camera_FilePicker> DocsList_Temp = await UploadFile(file, tp.Path, false);
                    _fileID.IsUpload = false;
                    _fileID.ListTapTin = new List<Camera_FilePicker>(DocsList_Temp);

                    SetHeightListFile();
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        private async void PhotoAlbum(DVC_DMFile file)
        {
            try
            {
                var tp = await _common.PickPhoto();

                if (tp != null)
                {
                    var _fileID = LstFile.Where(x => x.ID == file.ID).FirstOrDefault();
                    _fileID.IsUpload = true;
                    List<Camera_FilePicker> DocsList_Temp = await UploadFile(file, tp.Path, false);
                    _fileID.IsUpload = false;
                    _fileID.ListTapTin = new List<Camera_FilePicker>(DocsList_Temp);

                    SetHeightListFile();
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        private async void SelectFile(DVC_DMFile file)
        {
            try
            {
                // Lets the user pick several items; each non-null one is uploaded in turn into the
                // same slot.
                var gt = await _common.PickMultiPhotosAsync();

                if (gt != null)
                {
                    var _fileID = LstFile.Where(x => x.ID == file.ID).FirstOrDefault();
                    _fileID.IsUpload = true;
                    List<Camera_FilePicker> DocsList_Temp = _fileID.ListTapTin ?? new List<Camera_FilePicker>();

                    foreach (var item in gt)
                    {
                        if (item != null)
                        {
                            // Each upload appends to the same slot list and returns it, so keeping
                            // the last result keeps every file; if all picks are null the slot
                            // keeps the files it had.
                            DocsList_Temp = await UploadFile(file, item.Path, false, null, item.DataArray);
                        }
                    }

                    _fileID.IsUpload = false;
                    _fileID.ListTapTin = new List<Camera_FilePicker>(DocsList_Temp);
                    SetHeightListFile();
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Opens the media viewer on the IMGShow value of every item, starting at pos.
        /// </summary>
        private async void XemMedia(int pos, List<Camera_FilePicker> camera_FilePicker)
        {
            NavigationParameters parameters = new NavigationParameters();

            List<string> imgURL = new List<string>();
            foreach (var item in camera_FilePicker)
            {
                imgURL.Add(item.IMGShow);
            }

            parameters.Add("ImgURL", imgURL);
            parameters.Add("Pos", pos);

            await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), parameters);
        }

        /// <summary>
        /// Removes from the slot in LstFile each item whose ID matches the given one.
        /// </summary>
        private void XoaMedia(Camera_FilePicker file)
        {
            DVC_DMFile fileDM = LstFile.Where(x => x.ID == file.PicID).FirstOrDefault();
            for (int i = 0; i < fileDM.ListTapTin.Count; i++)
            {
                if (fileDM.ListTapTin[i].ID == file.ID)
                {
                    fileDM.ListTapTin.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Uploads one file into a slot and returns the slot's list. Each slot holds at most five
        /// files, and the new item's ID equals the current count, so it matches its index; with 2
        /// files already present, the new ID is 2.
        /// </summary>
        private async Task<List<Camera_FilePicker>> UploadFile(DVC_DMFile file, string pathFile, bool isFile, string typeFile = null, byte[] data = null)
        {
            int idFile = 0;

            DVC_DMFile dmFile = LstFile_Temp.Where(x => x.ID == file.ID).FirstOrDefault();
            try
            {
                // When the slot has no list, the count is null; lifted comparisons with null are
                // false, so the code skips the limit and creates a new list.
                int? _soLuong = dmFile.ListTapTin?.Count;
                if (_soLuong >= 5)
                {
                    _common.Toast("Tải tối đa chỉ 5 tập tin", 3000, 3, "#FF0000");
                    return dmFile.ListTapTin;
                }

                if (_soLuong > 0)
                {
                    idFile = (int)_soLuong;
                }
                else
                {
                    dmFile.ListTapTin = new List<Camera_FilePicker>();
                }

                var dataResult = await _connectAPI.UploadFile(pathFile, "DK_BanVe", isFile, data);
                if (!string.IsNullOrEmpty(dataResult))
                {
                    // After a marker sequence is stripped, the first character is dropped, and for
                    // non-image files the last one too; for a 5-character result, files keep
                    // characters 1 to 3 and other uploads keep 1 to 4.
                    dataResult = dataResult.Replace("\\\"~", "");
                    string _url = isFile ? dataResult.Substring(1, dataResult.Length - 2) : dataResult.Substring(1, dataResult.Length - 1);
                    dmFile.ListTapTin.Add(new Camera_FilePicker
                    {
                        PicID = file.ID,
                        ID = idFile,
                        IMGShow = isFile ? "fileType.png" : pathFile,
                        UrlIMG = _url,
                        IsFile = isFile
                    });
                }
                else
                {
                    // On an empty server reply only a toast is shown and no item is added.
                    _common.Toast("Tải tập tin không thành công", 2000, 2, null);
                }

                return dmFile.ListTapTin;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return dmFile.ListTapTin;
            }
        }

        /// <summary>
        /// Loads the form. It fetches the field definitions, loads each field's dropdown data, and
        /// copies drawing-record values in when isThongTin is true. It then groups the fields and
        /// loads the file slots; if loading the file slots fails, it asks whether to retry.
        /// </summary>
        private async void InitData(string maThuTuc, bool isThongTin)
        {
            _common.ShowLoading("Đang tải dữ liệu");

            // Resetting first means a failed or empty fetch leaves an empty list, which OnClickLuu
            // then refuses to send.
            LstFields = new List<Grouping<string, DVC_GetLstFields>>();

            try
            {
                var data = await _connectAPI.GetLstFields(maThuTuc);
                if (data != null && data.Count > 0)
                {
                    #region Combobox
                    // The group-numbering counter is captured by the Select lambda below; keys "A"
                    // and "B" become "1. A" and "2. B".
                    int i = 1;

                    foreach (var item in data)
                    {
                        #region API Combobox
                        if (!string.IsNullOrEmpty(item.MethodAPI))
                        {
                            // MethodAPI is a URL, and IDCombo and ValueCombo name the properties
                            // read as each option's key and value.
                            item.ComboboxData = await GetDataCombobox(item.MethodAPI, item.IDCombo, item.ValueCombo);
                        }

                        switch (item.MaField)
                        {
                            case "QuanPhuongDuong":
                                {
                                    item.ComboboxQuan = await GetDataCombobox_Quan();
                                    break;
                                }
                            case "PhuongDuong":
                                {
                                    item.ComboboxPhuong = await GetDataCombobox_Phuong();
                                    break;
                                }
                            default:
                                break;
                        }

                        if (isThongTin)
                        {
                            switch (item.MaField)
                            {
                                case "ST":
                                    {
                                        item.DataInput = _thongTinNguoiNop.SoTo;
                                        break;
                                    }
                                case "STH":
                                    {
                                        item.DataInput = _thongTinNguoiNop.SoThua;
                                        break;
                                    }
                                case "SN":
                                    {
                                        item.DataInput = _thongTinNguoiNop.SoNha;
                                        break;
                                    }
                                case "PhuongDuong":
                                    {
                                        if (item.ComboboxPhuong != null)
                                        {
                                            // A street is preselected only when the ward list
                                            // loaded; a null DuongID leaves no selection.
                                            item.DuongID_Selected = _thongTinNguoiNop.DuongID != null ? _thongTinNguoiNop.DuongID.ToString() : null;
                                        }

                                        break;
                                    }
                                default:
                                    {
                                        break;
                                    }
                            }
                        }
                        #endregion
                    }
                    #endregion

                    //Check xem có phải bản vẽ đồ thị
                    IsBanVe = data.First().IsBanVe == true ? true : false;
                    MoTaNgan = data.First().MoTaNgan;
                    
                    #region Group
                    // Groups are sorted by group name, and fields inside each group by SoThuTu.
                    LstFields = data.GroupBy(result => result.TenGroup)
                                .OrderBy(result => result.Key)
                                .Select(resultGroup =>
                                {
                                    return new Grouping<string, DVC_GetLstFields>($"{i++}. {resultGroup.Key}", resultGroup.OrderBy(x => x.SoThuTu).ToList());
                                })
                                .ToList();

                    #endregion
                }

                // The value is 0 when the file-slot list came back and 1 when it was null; an
                // exception thrown above goes to the catch block and skips the retry prompt.
                var update = await InitDMFile(maThuTuc) == true ? 0 : 1;

                _common.HideLoading();

                if (update > 0)
                {
                    var thu_Lai = await _common.Confirm("Thông báo", "Tải dữ liệu lỗi. Vui lòng thử lại !", "Thử lại", "Đóng");
                    if (thu_Lai)
                    {
                        // Retrying re-runs the whole load, including the field fetch, without
                        // awaiting it.
                        InitData(maThuTuc, isThongTin);
                    }
                }
            }
            catch (Exception ex)
            {
                _common.HideLoading();
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Returns false only when the service returns null. An empty list returns true but leaves
        /// LstFile, GioiThieu and HeightListFile as they were.
        /// </summary>
        private async Task<bool> InitDMFile(string maThuTuc)
        {
            var trave = await _connectAPI.DVC_GetListFile(maThuTuc);
            if (trave != null)
            {
                if (trave.Count > 0)
                {
                    LstFile = new ObservableCollection<DVC_DMFile>(trave);
                    GioiThieu = trave.FirstOrDefault().GioiThieu;

                    // Starts at 81 per slot; for example 3 slots give 243, until SetHeightListFile
                    // recomputes it after an upload.
                    HeightListFile = trave.Count * 81;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds dropdown options from a dynamic result, reading each item through the configured
        /// key and value names; any exception returns null, so that field's ComboboxData becomes
        /// null.
        /// </summary>
        private async Task<List<DVC_FieldCombobox>> GetDataCombobox(string url, string keyName, string valueName)
        {
            try
            {
                List<DVC_FieldCombobox> FieldCombobox = new List<DVC_FieldCombobox>();

                dynamic dataResult = await _connectAPI.DVC_GetComBoBoxFields(url);
                if (dataResult != null)
                {
                    foreach (var item in dataResult)
                    {
                        DVC_FieldCombobox rs = new DVC_FieldCombobox();
                        rs.Key = item[keyName];
                        rs.Value = item[valueName];
                        FieldCombobox.Add(rs);
                    }
                }

                return FieldCombobox;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds district options from the QuanID and TenQuan values, and returns null on any
        /// exception.
        /// </summary>
        private async Task<List<DVC_FieldCombobox>> GetDataCombobox_Quan()
        {
            try
            {
                List<DVC_FieldCombobox> FieldCombobox = new List<DVC_FieldCombobox>();

                var dataResult = await _connectAPI.GetDM_Quan();

                if (dataResult != null)
                {
                    foreach (var item in dataResult)
                    {
                        DVC_FieldCombobox rs = new DVC_FieldCombobox
                        {
                            Key = item.QuanID,
                            Value = item.TenQuan
                        };
                        FieldCombobox.Add(rs);
                    }
                }

                return FieldCombobox;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds ward options from the full ward list, fetched with a null filter, and returns
        /// null on any exception.
        /// </summary>
        private async Task<List<DVC_FieldCombobox>> GetDataCombobox_Phuong()
        {
            try
            {
                List<DVC_FieldCombobox> FieldCombobox = new List<DVC_FieldCombobox>();

                var dataResult = await _connectAPI.GetDM_Phuong(null);

                if (dataResult != null)
                {
                    foreach (var item in dataResult)
                    {
                        DVC_FieldCombobox rs = new DVC_FieldCombobox
                        {
                            Key = item.PhuongID,
                            Value = item.TenPhuong
                        };
                        FieldCombobox.Add(rs);
                    }
                }

                return FieldCombobox;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        private async Task<List<DVC_FieldCombobox>> GetDataCombobox_DVDV(string urlAPI)
        {
            try
            {
                List<DVC_FieldCombobox> FieldCombobox = new List<DVC_FieldCombobox>();

                var dataResult = await _connectAPI.GetDM_Phuong(null);
                if (dataResult != null)
                {
                    foreach (var item in dataResult)
                    {
                        DVC_FieldCombobox rs = new DVC_FieldCombobox
                        {
                            Key = item.PhuongID,
                            Value = item.TenPhuong
                        };
                        FieldCombobox.Add(rs);
                    }
                }

                return FieldCombobox;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Assembles and submits the application. It serialises each slot's uploaded URLs and each
        /// field value to JSON, adds the submitter and procedure data, posts it, notifies any
        /// returned push tokens, and then opens the success page with the result.
        /// </summary>
        private async void PostDataToService()
        {
            try
            {
                // OnClickLuu does not set IsBusy, so this check only stops a second submit while
                // one is in progress.
                if (IsBusy)
                    return;

                IsBusy = true;

                _common.ShowLoading("Đang xử lý");

                #region Combine data file
                List<DVC_File_Ins_Param> file_Ins_Params = new List<DVC_File_Ins_Param>();

                foreach (var item in _lstFile)
                {
                    DVC_File_Ins_Param file_Ins_Param = new DVC_File_Ins_Param();

                    foreach (var subItem in item.ListTapTin)
                    {
                        if (subItem != null && !string.IsNullOrEmpty(subItem.UrlIMG))
                        {
                            // URLFile starts as null, and C# string concatenation treats null as
                            // empty, so URLs a and b become "a☺b☺", with the separator after each
                            // URL, including the last.
                            file_Ins_Param.URLFile = file_Ins_Param.URLFile + subItem.UrlIMG + "☺";
                        }
                    }

                    // A slot without a FileID is sent as 0.
                    file_Ins_Param.FileID = item.FileID == null ? 0 : item.FileID.Value;
                    file_Ins_Param.FileName = item.TenFile;
                    file_Ins_Param.MaThuTuc = item.MaThuTuc;

                    file_Ins_Params.Add(file_Ins_Param);
                }

                string Files = JsonConvert.SerializeObject(file_Ins_Params);
                #endregion

                #region Combine data template
                List<DVC_ThuTuc_Fields_GiaTri_Ins_Param> fields_GiaTri_Ins_Params = new List<DVC_ThuTuc_Fields_GiaTri_Ins_Param>();

                foreach (var item in _lstFields)
                {
                    var listFields = item.ListItem?.ToList();
                    if (listFields != null)
                    {
                        foreach (var subItem in listFields)
                        {
                            if (subItem != null)
                            {
                                fields_GiaTri_Ins_Params.Add(new DVC_ThuTuc_Fields_GiaTri_Ins_Param
                                {
                                    MaThuTuc = subItem.MaThuTuc,
                                    MaField = subItem.MaField,
                                    FieldID = subItem.FieldID,
                                    FieldName = subItem.Name,
                                    GiaTri = subItem.DataInput
                                });
                            }
                        }
                    }
                }

                string Fields = JsonConvert.SerializeObject(fields_GiaTri_Ins_Params);
                #endregion

                var param = new DVC_DangKyHoSo_Ins_Param();
                param.HoTen = _thongTinNguoiNop.HoTen;
                param.socmnd = _thongTinNguoiNop.socmnd;
                param.SoDT = _thongTinNguoiNop.SoDT;
                param.DiaChi = _thongTinNguoiNop.DiaChi;
                param.MaLinhVuc = _maLinhVuc;
                param.TenLinhVuc = _tenLinhVuc;
                param.MaThuTuc = _maThuTuc;
                param.TenThuTuc = _tenThuTuc;
                param.Files = Files;
                param.Fields = Fields;
                param.UserName = _userName;
                // The drawing-unit ID is null when no DonViThietKeID parameter was passed.
                param.DonViDoVeID = donViThietKeID;

                var dkHoSO = await _connectAPI.DVC_DangKyHoSo_Ins(param);
                if (dkHoSO != null)
                {
                    //Push Tokens
                    if (dkHoSO.Tokens != null && dkHoSO.Tokens.Count > 0)
                    {
                        string _titlePushService = "Thông báo";
                        string _bodyPushService = "Ông/Bà " + dkHoSO.HoTen + " đã nộp hồ sơ với thủ tục " + dkHoSO.TenThuTuc;

                        // Notifications are sent before navigating, so the success page opens only
                        // after this call finishes.
                        await _connectAPI.PushNotifiAsync(dkHoSO.Tokens, _titlePushService, _bodyPushService, "", "");
                    }

                    IsBusy = false;

                    _common.HideLoading();

                    //Go page
                    var _param = new NavigationParameters();
                    _param.Add("HoSo", dkHoSO);
                    await NavigationService.NavigateAsync(new Uri("/DKHS_DangKyThanhCong", UriKind.Relative), _param);
                }
                else
                {
                    // A null result resets loading and IsBusy and shows the failure toast; the
                    // user stays on the form.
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
        /// Receives the step being left. Step "1" is always marked done. Step "2" requires a name,
        /// a numeric ID number and a valid phone number. Step "3" checks each required field by its
        /// type. Any other value changes nothing.
        /// </summary>
        private void ValidateListFields(string index)
        {
            switch (index)
            {
                case "1":
                    {
                        CheckDone_Step1 = true;
                        break;
                    }
                case "2":
                    {
                        if (
                            string.IsNullOrWhiteSpace(_thongTinNguoiNop.HoTen) ||
                            !_common.IsNumber(_thongTinNguoiNop.socmnd) ||
                            !_common.IsPhoneNumber(ThongTinNguoiNop.SoDT)
                            )
                            CheckDone_Step2 = false;
                        else
                            CheckDone_Step2 = true;

                        break;
                    }
                case "3":
                    {
                        //Check nhập đủ 
                        bool ret = true;
                        // When there are no fields, ret stays true and step 3 counts as done.
                        if (_lstFields != null && _lstFields.Count > 0)
                        {
                            foreach (var result in _lstFields)
                            {
                                var listFields = result.ListItem?.ToList();
                                if (listFields != null)
                                {
                                    foreach (var item in listFields)
                                    {
                                        // Once a field fails, the guard stops any further checks;
                                        // the break below leaves only the inner loop, but ret
                                        // stays false for the remaining groups.
                                        if (item.Required == true && ret == true)
                                        {
                                            switch (item.Type)
                                            {
                                                case "Text":
                                                    ret = !string.IsNullOrWhiteSpace(item.DataInput);
                                                    break;
                                                case "Numeric":
                                                    ret = _common.IsNumber(item.DataInput);
                                                    break;
                                                case "Telephone":
                                                    ret = _common.IsPhoneNumber(item.DataInput);
                                                    break;
                                                case "Email":
                                                    ret = _common.IsValidEmail(item.DataInput);
                                                    break;
                                                case "Combobox":
                                                    ret = !string.IsNullOrEmpty(item.DataInput);
                                                    break;
                                                case "QuanPhuongDuong":
                                                    ret = !string.IsNullOrEmpty(item.DataInput);
                                                    break;
                                                case "PhuongDuong":
                                                    ret = !string.IsNullOrEmpty(item.DataInput);
                                                    break;
                                                default:
                                                    // A required field of any unlisted type only has to
                                                    // be non-empty.
                                                    ret = !string.IsNullOrEmpty(item.DataInput);
                                                    break;
                                            }
                                        }

                                        if (ret == false)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        CheckDone_Step3 = ret;

                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Gives 150 for each slot holding files and 80 for each empty slot; 3 slots with files in
        /// one give 150+80+80=310.
        /// </summary>
        private void SetHeightListFile()
        {
            int _height = 0;
            foreach (var item in _lstFile)
            {
                _height += item.ListTapTin != null && item.ListTapTin.Count > 0 ? 150 : 80;
            }
            HeightListFile = _height;
        }

        /// <summary>
        /// Used on every submit failure to clear the loading overlay and IsBusy, so the user can
        /// submit again.
        /// </summary>
        private void ErrorThongBao()
        {
            _common.HideLoading();
            IsBusy = false;
            _common.Toast("Gửi không thành công. Vui lòng gửi lại sau !", 2000, 3, "#FF0000");
        }
        #endregion
    }
}
