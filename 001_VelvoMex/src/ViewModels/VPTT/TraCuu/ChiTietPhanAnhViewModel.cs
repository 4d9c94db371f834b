/*
 * Backs a detail screen for one record chosen by the ViPhamID navigation parameter. On forward
 * navigation it fetches the record and its PhananhViPham entries from _connectAPI, turns the
 * record's relative file paths into full URLs, and styles each entry for a two-sided layout.
 * Commands toggle the like state, call ViPham_Update_HaiLong, open media in the /ViewMedia page,
 * and submit a new entry built from name, contact and content. Each command that calls the server
 * or navigates checks and sets the inherited IsBusy flag, so a second tap while one is pending
 * does nothing. Submitting needs viphamid and ChitietVP, which only the load path sets.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models.VPTT;
using VelvoMex.Services.ApiConnect;
using Prism.Navigation;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.VPTT.TraCuu
{
    public class ChiTietPhanAnhViewModel : ViewModelBase
    {
        /// <summary>
        /// Raw id string from the navigation parameter, kept so GuiPhanAnhViPham can send it later
        /// without re-reading parameters.
        /// </summary>
        string viphamid;
        /// <summary>
        /// Entries shown under the record; replaced wholesale after a successful submission rather
        /// than appended to.
        /// </summary>
        ObservableCollection<PhananhViPham> _phananhVP;
        public ObservableCollection<PhananhViPham> PhanAnhVP
        {
            get => _phananhVP;
            set => SetProperty(ref _phananhVP, value, "PhanAnhVP");
        }
        ObservableCollection<PhanAnhTraVe> _sauGuiPhanAnh;
        public ObservableCollection<PhanAnhTraVe> SauGuiPhanAnh
        {
            get => _sauGuiPhanAnh;
            set => SetProperty(ref _sauGuiPhanAnh, value, "SauGuiPhanAnh");
        }

        bool _xuLyTaiCho;
        public bool XuLyTaiCho
        {
            get => _xuLyTaiCho;
            set => SetProperty(ref _xuLyTaiCho, value, "XuLyTaiCho");
        }
        bool _isQuyetDinh;
        public bool IsQuyetDinh
        {
            get => _isQuyetDinh;
            set => SetProperty(ref _isQuyetDinh, value, "IsQuyetDinh");
        }

        string _noiDungPhanAnh;
        public string NoiDungPhanAnh
        {
            get => _noiDungPhanAnh;
            set => SetProperty(ref _noiDungPhanAnh, value, "NoiDungPhanAnh");
        }
        string _tenNguoiPhanAnh;
        public string TenNguoiPhanAnh
        {
            get => _tenNguoiPhanAnh;
            set => SetProperty(ref _tenNguoiPhanAnh, value, "TenNguoiPhanAnh");
        }

        string thongTinLienLac;
        public string ThongTinLienLac
        {
            get => thongTinLienLac;
            set => SetProperty(ref thongTinLienLac, value, "ThongTinLienLac");
        }

        bool _isPAHS;
        public bool IsPAHS
        {
            get => _isPAHS;
            set => SetProperty(ref _isPAHS, value, "IsPAHS");
        }

        bool _isLikeViPham;
        public bool IsLikeViPham
        {
            get => _isLikeViPham;
            set => SetProperty(ref _isLikeViPham, value, "IsLikeViPham");
        }

        int? _intSoLuontLike;
        public int? IntSoLuontLike
        {
            get => _intSoLuontLike;
            set => SetProperty(ref _intSoLuontLike, value, "IntSoLuontLike");
        }

        bool _isHaiLong;
        public bool IsHaiLong
        {
            get => _isHaiLong;
            set => SetProperty(ref _isHaiLong, value, "IsHaiLong");
        }

        bool _isQuanTam;
        public bool IsQuanTam
        {
            get => _isQuanTam;
            set => SetProperty(ref _isQuanTam, value, "IsQuanTam");
        }

        /// <summary>
        /// Starts true, so the entry section is visible until HienPhanAnh flips it.
        /// </summary>
        bool _isHienPhanAnh = true;
        public bool IsHienPhanAnh
        {
            get => _isHienPhanAnh;
            set => SetProperty(ref _isHienPhanAnh, value, "IsHienPhanAnh");
        }
        /// <summary>
        /// Builds a new Command on each read; it simply negates IsHienPhanAnh, so two taps restore
        /// the original state.
        /// </summary>
        public Command HienPhanAnh => new Command(() => IsHienPhanAnh = !IsHienPhanAnh);

        /// <summary>
        /// Fires GuiPhanAnhViPham without awaiting it; the busy guard and the error handling live
        /// inside that method.
        /// </summary>
        public Command GuiPhanAnhCommand
        {
            get
            {
                return new Command(() =>
                {
                    GuiPhanAnhViPham();
                });
            }
        }

        public  Command LikeCommand
        {
            get
            {
                return new Command(async () =>
                {

                    if (IsBusy == false)
                    {

                        IsBusy = true;

                        // Sends the negation of the current like state as the requested state, so
                        // each tap asks for the opposite. The id comes from ChitietVP, which is
                        // null until the detail load finishes.
                        var result = await _connectAPI.ViPham_Like_UnLike(ChitietVP?.ViPhamID.ToString(), _appSetting.Imei, !_isLikeViPham);
                        // A null result leaves both the like flag and the count unchanged, so the
                        // UI keeps the old state when the call fails.
                        if (result != null)
                        {
                            IsLikeViPham = result.isLike;
                            IntSoLuontLike = result.intLike;
                        }

                        IsBusy = false;
                    }
                });
            }
        }

        public Command HaiLongCommand
        {
            get
            {
                return new Command(async () =>
                {

                    if (IsBusy == false)
                    {
                        IsBusy = true;

                        _common.ShowLoading();

                        // IsHaiLong was loaded as the inverse of the server's Hailong flag. A
                        // positive return value clears it here, while zero or a negative value
                        // leaves it set so the command stays available.
                        var result = await _connectAPI.ViPham_Update_HaiLong(ChitietVP?.ViPhamID.ToString());
                        if (result > 0)
                        {
                            IsHaiLong = false;
                        }

                        // The loading overlay is hidden before IsBusy is released. There is no try
                        // block, so an exception from the call would leave both of them set.
                        _common.HideLoading();

                        IsBusy = false;
                    }


                });
            }
        }

        public ChiTietPhanAnhViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) :
            base(navigationService, common, appSettings)
        {
            // Keeps the shimmer placeholder on until GetChiTietVP has a record to show.
            IsLoadShimmer = true;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Returning from a pushed page such as /ViewMedia skips the reload. This keeps the
            // entries, the typed text and the like state as the user left them.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                return;
            }

            if (parameters.ContainsKey("ViPhamID"))
            {
                viphamid = parameters["ViPhamID"].ToString();
                GetChiTietVP(parameters["ViPhamID"].ToString());
            }
        }
        public override void Destroy()
        {
            base.Destroy();
            // Removes this instance's subscription to the "TepTinPA" message with string sender
            // and argument types. The subscription itself is not created in this class.
            MessagingCenter.Unsubscribe<string, string>(this, "TepTinPA");
        }

        public ICommand XemMediaCommand
        {
            get
            {
                return new Command<object>(async (url) =>
                {

                    if (IsBusy == false)
                    {

                        IsBusy = true;

                        NavigationParameters p = new NavigationParameters();
                        // Reads the Vitri and Url members from the bound item through
                        // _common.GetValObjDy; only Vitri is passed on.
                        var Vitri = (int?)_common.GetValObjDy(url, "Vitri");
                        var donvi = (string)_common.GetValObjDy(url, "Url");

                        List<string> tepTin = new List<string>();

                        // URL1 to URL3 already carry the Url_Web prefix from GetChiTietVP. Empty
                        // slots are skipped, so the list is compacted: with URL1 empty and URL2
                        // and URL3 set, the list holds two items and URL2 sits at index 0. Pos is
                        // still passed as Vitri unchanged.
                        if (!string.IsNullOrEmpty(ChitietVP?.URL1))
                        {
                            tepTin.Add(ChitietVP?.URL1);
                        }
                        if (!string.IsNullOrEmpty(ChitietVP?.URL2))
                        {
                            tepTin.Add(ChitietVP?.URL2);
                        }
                        if (!string.IsNullOrEmpty(ChitietVP?.URL3))
                        {
                            tepTin.Add(ChitietVP?.URL3);
                        }
                        p.Add("ImgURL", tepTin);
                        p.Add("Loai", "Link");
                        p.Add("Pos", Vitri);
                        // IsBusy is reset only after navigation completes. Coming back to this
                        // page hits the Back branch in OnNavigatedTo, so the data is not
                        // refetched.
                        await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), p);
                        IsBusy = false;
                    }

                });
            }
        }

        public ICommand XemTapTin
        {
            get
            {
                return new Command<string>(async (tep) =>
                {
                    if (IsBusy == false)
                    {

                        IsBusy = true;

                        NavigationParameters p = new NavigationParameters();
                        List<string> tepTin = new List<string>();
                        if(!string.IsNullOrEmpty(tep))
                        {
                            foreach (var item in tep.Split('@'))
                            {
                                if (!string.IsNullOrEmpty(item))
                                {
                                    tepTin.Add(this._connectAPI.Url_Web + item);
                                }

                            }
                        }

                        p.Add("ImgURL", tepTin);
                        p.Add("Loai", "Link");
                        // The viewer always opens at the first file of this list.
                        p.Add("Pos", 0);
                        await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), p);
                        IsBusy = false;
                    }

                });
            }
        }
        /// <summary>
        /// Runs as async void, so callers cannot await it. Any exception is caught here and
        /// reported to App Center Crashes.
        /// </summary>
        private async void GuiPhanAnhViPham()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // Checks run in the order name, contact, content, and the first missing one shows
                // its alert. Each early return clears IsBusy itself, because it skips the reset at
                // the end of the method.
                if (string.IsNullOrEmpty(TenNguoiPhanAnh))
                {
                    await Application.Current.MainPage.DisplayAlert(null, "Vui lòng nhập tên", "Tắt");
                    IsBusy = false;
                    return;
                }

                if (string.IsNullOrEmpty(thongTinLienLac))
                {
                    await Application.Current.MainPage.DisplayAlert(null, "Vui lòng nhập thông tin liên lạc", "Tắt");
                    IsBusy = false;
                    return;
                }

                if (string.IsNullOrEmpty(NoiDungPhanAnh))
                {
                    await Application.Current.MainPage.DisplayAlert(null, "Vui lòng nhập nội dung", "Tắt");
                    IsBusy = false;
                    return;
                }

                // Posts the entry for the stored viphamid, with a null second argument and the
                // literal "1" as the fourth. The PhuongID comes from the loaded ChitietVP.
                var result = await _connectAPI.PhanAnhIns(viphamid, null, NoiDungPhanAnh, "1", ChitietVP.PhuongID.ToString(), TenNguoiPhanAnh, ThongTinLienLac);

                if (result != null)
                {
                    // Collects only the non-empty tokens. The count test below looks at every
                    // PhanAnhToken entry, so s can be empty even when a notification is sent.
                    List<string> s = result?.PhanAnhToken?.Where(x => !string.IsNullOrEmpty(x.Token)).Select(x => x.Token).ToList();

                    if (result?.PhanAnhToken?.Count > 0)
                    {
                        // The notification carries the ViPhamID of the first token entry and the
                        // "PASXL" tag.
                        await _connectAPI.PushNotifiAsync(s, "Có phản ánh", "Phản ánh sau xử lý", result?.PhanAnhToken[0]?.ViPhamID.ToString(), "PASXL");
                    }
                    // Only the content field is cleared. Name and contact stay filled for the next
                    // submission.
                    NoiDungPhanAnh = null;
                    // The returned list replaces the whole collection, and the loop below restyles
                    // every item with the same rules used in GetChiTietVP.
                    PhanAnhVP = new ObservableCollection<PhananhViPham>(result?.PhanAnhList);
                    foreach (var item in PhanAnhVP)
                    {
                        if (item != null)
                        {
                            // Items with a NguoiPhanHoi go to column 1, aligned End, blue with
                            // white text. Items without one go to column 0, aligned Start, on a
                            // light gray background.
                            if (item.NguoiPhanHoi != null)
                            {
                                item.Margin = "left";
                                item.GridColunm = 1;
                                item.Side = "End";
                                item.Color = (Color)Prism.PrismApplicationBase.Current.Resources["ColorBlue"];
                                item.ColorText = Color.White;
                                item.ColorTextTime = item.ColorText;
                            }
                            else
                            {
                                item.GridColunm = 0;
                                item.Margin = "right";
                                item.Side = "Start";
                                item.Color = (Color)Prism.PrismApplicationBase.Current.Resources["BackgroundGrayLight"];
                                item.ColorText = (Color)Prism.PrismApplicationBase.Current.Resources["ColorBlack"];
                                item.ColorTextTime = (Color)Prism.PrismApplicationBase.Current.Resources["ColorGreyText"];
                            }

                        }

                    }
                    _common.Toast("Đã gửi phản ánh", 2000, 3);
                }
                else
                {
                    _common.Toast("Chưa gửi được vui lòng thử lại sau", 2000, 3);
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                Debugger.Break();
            }
            // Reached after success, after the failure toast, and after a caught exception, so the
            // busy flag is always released on those paths.
            IsBusy = false;
        }

        ViPhamDetail _chitietVP;
        public ViPhamDetail ChitietVP
        {
            get => _chitietVP;
            set => SetProperty(ref _chitietVP, value, "ChitietVP");
        }

        /// <summary>
        /// Loads the detail and its entries for one id, using the device Imei from settings. Runs
        /// as async void from OnNavigatedTo, and errors are only tracked, not shown to the user.
        /// </summary>
        private async void GetChiTietVP(string viphamID)
        {
            try
            {
                var ctpa = await _connectAPI.ChiTietPhanAnh(viphamID, _appSetting.Imei);

                // Without a record nothing is assigned, and IsLoadShimmer stays true. The same
                // holds when the call throws.
                if (ctpa?.Vipham != null)
                {
                    if (!string.IsNullOrEmpty(ctpa.Vipham.URL1))
                    {
                        // Prefixes relative paths with Url_Web in place. ChitietVP is assigned
                        // only after this, so bindings and XemMediaCommand see full URLs.
                        ctpa.Vipham.URL1 = this._connectAPI.Url_Web + ctpa.Vipham.URL1;
                    }
                    if (!string.IsNullOrEmpty(ctpa.Vipham.URL2))
                    {
                        ctpa.Vipham.URL2 = this._connectAPI.Url_Web + ctpa.Vipham.URL2;
                    }
                    if (!string.IsNullOrEmpty(ctpa.Vipham.URL3))
                    {
                        ctpa.Vipham.URL3 = this._connectAPI.Url_Web + ctpa.Vipham.URL3;
                    }

                    IsLikeViPham = ctpa.Vipham.IsLike;
                    IntSoLuontLike = ctpa.Vipham?.SoLuotLike;

                    // IsPAHS is true only when LoaiPA equals 3.
                    IsPAHS = ctpa.Vipham.LoaiPA == 3 ? true : false;

                    // Stored inverted: a record whose Hailong is false shows the HaiLong command
                    // as available.
                    IsHaiLong = !ctpa.Vipham.Hailong;

                    ChitietVP = ctpa.Vipham;

                    if (ctpa.Phananh?.Count > 0)
                    {
                        PhanAnhVP = ctpa.Phananh;
                        // The name and contact inputs are prefilled from the first entry in the
                        // list. With no entries they keep their current values, and PhanAnhVP is
                        // not assigned.
                        TenNguoiPhanAnh = PhanAnhVP[0].TenNguoiPhanAnh;
                        ThongTinLienLac = PhanAnhVP[0].ThongTinLienLac;
                        foreach (var item in PhanAnhVP)
                        {
                            if (item != null)
                            {
                                // Same two-sided styling as after submission: entries without a
                                // NguoiPhanHoi sit in column 0 on the Start side, and the others
                                // in column 1 on the End side.
                                if (item.NguoiPhanHoi == null)
                                {
                                    item.GridColunm = 0;
                                    item.Margin = "right";
                                    item.Side = "Start";
                                        item.Color = (Color)Prism.PrismApplicationBase.Current.Resources["BackgroundGrayLight"];
                                        item.ColorText = (Color)Prism.PrismApplicationBase.Current.Resources["ColorBlack"];
                                    item.ColorTextTime = (Color)Prism.PrismApplicationBase.Current.Resources["ColorGreyText"];
                                }
                                else
                                {

                                    item.Margin = "left";

                                    item.GridColunm = 1;
                                    item.Side = "End";
                                        item.Color = (Color)Prism.PrismApplicationBase.Current.Resources["ColorBlue"];
                                        item.ColorText = Color.White;
                                    item.ColorTextTime = item.ColorText;
                                }

                            }

                        }
                    }

                    // The shimmer turns off only after a record has been loaded, whether or not it
                    // has entries.
                    IsLoadShimmer = false;
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                Debugger.Break();
            }
        }
    }
}
