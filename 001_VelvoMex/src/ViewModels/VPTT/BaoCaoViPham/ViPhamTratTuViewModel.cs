/*
 * Builds a violation report in Baocao from four sources: navigation parameters, up to three
 * uploaded photos or videos, a ward and street chosen by the user or taken from the device
 * location, and free text. The constructor creates the first empty media slot, and every
 * successful capture appends the next one through AddPic before uploading into the current slot.
 * On forward navigation, OnNavigatedTo copies the report type into Baocao and starts GetPhuong.
 * GetPhuong loads the wards, resolves the current location, and preselects a ward and street
 * through ChonPhuong and PhuongDaChon. GuiTin runs PostDataToServer, which completes Baocao,
 * checks the required fields in order, posts the report, pushes a notification to the device
 * tokens returned, and navigates to ViPhamDaGui.
 */
using Plugin.Media.Abstractions;
using Prism.Navigation;
using ProgressBarCustom.Control.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Dependencys;
using VelvoMex.Models.VPTT;

namespace VelvoMex.ViewModels.VPTT.BaoCaoViPham
{
    public class ViPhamTratTuViewModel : ViewModelBase
    {
        /// <summary>
        /// Target path for the compressed video. Each TakeVideo call replaces it with a new path,
        /// then uses it both as the compression output and as the file to upload.
        /// </summary>
        private string _destFile = string.Empty;

        public ViPhamTratTuViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            Baocao = new BaoCaoViPhamModel();

            DanhSachMedia = new ObservableCollection<CameraModel>();

            // With an empty list, AddPic(0) adds slot PicID 1 showing "camera.png", because 0 + 1
            // equals Count + 1.
            AddPic(0);

            // When QuanID equals "769", this label uses different text; OnNavigatedTo repeats the
            // same check for the page title.
            HanhViDaChon = _connectAPI.QuanID == "769" ? "Nội dung: " : "Hành vi đã chọn: ";
        }

        private string _hanhViDaChon;
        public string HanhViDaChon
        {
            get { return _hanhViDaChon; }
            set { SetProperty(ref _hanhViDaChon, value, "HanhViDaChon"); }
        }

        private string _tenLoaiViPham;
        public string TenLoaiViPham
        {
            get { return _tenLoaiViPham; }
            set { SetProperty(ref _tenLoaiViPham, value, "TenLoaiViPham"); }
        }

        private string _thongTin;
        public string ThongTin
        {
            get { return _thongTin; }
            set { SetProperty(ref _thongTin, value, "ThongTin"); }
        }

        private string _noiDung;
        public string NoiDung
        {
            get { return _noiDung; }
            set { SetProperty(ref _noiDung, value, "NoiDung"); }
        }

        /// <summary>
        /// Taken from the "PAGroup" parameter; PostDataToServer uses it to pick the notification
        /// text and its "PADT" or "PACA" tag.
        /// </summary>
        private string _paGroup;

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Coming back from another page, such as ViewMedia, keeps the form, media and location
            // as they are; only forward navigation reloads wards and location.
            if (parameters.GetNavigationMode() == NavigationMode.Back) return;

            // When "LoaiVP" is present, the type ID, the type name, the group and the title are
            // all read from this same set of parameters.
            if (parameters.ContainsKey("LoaiVP"))
            {
                Baocao.LoaiPA = parameters["LoaiPA"].ToString();
                Baocao.LoaiViPhamID = parameters["LoaiVP"].ToString();
                Baocao.TenLoaiViPham = parameters["TenVP"].ToString();
                Title = _connectAPI.QuanID == "769" ? "NỘI DUNG PHẢN ÁNH" : parameters["Title"].ToString();
                _paGroup = parameters["PAGroup"]?.ToString();
                TenLoaiViPham = Baocao.TenLoaiViPham;
            }

            // GetPhuong is async void and is not awaited, so the Location call below runs while
            // the wards are still loading.
            GetPhuong();

