/*
 * Edits the record named by CongTrinhID. It reads that ID from the "Model" navigation parameter,
 * loads the record with its attachments and ward and street lists, lets the user change ward,
 * street and attachments, then posts the chosen fields back. The LstFile setter copies its
 * reference into LstFile_Temp, so both name one FileDinhKen and uploads or deletes through
 * LstFile_Temp change what the page shows. UploadFile numbers each new attachment by its index and
 * FilePicker_Deleted renumbers after a removal, so the code relies on each ID matching its
 * position in ListTapTin. ClickSave merges new ward and street picks into ThongTinNguoiNop before
 * sending.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Models.VPTT;
using VelvoMex.Services;
using VelvoMex.ViewModels;
using Microsoft.AppCenter.Crashes;
using Plugin.Media.Abstractions;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using ThongTinCongTrinhModel_Post = VelvoMex.Models.ThongTinCongTrinhModel_Post;
using Xamarin.Essentials;

namespace VelvoMex.ViewModels.DangKySuaChua.TraCuuDKSC
{
    public class Edit_DKSCViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the record ID as a string. It stays null when the passed model is null, and
        /// InitData then requests details with null.
        /// </summary>
        private string _CongTrinhID;
        private ThongTinCongTrinhModel_Post _thongTinCongTrinhModel_Post;
        private DMThongTinCongTrinhModel _ThongTinNguoiNop;
        private ObservableCollection<ListPhuong> _dmPhuongs;
        private ListPhuong _phuongItem;
        private ListDuong _duongItem;
        private ObservableCollection<ListDuong> _dmDuongs;
        private FileDinhKen _lstFile;
        private int _heightListFile = 80;
        public DMThongTinCongTrinhModel ThongTinNguoiNop { get => _ThongTinNguoiNop; set => SetProperty(ref _ThongTinNguoiNop, value); }

        public ObservableCollection<ListPhuong> DmPhuongs { get => _dmPhuongs; set => SetProperty(ref _dmPhuongs, value); }

        /// <summary>
        /// Choosing a ward clears the street and reloads the street list for it. Setting null
        /// stores the null but leaves the street list as it was.
        /// </summary>
        public ListPhuong PhuongItem
        {
            get => _phuongItem;
            set
            {
                SetProperty(ref _phuongItem, value);
                if (value == null) { return; }
                DuongItem = null;
                PhuongDaChon(value.PhuongID);
            }
        }

        public ListDuong DuongItem { get => _duongItem; set => SetProperty(ref _duongItem, value); }

        public ObservableCollection<ListDuong> DmDuongs { get => _dmDuongs; set => SetProperty(ref _dmDuongs, value); }

        public FileDinhKen LstFile
        {
            get => _lstFile;
            set
            {
                SetProperty(ref _lstFile, value);
                // Keeps LstFile_Temp on the same object, so code that works through either
                // property sees the same ListTapTin.
                LstFile_Temp = _lstFile;
            }
        }

        private FileDinhKen LstFile_Temp { get; set; }
        public int HeightListFile { get => _heightListFile; set => SetProperty(ref _heightListFile, value); }
        /// <summary>
        /// Opens the viewer with every attachment's IMGShow, starting at the tapped file's place
        /// in the list.
        /// </summary>
        public Command TapTinDinhKiem => new Command<Camera_FilePicker>((obj) =>
        {
            if (IsBusy) return;
                IsBusy = true;
                if (obj != null)
                {
                    // The start position comes from the tapped object's place in ListTapTin. If
                    // the object is not in the list, IndexOf gives -1.
                    XemMedia(LstFile.ListTapTin.IndexOf(obj), LstFile.ListTapTin);
                }
            IsBusy = false;
        });
       
        public Command SelectDMFile => new Command(() =>
        {
            if (IsBusy) return;
            IsBusy = true;

            // SelectOption is async void and not awaited, so IsBusy is cleared while the action
            // sheet and any upload are still running.
            SelectOption(LstFile);
            IsBusy = false;
        });

        public Edit_DKSCViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            // Starts with an empty list so the upload and height code have one to use. ID 1
            // becomes the PicID of every uploaded attachment.
            LstFile = new FileDinhKen { ID = 1, keyID = "1", TenFile = "Các tập tin đính kèm (nếu có...)", ListTapTin = new List<Camera_FilePicker>(), IsUpload = false };
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("Model"))
            {
                try
                {
                    // A failed cast lands in the catch, which returns without loading. A null
                    // model still reaches InitData, with _CongTrinhID unset.
                    DMThongTinCongTrinhModel ThongTinCongTrinhModel = (DMThongTinCongTrinhModel)parameters["Model"];
                    if (ThongTinCongTrinhModel != null)
                    {
                        _CongTrinhID = ThongTinCongTrinhModel.CongTrinhID.ToString();
                    }
                    InitData();
                }
                catch (Exception ex)
                {
                    Debugger.Break();
                    return;
                }
            }
        }



        public async void InitData()
        {
            try
            {
                // GetPhuong is async void and not awaited, so the ward list loads alongside the
                // detail request.
                GetPhuong();
                ThongTinCongTrinhDetailModel ThongTinTraCuu = await _connectAPI.ThongTinCongTrinh_DetailByCongTrinhID(_CongTrinhID);
                if (ThongTinTraCuu != null)
                {
                    ThongTinNguoiNop = ThongTinTraCuu.ChitietCongTrinh;
                    foreach (var item in ThongTinNguoiNop.fileDinhKems)
                    {
                        // Joins Url_Web, one slash, and UrlIMG with its leading slashes removed. A
                        // UrlIMG of "/files/a.jpg" gives Url_Web followed by "/files/a.jpg" with a
                        // single slash between them.
                        item.IMGShow = _connectAPI.Url_Web + "/" + item.UrlIMG.TrimStart('/');
                    }
                    // Replaces the constructor's empty list. Because LstFile_Temp is the same
                    // object, later uploads and deletes act on these loaded attachments.
                    LstFile.ListTapTin = ThongTinNguoiNop.fileDinhKems;
                    // Loads the streets for the saved ward without setting PhuongItem. PhuongItem
                    // therefore stays null, and ClickSave keeps the saved ward unless the user
                    // picks another.
                    PhuongDaChon(int.Parse(ThongTinNguoiNop.PhuongXaID.ToString()));
                }
            }
            catch (Exception ex)
            {
                // Any exception in the load ends here, including the NullReferenceException from
                // iterating a null fileDinhKems.
                IsHaveData = false;
                Debugger.Break();
                return;
            }
        }

        private async void XemMedia(int pos, List<Camera_FilePicker> camera_FilePicker)
        {
            // Passes every attachment's IMGShow in list order, plus the start index, to ViewMedia
            // under the keys ImgURL and Pos.
            NavigationParameters navigationParameters = new NavigationParameters();
            List<string> lstUrl = new List<string>();
            foreach (var item in camera_FilePicker)
            {
                lstUrl.Add(item.IMGShow);
            }
            navigationParameters.Add("ImgURL", lstUrl);
            navigationParameters.Add("Pos", pos);
            await NavigationService.NavigateAsync(new Uri($"/ViewMedia", UriKind.Relative), navigationParameters);
        }

        private async void SelectOption(FileDinhKen file)
        {
            // iOS offers an album choice and other platforms a file choice, and both lead to
            // SelectFile. The first option leads to TakePhoto, and cancel or any other result does
            // nothing.
            string[] Option =Device.RuntimePlatform == "iOS" ?  new String[] { "Chụp hình", "Album" } : new String[] { "Chụp hình", "Tập tin" };
            var action = await Application.Current.MainPage.DisplayActionSheet("Chọn chức năng", "Hủy", null, Option);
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
            }
        }

        private async void TakePhoto(FileDinhKen file)
        {
            try
            {
                MediaFile _additionalIMG = await _common.TakePhoto();
                // A null photo leaves the attachment list and IsUpload untouched.
                if (_additionalIMG != null)
                {
                    var FileDinhKen = LstFile;
                    // IsUpload is true while UploadFile runs and is set back to false once it
                    // returns.
                    FileDinhKen.IsUpload = true;
                    var _lstFileCam = await UploadFile(file, _additionalIMG.Path, false);
                    FileDinhKen.IsUpload = false;
                    // Assigns a copy of the returned list instead of the list instance that
                    // UploadFile modified in place.
                    FileDinhKen.ListTapTin = new List<Camera_FilePicker>(_lstFileCam);
                    SetHeightListFile();
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        private async void SelectFile(FileDinhKen file)
        {
            try
            {
                IList<MediaFileResult> AllIMG = await _common.PickMultiPhotosAsync();
                if (AllIMG != null)
                {
                    LstFile.IsUpload = true;
                    var ListMedialFile = LstFile.ListTapTin ?? new List<Camera_FilePicker>();
                    // Items are uploaded one at a time. Once five attachments exist, each further
                    // item only shows the limit toast.
                    foreach (var item in AllIMG)
                    {
                        if (item != null)
                        {
                            // Each call returns the same shared ListTapTin, so after the loop this
                            // holds every successful addition.
                            ListMedialFile = await UploadFile(file, item.Path, false, null, item.DataArray);
                        }
                    }
                    LstFile.IsUpload = false;
                    LstFile.ListTapTin = new List<Camera_FilePicker>(ListMedialFile);
                    SetHeightListFile();
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }


        public Command FilePicker_Deleted => new Command<Camera_FilePicker>((file) =>
        {
            try
            {
                #region Toi Uu
                if (IsBusy) return;
                IsBusy = true;
                // Removes the item at the index given by its ID, then lowers each later ID so IDs
                // match indices again. With IDs 0, 1, 2, 3, deleting ID 1 leaves 0, 1, 2.
                long PicID = file.PicID;
                var RemoveFile = LstFile_Temp;
                if (RemoveFile != null && RemoveFile.ListTapTin != null && RemoveFile.ListTapTin.Count > 0)
                {
                    int IDX = file.ID;
                    RemoveFile.ListTapTin.RemoveAt(IDX);
                    for (int i = 0; i < RemoveFile.ListTapTin.Count; i++)
                    {
                        if (RemoveFile.ListTapTin[i].ID >= IDX)
                        {
                            RemoveFile.ListTapTin[i].ID--;
                        }
                    }

                }
                // Gives ListTapTin a new list instance after the in-place removal.
                LstFile.ListTapTin = new List<Camera_FilePicker>(RemoveFile.ListTapTin);
                IsBusy = false;
                #endregion
            }
            catch (Exception e)
            {
                // Clears IsBusy so that later taps are not blocked after a failure.
                IsBusy = false;
                Debugger.Break();
                return;
            }
        });

      

        /// <summary>
        /// Uploads one file and appends it to the shared attachment list, returning that list on
        /// every path, including failure. At five or more attachments it shows a toast and returns
        /// without uploading. The new item's ID is the count before adding, so with two files it
        /// gets ID 2, which is its index.
        /// </summary>
        async Task<List<Camera_FilePicker>> UploadFile(FileDinhKen file, string pathFile, bool isFile, string typeFile = null, byte[] b = null)
        {
            int idFile = 0;
            var dmFile = LstFile_Temp;
            try
            {
                if (dmFile.ListTapTin?.Count >= 5)
                {
                    _common.Toast("Tải tối đa chỉ 5 tập tin", 3000, 3, "#FF0000");
                    return dmFile.ListTapTin;
                }
                if (dmFile.ListTapTin?.Count > 0)
                {
                    var data = dmFile.ListTapTin?.Count ?? 0;
                    idFile = data;
                }
                else
                {
                    dmFile.ListTapTin = new List<Camera_FilePicker>();
                }
                string imgURL = await _connectAPI.UploadFile(pathFile, "DKSC", isFile, b);
                if (!string.IsNullOrEmpty(imgURL))
                {
                    imgURL = imgURL.Replace(@"\""~", "");
                    // First strips the three-character sequence of backslash, double quote and
                    // tilde. A file result then drops its first and last characters and a photo
                    // result drops only its first. "xa/b.jpgx" gives "a/b.jpg" as a file and
                    // "a/b.jpgx" as a photo. Both callers here pass isFile false.
                    var ketquaUrl = isFile ? imgURL.Substring(1, imgURL.Length - 2) : imgURL.Substring(1, imgURL.Length - 1);
                    // IMGShow is a generic icon for files and the local path for photos. UrlIMG
                    // holds the server path that ClickSave sends.
                    dmFile.ListTapTin.Add(new Camera_FilePicker { PicID = file.ID, ID = idFile,  IMGShow = isFile ? "fileType.png" : pathFile, UrlIMG = ketquaUrl, IsFile = isFile });
                }
                else
                {
                    _common.Toast("Tải tập tin không thành công");
                }
                return dmFile.ListTapTin;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                return dmFile.ListTapTin;
            }
        }

        /// <summary>
        /// Sets the FileDinhKen's HeightItem, not HeightListFile: 150 when at least one attachment
        /// exists, 80 otherwise.
        /// </summary>
        private void SetHeightListFile()
        {
            int Height = 0;
            Height += _lstFile.ListTapTin != null && _lstFile.ListTapTin.Count > 0 ? 150 : 80;
            LstFile.HeightItem = Height;
        }
        /// <summary>
        /// Copies the edits into ThongTinNguoiNop, posts them, and leaves the page. IsBusy blocks
        /// repeat taps until navigation ends or an error is caught.
        /// </summary>
        public Command ClickSave => new Command(async () =>
        {
            try
            {
                if (IsBusy) return;
                IsBusy = true;
                _common.ShowLoading();

                #region Lưu TTin công trình
                var ListPhuongDaChon = PhuongItem;
                var ListDuongDaChon = DuongItem;

                // Ward and street are overwritten only when the user made a new selection; a new
                // ward drops the saved street unless a street of that ward is picked.
                if (ListPhuongDaChon != null)
                {
                    ThongTinNguoiNop.PhuongXaID = ListPhuongDaChon.PhuongID;
                    ThongTinNguoiNop.TenPhuongXa = ListPhuongDaChon.TenPhuong;
                    ThongTinNguoiNop.DuongID = null;
                    ThongTinNguoiNop.TenDuong = null;
                }
                if (ListDuongDaChon != null)
                {
                    ThongTinNguoiNop.DuongID = ListDuongDaChon.DuongID;
                    ThongTinNguoiNop.TenDuong = ListDuongDaChon.TenDuong;
                }

               
                // A null list leaves FileHTCT as it was loaded, and an empty list clears it.
                if (_lstFile.ListTapTin != null)
                {
                    if (_lstFile.ListTapTin?.Count > 0)
                    {
                        string TapTinDinhKem = "";
                        foreach (var item in _lstFile.ListTapTin)
                        {
                            // Each attachment becomes "/" plus its server path, with Url_Web
                            // removed and leading slashes trimmed, followed by the ☺ separator.
                            // The paths "/a.jpg" and "b.jpg" give "/a.jpg☺/b.jpg☺".
                            TapTinDinhKem += $@"/"+item?.UrlIMG.Replace(_connectAPI.Url_Web, "").TrimStart('/') + "☺";
                        }
                        ThongTinNguoiNop.FileHTCT = TapTinDinhKem;
                    }
                    else
                    {
                        ThongTinNguoiNop.FileHTCT = "";
                    }
                }

                #endregion

                // Only these fields are sent in the update. Other ThongTinNguoiNop values are not
                // included.
                _thongTinCongTrinhModel_Post = new ThongTinCongTrinhModel_Post()
                {
                    ID = ThongTinNguoiNop.CongTrinhID,
                    LoDatSo = ThongTinNguoiNop.LoDatSo,
                    DienTich = ThongTinNguoiNop.DienTich,
                    PhuongXaID = ThongTinNguoiNop.PhuongXaID,
                    TenPhuongXa = ThongTinNguoiNop.TenPhuongXa,
                    DuongID = ThongTinNguoiNop.DuongID,
                    TenDuong = ThongTinNguoiNop.TenDuong,
                    FileHTCT = ThongTinNguoiNop.FileHTCT,
                    NoiDungDeNghi = ThongTinNguoiNop.NoiDungDeNghi,

                };

                // Only an exception from this call reaches the failure toast in the catch below.
                await _connectAPI.UpdateTT_DKSC(_thongTinCongTrinhModel_Post);
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("Model", ThongTinNguoiNop);
                _common.HideLoading();
                // In Prism URI navigation each ../ goes back one page, so this pops two pages and
                // then opens TraCuuDKSC.
                await NavigationService.NavigateAsync("../../TraCuuDKSC");
                IsBusy = false;

            }
            catch (Exception ex)
            {
                // Resets IsBusy and hides the loading indicator so that the page can be used again
                // after the toast.
                IsBusy = false;
                _common.HideLoading();
                _common.Toast("Lưu không thành công");
                Debugger.Break();
                return;
            }

        });

        private async void GetPhuong()
        {
            try
            {
                // Requests wards for the DonViID in settings. A null result keeps the current
                // DmPhuongs.
                var dmPhuong = await _connectAPI.GetPhuong(_appSetting.DonViID.ToString());

                if (dmPhuong != null)
                {
                    DmPhuongs = dmPhuong;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
                return;

            }

        }

        private async void PhuongDaChon(int? phuongId)
        {
            try
            {
                // A null phuongId becomes an empty string argument. A null result keeps the
                // previous DmDuongs, and errors are reported to Crashes.
                var dmDuong = await _connectAPI.GetDuong(phuongId.ToString());
                if (dmDuong != null)
                {
                    DmDuongs = dmDuong;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
                return;
            }

        }

    }
}
