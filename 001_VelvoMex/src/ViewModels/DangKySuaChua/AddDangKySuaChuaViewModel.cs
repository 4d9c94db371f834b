/*
 * Collects a repair registration across three steps: sender details, the ward and street location,
 * and attached files. The registration is then posted to the API. On first navigation the view
 * model loads the list of required file groups and the wards for the user's unit, and picking a
 * ward loads that ward's streets. The step commands validate the step being left before they
 * change StepActive, and saving depends on the per-step done flags this sets. Each file group
 * keeps its own list of uploaded entries, and each entry's ID is its position in that list. Most
 * commands use IsBusy to ignore taps while one is already running.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Models.VPTT;
using VelvoMex.Services;
using Microsoft.AppCenter.Crashes;
using Plugin.Media.Abstractions;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DangKySuaChua
{
    public class AddDangKySuaChuaViewModel : ViewModelBase
    {
        /// <summary>
        /// The current step is kept as a string ("1", "2", "3"); OnClickSteps parses it to an int
        /// to move relative to it.
        /// </summary>
        private string _stepActive = "1";

        public string StepActive
        {
            get { return _stepActive; }
            set { SetProperty(ref _stepActive, value); }
        }

        /// <summary>
        /// The sender phone is pre-filled from the stored phone number, so the phone check in
        /// OnClickLuu starts from that value.
        /// </summary>
        public AddDangKySuaChuaViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            ThongTinNguoiNop = new ThongTinCongTrinhModel_Post();
            ThongTinNguoiNop.SdtNguoiGui = _appSetting.SoDienThoai;
        }

        /// <summary>
        /// The done flags are only set by ValidateListFields when a step is left, and
        /// PostDataToService requires all three to be true.
        /// </summary>
        private bool _checkDone_Step1;
        public bool CheckDone_Step1
        {
            get { return _checkDone_Step1; }
            set
            {
                SetProperty(ref _checkDone_Step1, value);
            }
        }

        private bool _checkDone_Step2;
        public bool CheckDone_Step2
        {
            get { return _checkDone_Step2; }
            set
            {
                SetProperty(ref _checkDone_Step2, value);
            }
        }

        private bool _checkDone_Step3;
        public bool CheckDone_Step3
        {
            get { return _checkDone_Step3; }
            set
            {
                SetProperty(ref _checkDone_Step3, value);
            }
        }

        private ThongTinCongTrinhModel_Post _thongTinNguoiNop;
        public ThongTinCongTrinhModel_Post ThongTinNguoiNop
        {
            get { return _thongTinNguoiNop; }
            set
            {
                SetProperty(ref _thongTinNguoiNop, value);
            }
        }

        private List<FileDinhKen> _lstFile;
        public List<FileDinhKen> LstFile
        {
            get { return _lstFile; }
            set
            {
                SetProperty(ref _lstFile, value);
                // Both names now refer to the same list instance until LstFile is reassigned, so
                // UploadFile and FilePicker_Deleted, which look groups up through LstFile_Temp,
                // change the same group objects the view binds to.
                LstFile_Temp = _lstFile;
            }
        }

        private List<FileDinhKen> LstFile_Temp { get; set; }

        /// <summary>
        /// Height of the attachment list; it starts at 80 until SetHeightListFile recomputes it
        /// from the groups' contents.
        /// </summary>
        private int _heightListFile = 80;
        public int HeightListFile
        {
            get { return _heightListFile; }
            set { SetProperty(ref _heightListFile, value); }
        }

        private ObservableCollection<ListPhuong> _dmPhuongs;
        public ObservableCollection<ListPhuong> DmPhuongs
        {
            get { return _dmPhuongs; }
            set
            {
                SetProperty(ref _dmPhuongs, value);
            }
        }

        private ListPhuong _phuongItem;
        public ListPhuong PhuongItem
        {
            get { return _phuongItem; }
            set
            {
                SetProperty(ref _phuongItem, value);
                // Ward and street names are copied alongside their IDs; picking a ward clears the
                // street and reloads the street list for it.
                if (value == null) return;
                ThongTinNguoiNop.PhuongXaID = value.PhuongID;
                ThongTinNguoiNop.TenPhuongXa = value?.TenPhuong;
                // The DuongItem setter returns early on null, so the street ID and name must be
                // cleared explicitly on the next lines.
                DuongItem = null;
                ThongTinNguoiNop.DuongID = null;
                ThongTinNguoiNop.TenDuong = null;
                // PhuongDaChon is async void, so the street list is replaced some time after this
                // setter has returned.
                this.PhuongDaChon(value.PhuongID);
            }
        }

        private ListDuong _duongItem;
        public ListDuong DuongItem
        {
            get { return _duongItem; }
            set
            {
                SetProperty(ref _duongItem, value);
                // Clearing the selection leaves the model's street fields untouched; only a ward
                // change resets them.
                if (value == null) return;
                ThongTinNguoiNop.DuongID = value.DuongID;
                ThongTinNguoiNop.TenDuong = value?.TenDuong;
            }
        }

        private ObservableCollection<ListDuong> _dmDuongs;
        public ObservableCollection<ListDuong> DmDuongs
        {
            get { return _dmDuongs; }
            set
            {
                SetProperty(ref _dmDuongs, value);
            }
        }

        public ICommand SelectDMFile
        {
            get
            {
                return new Command<FileDinhKen>((file) =>
                {
                    // SelectOption is async void, so IsBusy is released as soon as the action
                    // sheet is shown, and the choice and upload then run without the guard.
                    if (IsBusy) return;
                    IsBusy = true;
                    SelectOption(file);
                    IsBusy = false;
                    return;
                });
            }
        }

        public ICommand ShowListThanhPhanHS => new Command(async () =>
        {
            // Does nothing until OnNavigatedTo has loaded the file list; the modal receives new
            // DVC_DMFile objects carrying only the ID and name.
            if (IsBusy || _lstFile == null) return;
            IsBusy = true;
            var parameters = new NavigationParameters();
            parameters.Add("LstFile", new ObservableCollection<DVC_DMFile>(_lstFile.Select(x => new DVC_DMFile { ID = x.ID, TenFile = x.TenFile })));
            await NavigationService.NavigateAsync(new Uri("NavigationPage/ThanhPhanHSModal", UriKind.Relative), parameters, useModalNavigation: true);
            IsBusy = false;
        });

        #region Step 2
        public ICommand OnClickActive
        {
            get
            {
                return new Command<string>((index) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    // Validates the step being left, not the target, so a step's flag is only
                    // updated when the user moves away from it.
                    if (!string.IsNullOrEmpty(index))
                    {
                        ValidateListFields(_stepActive);
                        StepActive = index;
                    }
                    IsBusy = false;
                    return;
                });
            }
        }

        public Command FilePicker_Selected
        {
            get
            {
                return new Command<Camera_FilePicker>((obj) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    if (obj != null)
                    {
                        // The preview page receives a single-image list, so position 0 selects
                        // that image.
                        XemMedia(0, obj);
                    }

                    IsBusy = false;

                    return;
                });
            }
        }

        public ICommand OnClickLuu
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (IsBusy) return;
                        IsBusy = true;
                        // Each rejection below hides the loading indicator, clears IsBusy and
                        // shows its own toast before returning.
                        _common.ShowLoading("Đang xử lý");

                        // If SdtNguoiGui is null, StartsWith throws and the catch block below
                        // clears the loading state.
                        if (!ThongTinNguoiNop.SdtNguoiGui.StartsWith("0"))
                        {
                            _common.Toast("Số điện thoại nhập không đúng", 2000, 3, Color.Red.ToHex());
                            IsBusy = false;
                            _common.HideLoading();
                            return;
                        }

                        // This rejects only when both step 2 and step 3 are incomplete;
                        // PostDataToService still requires all three flags and shows the generic
                        // failure toast otherwise.
                        if (!CheckDone_Step2 && !CheckDone_Step3)
                        {
                            _common.Toast("Vui lòng nhập đầy đủ thông tin !", 2000, 3, "#FF0000");
                            IsBusy = false;
                            _common.HideLoading();
                            return;
                        }
                        // flag stays true only when the list is non-empty and every group has at
                        // least one uploaded entry.
                        bool flag = true;
                        // FileHTCT is rebuilt on each save: uploads "a" and "b" give "a☺b☺",
                        // because concatenating onto null starts from an empty string.
                        ThongTinNguoiNop.FileHTCT = null;
                        if (_lstFile != null && _lstFile.Count > 0)
                        {
                            foreach (var item in _lstFile)
                            {
                                if (item.ListTapTin != null)
                                {
                                    if (item.ListTapTin?.Count > 0)
                                    {
                                        foreach (var pic in item.ListTapTin)
                                        {
                                            ThongTinNguoiNop.FileHTCT += $"{pic?.UrlIMG}☺";
                                        }
                                    }
                                    else
                                    {
                                        flag = false;
                                    }
                                }
                                else
                                {
                                    flag = false;
                                }
                            }
                        }
                        else
                            flag = false;

                        if (!flag)
                        {
                            _common.Toast("Vui lòng gửi đầy đủ hồ sơ đính kèm !", 2000, 3, "#FF0000");
                            IsBusy = false;
                            _common.HideLoading();
                            return;
                        }

                        await PostDataToService();
                        _common.HideLoading();
                        IsBusy = false;
                    }
                    catch (Exception err)
                    {
                        // Errors here are not sent to Crashes, unlike in PostDataToService.
                        _common.HideLoading();
                        IsBusy = false;
                        Debugger.Break();
                    }
                });
            }
        }

        private async Task PostDataToService()
        {
            try
            {
                // The IMEI is only copied in when step 2 is validated, so a registration whose
                // step 2 was never left fails here.
                if (!string.IsNullOrEmpty(ThongTinNguoiNop.ImeiNguoiGui) && CheckDone_Step1 && CheckDone_Step2 && CheckDone_Step3)
                {
                    var transactionCode = await _connectAPI.PostDangKySuaChua(ThongTinNguoiNop);
                    // Any non-null result counts as success, including an empty list; the "../"
                    // navigation replaces this page with TraCuuDKSC.
                    if (transactionCode != null)
                    {
                        await NavigationService.NavigateAsync("../TraCuuDKSC");
                        if (transactionCode != null && transactionCode.Count > 0)
                        {
                            // One push token is collected per returned item, and a single
                            // notification is sent to all of them, using the first item's message
                            // and construction ID, tagged "DKSC".
                            var lstToken = new List<string>();
                            foreach (var item in transactionCode)
                            {
                                lstToken.Add(item.token);
                            }
                            await _connectAPI.PushNotifiAsync(lstToken, "Thông báo", transactionCode.FirstOrDefault().thongBao, transactionCode?.FirstOrDefault()?.congTrinhID?.ToString(), "DKSC");
                        }
                    }
                    else
                    {
                        ErrorThongBao();
                    }
                }
                else
                {
                    ErrorThongBao();
                }
            }
            catch (Exception ex)
            {
                ErrorThongBao();
                Crashes.TrackError(ex);
            }
        }

        private void ErrorThongBao()
        {
            // Clears the loading indicator and IsBusy itself so that every failure path in
            // PostDataToService ends in the same state.
            _common.HideLoading();
            IsBusy = false;
            _common.Toast("Gửi không thành công. Vui lòng gửi lại sau !", 2000, 3, "#FF0000");
            return;
        }

        /// <summary>
        /// index is the step being left. Step 1 always passes. Step 2 needs a non-blank name, a
        /// numeric ID number and a valid phone, as judged by _common. Step 3 needs a lot number, an
        /// area, a proposal text and a ward ID above zero. Exceptions are swallowed and leave the
        /// flags as they were.
        /// </summary>
        private void ValidateListFields(string index)
        {
            try
            {
                switch (index)
                {
                    case "1":
                        CheckDone_Step1 = true;
                        break;
                    case "2":
                        CheckDone_Step2 = (!string.IsNullOrWhiteSpace(ThongTinNguoiNop?.TenNguoiGui)
                                         && _common.IsNumber(_thongTinNguoiNop?.socmnd)
                                         && _common.IsPhoneNumber(_thongTinNguoiNop?.SdtNguoiGui)) ? true : false;
                        // The device IMEI is stamped here, and PostDataToService's IMEI check
                        // depends on it.
                        ThongTinNguoiNop.ImeiNguoiGui = _appSetting.Imei;
                        break;
                    case "3":
                        CheckDone_Step3 = ((!string.IsNullOrEmpty(_thongTinNguoiNop?.LoDatSo)
                                            && !string.IsNullOrEmpty(_thongTinNguoiNop?.DienTich.ToString()) && !string.IsNullOrEmpty(_thongTinNguoiNop?.NoiDungDeNghi)
                                            && _thongTinNguoiNop?.PhuongXaID > 0)) ? true : false;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
            }
        }

        public ICommand OnClickSteps
        {
            get
            {
                return new Command<string>(async (index) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    if (!string.IsNullOrEmpty(index))
                    {
                        ValidateListFields(_stepActive);
                        // index is an offset from the current step: from "2", "1" gives "3" and
                        // "-1" gives "1".
                        StepActive = (Convert.ToInt32(StepActive) + Convert.ToInt32(index)).ToString();
                    }
                    IsBusy = false;
                    return;
                });
            }
        }

        private async void SelectOption(FileDinhKen file)
        {
            // iOS offers "Album" and other platforms offer "Tập tin", and both go to SelectFile;
            // cancelling or dismissing the sheet does nothing.
            var arrAction = Device.RuntimePlatform == "iOS" ? new string[] { "Chụp hình", "Album" } : new string[] { "Chụp hình", "Tập tin" };
            var action = await Application.Current.MainPage.DisplayActionSheet("Chọn chức năng", "Hủy", null, arrAction);
            switch (action)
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
                case "Hủy":
                    break;
                default:
                    break;
            }
        }

        private async void TakePhoto(FileDinhKen file)
        {
            try
            {
                var photo = await _common.TakePhoto();
                if (photo != null)
                {
                    // The group is found by keyID, while UploadFile finds the same group by ID in
                    // LstFile_Temp.
                    var dmFile = LstFile.Where(x => x.keyID == file.keyID).FirstOrDefault();
                    // IsUpload is true only while the upload is running, so the view can mark that
                    // group as busy.
                    dmFile.IsUpload = true;
                    var data = await UploadFile(file, photo.Path, false);
                    dmFile.IsUpload = false;
                    // A new list instance is assigned instead of the list UploadFile returned.
                    dmFile.ListTapTin = new List<Camera_FilePicker>(data);
                    SetHeightListFile();
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        private async void SelectFile(FileDinhKen file)
        {
            try
            {
                // Picked photos are uploaded one after another. Each UploadFile call returns the
                // group's whole list, so data ends as the latest state.
                var photos = await _common.PickMultiPhotosAsync();
                if (photos != null)
                {
                    var dmFile = LstFile.Where(x => x.keyID == file.keyID).FirstOrDefault();
                    dmFile.IsUpload = true;
                    // This initial value is only kept if none of the picked photos is non-null.
                    var data = dmFile.ListTapTin ?? new List<Camera_FilePicker>();
                    foreach (MediaFileResult photo in photos)
                    {
                        if (photo != null)
                        {
                            // Once the group holds five entries, UploadFile stops uploading and
                            // shows a toast for each remaining photo.
                            data = await UploadFile(file, photo.Path, false, null, photo.DataArray);
                        }
                    }
                    dmFile.IsUpload = false;
                    dmFile.ListTapTin = new List<Camera_FilePicker>(data);
                    SetHeightListFile();
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        private async void XemMedia(int pos, Camera_FilePicker camera_FilePicker)
        {
            var navigationParams = new NavigationParameters();
            List<string> lstChoose = new List<string>();
            // The server path is joined to Url_Web with exactly one slash: "/a/b.jpg" and
            // "a/b.jpg" both become Url_Web + "/a/b.jpg".
            lstChoose.Add((_connectAPI.Url_Web + "/" + camera_FilePicker.UrlIMG.TrimStart('/')));
            navigationParams.Add("ImgURL", lstChoose);
            navigationParams.Add("Pos", pos);
            await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), navigationParams);
        }

        public ICommand FilePicker_Deleted
        {
            get
            {
                return new Command<Camera_FilePicker>((file) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;

                    // PicID is the group's ID, and the entry's ID is its index in that group's
                    // ListTapTin.
                    var _picID = file.PicID;
                    var fileCustom = LstFile_Temp.Where(x => x.ID == _picID).FirstOrDefault();
                    if (fileCustom != null && fileCustom.ListTapTin != null && fileCustom.ListTapTin.Count > 0)
                    {
                        var _pos_Delete = file.ID;
                        // After removal, IDs above the removed index are decremented so each ID
                        // equals its position again: entries 0,1,2 with 1 deleted leave 0 and 1.
                        fileCustom.ListTapTin.RemoveAt(_pos_Delete);
                        for (int i = 0; i < fileCustom.ListTapTin.Count; i++)
                        {
                            if (fileCustom.ListTapTin[i].ID >= _pos_Delete)
                            {
                                fileCustom.ListTapTin[i].ID--;
                            }
                        }

                    }
                    var assignItem = LstFile.Where(x => x.ID == _picID).FirstOrDefault();
                    // A new list copy is assigned to the group in LstFile.
                    assignItem.ListTapTin = new List<Camera_FilePicker>(fileCustom.ListTapTin);

                    IsBusy = false;
                    return;
                });
            }
        }

        #endregion

        private async Task<List<Camera_FilePicker>> UploadFile(FileDinhKen file, string pathFile, bool isFile, string typeFile = null, byte[] b = null)
        {
            // idFile becomes the new entry's ID; it equals the list count before adding, which
            // keeps IDs equal to positions.
            int idFile = 0;
            var dmFile = LstFile_Temp.Where(x => x.ID == file.ID).FirstOrDefault();
            try
            {
                // A group holds at most five entries; at five the current list is returned
                // unchanged after a toast.
                if (dmFile.ListTapTin?.Count >= 5)
                {
                    _common.Toast("Tải tối đa chỉ 5 tập tin", 3000, 3, "#FF0000");
                    return dmFile.ListTapTin;
                }

                if (dmFile.ListTapTin?.Count > 0)
                {
                    idFile = dmFile.ListTapTin?.Count ?? 0;
                }
                else
                    dmFile.ListTapTin = new List<Camera_FilePicker>();

                var urlString = await _connectAPI.UploadFile(pathFile, "DKSC", isFile, b);
                if (!string.IsNullOrEmpty(urlString))
                {
                    // The response has the escaped quote-tilde sequence removed. Then the first
                    // character is dropped, and for files the last one too: "xyz" gives "yz" for a
                    // photo and "y" for a file.
                    urlString = urlString.Replace("\\\"~", "");
                    string path = isFile ? urlString.Substring(1, urlString.Length - 2) : urlString.Substring(1, urlString.Length - 1);

                    dmFile.ListTapTin.Add(new Camera_FilePicker
                    {
                        PicID = file.ID,
                        ID = idFile,
                        IMGShow = isFile ? "fileType.png" : pathFile,
                        UrlIMG = path,
                        IsFile = isFile
                    });
                }
                else
                {
                    _common.Toast("Tải tập tin không thành công", 2000, 2, null);
                }
                // The group's list is returned on success, on an empty response and after an
                // exception, so callers always get the current entries.
                return dmFile.ListTapTin;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return dmFile.ListTapTin;
            }
        }

        private void SetHeightListFile()
        {
            // Each group adds 170 if it has uploads and 100 otherwise: three groups with one
            // uploaded give 170 + 100 + 100 = 370.
            var _heightViewPage = 0;
            foreach (var item in _lstFile)
            {
                _heightViewPage += (item.ListTapTin != null && item.ListTapTin.Count > 0) ? 170 : 100;
            }
            HeightListFile = _heightViewPage;
        }

        private async void GetPhuong()
        {
            try
            {
                // The wards are fetched for the user's DonViID; a null result leaves the current
                // list in place.
                var obj = await _connectAPI.GetPhuong(_appSetting.DonViID.ToString());
                if (obj != null)
                {
                    DmPhuongs = obj;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }

        private async void PhuongDaChon(int? phuongId)
        {
            try
            {
                // A null phuongId becomes an empty string through Nullable ToString.
                var obj = await _connectAPI.GetDuong(phuongId.ToString());
                if (obj != null)
                {
                    DmDuongs = obj;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The form is only initialised on a fresh navigation, so returning from the modal or
            // the media preview keeps the entered data and uploads.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // Assigning LstFile also resets LstFile_Temp to the newly loaded list.
                LstFile = _connectAPI.DanhSachFileHTCT();
                HeightListFile = 80;
                GetPhuong();
            }
        }
    }
}