            DependencyService.Get<ISettingPrompt>().Location();
        }



        #region Danh sách hình ảnh

        private ObservableCollection<CameraModel> _danhSachMedia;
        public ObservableCollection<CameraModel> DanhSachMedia
        {
            get { return _danhSachMedia; }
            set { SetProperty(ref _danhSachMedia, value, "DanhSachMedia"); }
        }

        public ICommand XemTapTin => new Command<string>(async (tep) =>
        {
            if (IsBusy) return;

            IsBusy = true;

            // Tách danh sách tập tin
            var param = new NavigationParameters();

            List<string> img = new List<string>();

            if (!string.IsNullOrEmpty(tep))
            {
                var dataTemp = tep.Split('@');

                foreach (var i in dataTemp)
                {
                    if (!string.IsNullOrEmpty(i))
                    {
                        img.Add(_connectAPI.Url_Web + i);
                    }
                }
            }

            param.Add("ImgURL", img);
            param.Add("Loai", "Link");
            param.Add("Pos", 0);

            await NavigationService.NavigateAsync("ViewMedia", param);

            IsBusy = false;
        });

        /// <summary>
        /// Taps on a slot that is uploading are ignored. A slot whose image is anything other than
        /// "camera.png" counts as filled and offers view or delete; an empty slot offers photo,
        /// video or album.
        /// </summary>
        public Command MediaSelect => new Command<CameraModel>((ItemMedia) =>
        {
            if (ItemMedia.IsUpload) return;

            if (ItemMedia.IMGShow != "camera.png")
            {
                OptionCamera(ItemMedia.PicID);
                return;
            }
            Cam(ItemMedia.PicID);
        });

        private async void OptionCamera(int picid)
        {
            // The chosen button text decides the action; any value not listed in the switch does
            // nothing.
            var action = await Application.Current.MainPage.DisplayActionSheet("Chọn chức năng", "Hủy", null, "Xem", "Xóa");
            switch (action)
            {
                case "Xem":
                    XemMedia(picid);
                    break;
                case "Xóa":
                    XoaMedia(picid);
                    break;
                case "Hủy":
                    break;
            }
        }

        private async void Cam(int picid)
        {
            var action = await Application.Current.MainPage.DisplayActionSheet("Chọn chức năng", "Hủy", null, "Chụp hình", "Quay phim", "Album");
            switch (action)
            {
                case "Chụp hình":
                    TakePhoto(picid);
                    break;
                case "Quay phim":
                    TakeVideo(picid);
                    break;
                case "Album":
                    PhotoAlbum(picid);
                    break;
                case "Hủy":
                    break;
            }
        }

        /// <summary>
        /// AddPic(picid) appends the next empty slot (PicID picid + 1) before this one is filled,
        /// so there is always a free slot until the list holds three; a retry in an earlier slot
        /// adds none.
        /// </summary>
        private async void TakePhoto(int picid)
        {
            try
            {
                // A null capture result leaves the list and its slots untouched.
                var CamRes = await _common.TakePhoto();
                if (CamRes != null)
                {
                    AddPic(picid);

                    foreach (var item in DanhSachMedia)
                    {
                        if (item.PicID == picid)
                        {
                            // IsUpload keeps the slot locked against taps until the upload returns;
                            // a null or empty result leaves the slot empty.
                            item.IsUpload = true;

                            var fileUploaded = await _connectAPI.UploadFile(CamRes.Path);
                            if (!string.IsNullOrEmpty(fileUploaded))
                            {
                                // Drops the first character of the returned path before joining it
                                // with Url_Web. For example, "/up/a.jpg" gives Url_Web +
                                // "up/a.jpg"; UrlIMG keeps the same relative form.
                                item.IMGShow = _connectAPI.Url_Web + fileUploaded.Substring(1, fileUploaded.Length - 1);
                                item.UrlIMG = fileUploaded.Substring(1, fileUploaded.Length - 1);
                            }
                            item.IsUpload = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Debugger.Break();
            }
        }

        /// <summary>
        /// Same flow as TakePhoto, except the file comes from the album through _common.PickPhoto.
        /// </summary>
        private async void PhotoAlbum(int picid)
        {
            try
            {
                var CamRes = await _common.PickPhoto();
                if (CamRes != null)
                {
                    AddPic(picid);

                    foreach (var item in DanhSachMedia)
                    {
                        if (item.PicID == picid)
                        {
                            item.IsUpload = true;

                            var fileUploaded = await _connectAPI.UploadFile(CamRes.Path);
                            if (!string.IsNullOrEmpty(fileUploaded))
                            {
                                item.IMGShow = _connectAPI.Url_Web + fileUploaded.Substring(1, fileUploaded.Length - 1);
                                item.UrlIMG = fileUploaded.Substring(1, fileUploaded.Length - 1);
                            }
                            item.IsUpload = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Debugger.Break();
            }
        }

        private async void TakeVideo(int picid)
        {
            try
            {
                _destFile = VelvoMex.Commons.CreateDirectoryHelper.CreateNewVideoPath();

                var VideoRes = await _common.TakeVideo();
                if (VideoRes != null)
                {
                    AddPic(picid);
                    foreach (var item in DanhSachMedia)
                    {
                        if (item.PicID == picid)
                        {
                            item.IsUpload = true;

                            await Task.Delay(500);

                            // Upload runs only if compression reports success. If compression
                            // fails, this slot stays empty, while the next slot added by AddPic
                            // above remains.
                            if (await DependencyService.Get<IMobileFeature>().CompressVideo(VideoRes.Path, _destFile))
                            {
                                // The compressed file at _destFile is uploaded, not the original
                                // recording at VideoRes.Path.
                                var fileUploaded = await _connectAPI.UploadFile(_destFile, "Video", true);

                                if (!string.IsNullOrEmpty(fileUploaded))
                                {
                                    // Videos show a fixed "VideoClip.png" icon. Since that is not
                                    // "camera.png", MediaSelect treats the slot as filled.
                                    item.IMGShow = "VideoClip.png";
                                    // Unlike the photo path, this drops both the first and the
                                    // last character of the returned string, so "xabcx" becomes
                                    // "abc".
                                    item.UrlIMG = fileUploaded.Substring(1, fileUploaded.Length - 2);
                                }
                            }
                            item.IsUpload = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Debugger.Break();
            }
        }

        /// <summary>
        /// Collects the URLs of every slot that has a UrlIMG and opens ViewMedia at index picid -
        /// 1, so tapping slot 2 opens position 1.
        /// </summary>
        private async void XemMedia(int picid)
        {
            if (IsBusy) return;

            IsBusy = true;

            var param = new NavigationParameters();

            List<string> img = new List<string>();

            if (DanhSachMedia != null)
            {
                foreach (var i in DanhSachMedia)
                {
                    if (!string.IsNullOrEmpty(i.UrlIMG))
                    {
                        img.Add(_connectAPI.Url_Web + i.UrlIMG);
                    }
                }
            }

            param.Add("ImgURL", img);
            param.Add("Loai", "Link");
            param.Add("Pos", (picid - 1));

            await NavigationService.NavigateAsync("ViewMedia", param);

            IsBusy = false;
        }

        /// <summary>
        /// Removes the slot with this picid and renumbers the remaining slots 1, 2, 3 by position.
        /// With three filled slots, deleting 2 removes it, AddPic(2) appends an empty PicID 3, and
        /// renumbering gives 1, 2, 3 with the empty slot last. With [filled 1, filled 2, empty 3],
        /// deleting 1 leaves two slots renumbered 1 and 2.
        /// </summary>
        private void XoaMedia(int picid)
        {
            var count = 0;
            while (count < DanhSachMedia?.Count)
            {
                if (DanhSachMedia?.Count == 3 && !string.IsNullOrEmpty(DanhSachMedia.LastOrDefault().UrlIMG))
                {
                    if (DanhSachMedia[count].PicID == picid)
                    {
                        DanhSachMedia.RemoveAt(count);
                        AddPic(DanhSachMedia.Count);
                    }
                }
                else
                {
                    if (DanhSachMedia[count].PicID == picid)
                    {
                        DanhSachMedia.RemoveAt(count);
                    }
                }
                DanhSachMedia[count].PicID = count + 1;
                count++;
            }
        }

        /// <summary>
        /// picid is the ID of the slot just used; the new slot gets the next number. Adds none
        /// unless that slot is the last, and never grows past three slots.
        /// </summary>
        private void AddPic(int picid)
        {
            // For example, after filling slot 1 of a one-slot list, picid becomes 2, which equals
            // Count + 1, so slot 2 is added.
            picid++;
            if (DanhSachMedia.Count == 3 || picid != DanhSachMedia.Count + 1) return;
            DanhSachMedia.Add(new CameraModel() { PicID = picid, IMGShow = "camera.png" });
        }

        #endregion

        #region Danh sách phường & Đường
        // Danh sách phường
        private ObservableCollection<ListPhuong> _dmPhuongs;
        public ObservableCollection<ListPhuong> DmPhuongs
        {
            get { return _dmPhuongs; }
            set { SetProperty(ref _dmPhuongs, value, "DmPhuongs"); }
        }

        /// <summary>
        /// Setting PhuongItem, from the UI or from GetPhuong, runs ChonPhuong with no street, which
        /// reloads the street list; setting it to null does nothing more.
        /// </summary>
        ListPhuong _phuongItem;
        public ListPhuong PhuongItem
        {
            get { return _phuongItem; }
            set
            {
                SetProperty(ref _phuongItem, value, "PhuongItem");
                if (value == null) return;
                ChonPhuong();
            }
        }

        /// <summary>
        /// A non-null street is copied into Baocao; setting null leaves Baocao's street fields
        /// alone, because ChonPhuong clears them itself.
        /// </summary>
        ListDuong _duongItem;
        public ListDuong DuongItem
        {
            get { return _duongItem; }
            set
            {
                SetProperty(ref _duongItem, value, "DuongItem");
                if (value == null) return;
                ChonDuong();
            }
        }

        // Danh sách đường
        private ObservableCollection<ListDuong> _dmDuongs;
        public ObservableCollection<ListDuong> DmDuongs
        {
            get { return _dmDuongs; }
            set { SetProperty(ref _dmDuongs, value, "DmDuongs"); }
        }

        /// <summary>
        /// Free-text house number or place; it becomes Baocao.SoNha and the first part of
        /// ViTriLocation.
        /// </summary>
        private string _diaDiem;
        public string DiaDiem
        {
            get { return _diaDiem; }
            set { SetProperty(ref _diaDiem, value, "DiaDiem"); }
        }

        private ObservableCollection<ListDuongPhuong> _dsDuongPhuong;
        public ObservableCollection<ListDuongPhuong> DSDuongPhuong
        {
            get { return _dsDuongPhuong; }
            set { SetProperty(ref _dsDuongPhuong, value, "DSDuongPhuong"); }
        }

        // Lưu thông tin phản ánh
        private BaoCaoViPhamModel Baocao;

        // Lấy vị trí hiện tại
        private GeoLocationReciveClass GeoLocationClass { get; set; }
        /// <summary>
        /// Coordinates are written to Baocao before the reverse lookup, so GPS_lat and GPS_lng are
        /// set even when _connectAPI.GetLocation returns null. The method returns null when there
        /// is no location, no lookup result, or an exception.
        /// </summary>
        private async Task<GeoLocationReciveClass> GetLocationAsync()
        {
            try
            {
                var location = await _common.GetLocation();
                if (location != null)
                {
                    Baocao.GPS_lat = location.Latitude;
                    Baocao.GPS_lng = location.Longitude;

                    var geoLocationClass = await _connectAPI.GetLocation(location.Latitude.ToString(), location.Longitude.ToString());
                    if (geoLocationClass != null)
                    {
                        GeoLocationClass = geoLocationClass;
                        return GeoLocationClass;
                    }
                    return null;
                }
                return null;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Debugger.Break();
                return null;
            }
        }

        /// <summary>
        /// Loads the wards for the unit in DonViID, then tries to select the ward and street that
        /// match the device location.
        /// </summary>
        private async void GetPhuong()
        {
            try
            {
                var dsPhuong = await _connectAPI.GetPhuong(_appSetting.DonViID.ToString());
                if (dsPhuong != null)
                {
                    DmPhuongs = dsPhuong;

                    var lstPD = await GetLocationAsync();
                    if (lstPD != null)
                    {
                        foreach (var item in DmPhuongs)
                        {
                            // Ward IDs are compared as text: PhuongID.ToString() against the
                            // lookup's phuongID string.
                            if (item.PhuongID.ToString() == lstPD.phuongID)
                            {
                                // Setting PhuongItem already loads streets without a preselection.
                                // After 500 ms, ChonPhuong runs again with the first
                                // listDuongPhuong entry's chonDuongID so that street gets
                                // selected. An empty listDuongPhuong throws into the catch below.
                                PhuongItem = item;

                                await Task.Delay(500);

                                ChonPhuong(lstPD.listDuongPhuong[0].chonDuongID);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Debugger.Break();
            }
        }

        /// <summary>
        /// If the ward differs from the one already in Baocao, the street selection and Baocao's
        /// street fields are cleared before the new ward is stored. Calling again for the same ward
        /// keeps them.
        /// </summary>
        private void ChonPhuong(int? duongid = null)
        {
            if (PhuongItem == null) return;

            if (Baocao.PhuongID != PhuongItem.PhuongID)
            {
                DuongItem = null;
                Baocao.DuongID = default;
                Baocao.TenDuong = null;
            }

            Baocao.PhuongID = PhuongItem.PhuongID;
            Baocao.TenPhuong = PhuongItem.TenPhuong;

            PhuongDaChon(PhuongItem.PhuongID, duongid);
        }

        private void ChonDuong()
        {
            if (DuongItem == null) return;

            Baocao.DuongID = DuongItem.DuongID;
            Baocao.TenDuong = DuongItem.TenDuong;
        }

        /// <summary>
        /// Replaces DmDuongs with the streets of this ward, then selects the one whose DuongID
        /// equals duongid; through DuongItem's setter, that street is written into Baocao. A null
        /// response leaves the old list.
        /// </summary>
        private async void PhuongDaChon(int? phuongId, int? duongid)
        {
            try
            {
                var duongData = await _connectAPI.GetDuong(phuongId.ToString());
                if (duongData != null)
                {
                    DmDuongs = duongData;
                    if (duongid != null)
                    {
                        foreach (var item in DmDuongs)
                        {

                            if (item.DuongID == duongid)
                            {
                                DuongItem = item;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Debugger.Break();
            }
        }

        #endregion

        #region Gửi tin
        public Command GuiTin => new Command(() =>
        {
            PostDataToServer();
        });

        private async void PostDataToServer()
        {
            try
            {
                #region Kiểm tra có hình ảnh không
                // The slot count decides how many URLs are copied. An empty slot contributes its
                // null or empty UrlIMG, so URL1 stays empty until the first slot is filled, and
                // the check below stops the post.
                if (DanhSachMedia.Count == 1)
                {
                    Baocao.URL1 = DanhSachMedia[0].UrlIMG;
                }
                else if (DanhSachMedia.Count == 2)
                {
                    Baocao.URL1 = DanhSachMedia[0].UrlIMG;
                    Baocao.URL2 = DanhSachMedia[1].UrlIMG;
                }
                else
                {
                    Baocao.URL1 = DanhSachMedia[0].UrlIMG;
                    Baocao.URL2 = DanhSachMedia[1].UrlIMG;
                    Baocao.URL3 = DanhSachMedia[2].UrlIMG;
                }
                #endregion

                #region Lấy thông tin
                Baocao.SoNha = DiaDiem;
                // Joins place, street, ward and district names with ", "; a missing street shows
                // as an empty part between two commas.
                Baocao.ViTriLocation = $"{DiaDiem}, {Baocao.TenDuong}, {Baocao.TenPhuong}, {_connectAPI.TenQuan}";
                Baocao.DienThoaiNguoiPhanAnh = ThongTin;
                Baocao.NoiDungPhanAnh = NoiDung;
                Baocao.Imei = await DependencyService.Get<IDevice>().GetIdentifier();

                #region Xóa dấu phẩy
                // Trim(',') removes only leading and trailing commas, so ",5,7," becomes "5,7".
                // Neither field is trimmed unless both are non-null.
                if (Baocao.LoaiViPhamID != null && Baocao.TenLoaiViPham != null)
                {
                    Baocao.LoaiViPhamID = Baocao.LoaiViPhamID.Trim(',');
                    Baocao.TenLoaiViPham = Baocao.TenLoaiViPham.Trim(',');
                }
                #endregion

                #endregion

                #region Kiểm tra
                // Checks run in this order and stop at the first failure with an alert: media,
                // then place, then ward, then violation type. Nothing is sent until all of them
                // pass.
                if (string.IsNullOrEmpty(Baocao.URL1) || Baocao.URL1 == "")
                {
                    _common.Alert("Thông Báo", "Vui lòng thực hiện ít nhất 1 hình hoặc video", "Đóng");
                    return;
                }

                if (string.IsNullOrEmpty(Baocao.SoNha) || Baocao.SoNha == "")
                {
                    _common.Alert("Thông Báo", "Vui lòng nhập số nhà hoặc địa điểm vi phạm", "Đóng");
                    return;
                }

                if (string.IsNullOrEmpty(Baocao.TenPhuong) || Baocao.TenPhuong == "")
                {
                    _common.Alert("Thông Báo", "Vui lòng chọn phường", "Đóng");
                    return;
                }

                if (string.IsNullOrEmpty(Baocao.LoaiViPhamID) || Baocao.LoaiViPhamID == "")
                {
                    _common.Alert("Thông Báo", "Vui lòng chọn hành vi vi phạm", "Đóng");
                    return;
                }
                #endregion

                // The loading indicator is hidden on every path after this point, including a null
                // response and exceptions.
                _common.ShowLoading("Đang xử lý");
                var data = await _connectAPI.PostViPham(Baocao);
                if (data != null)
                {
                    // Collects the non-empty device tokens from the response. The notification
                    // carries the first entry's ViPhamID and a tag chosen by _paGroup; any value
                    // other than "PADT" is sent as "PACA".
                    var lstDevice = data.Where(x => !string.IsNullOrEmpty(x.Token)).Select(x => x.Token).ToList();
                    if (_paGroup == "PADT")
                    {
                        await _connectAPI.PushNotifiAsync(lstDevice, "Phản ánh vi phạm", $"Có một phản ánh từ người dân về vi phạm trật tự", data[0].ViPhamID.ToString(), "PADT");
                    }
                    else
                    {
                        await _connectAPI.PushNotifiAsync(lstDevice, "Phản ánh vi phạm", $"Có một phản ánh từ người dân về an ninh trật tự, an toàn giao thông", data[0].ViPhamID.ToString(), "PACA");
                    }

                    _common.HideLoading();
                    _common.Alert("Thông Báo", data[0].ThongBao, "Đóng");
                    // The relative Prism URI goes back two pages and then shows ViPhamDaGui.
                    await NavigationService.NavigateAsync("../../ViPhamDaGui");
                }
                else
                {
                    _common.HideLoading();
                }
            }
            catch (Exception ex)
            {
                _common.HideLoading();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        #endregion

        #region  Check Icon
        /// <summary>
        /// With isCheck true, swaps each of the three icons with its white variant in both
        /// directions, and unknown input gives "Trash_White.png". Otherwise it maps "1", "2" and
        /// "3" to the Trash, Road and Build icons, with "Trash.png" for anything else.
        /// </summary>
        private string CheckIcon(string param, bool isCheck = false)
        {
            string iconf = string.Empty;

            try
            {
                if (isCheck == true)
                {
                    switch (param)
                    {
                        case "Road.png":
                            iconf = "Road_White.png";
                            break;
                        case "Trash.png":
                            iconf = "Trash_White.png";
                            break;
                        case "Build.png":
                            iconf = "Build_White.png";
                            break;
                        case "Road_White.png":
                            iconf = "Road.png";
                            break;
                        case "Trash_White.png":
                            iconf = "Trash.png";
                            break;
                        case "Build_White.png":
                            iconf = "Build.png";
                            break;
                        default:
                            iconf = "Trash_White.png";
                            break;
                    }
                    return iconf;
                }

                switch (param)
                {
                    case "1":
                        iconf = "Trash.png";
                        break;
                    case "2":
                        iconf = "Road.png";
                        break;
                    case "3":
                        iconf = "Build.png";
                        break;
                    default:
                        iconf = "Trash.png";
                        break;
                }

                return iconf;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
