/*
 * Shows a paged list of DMThongTinCongTrinhModel records loaded by ThongTinCongTrinh_GetAllByImei,
 * filtered through one shared SearchAll_imei object that the commands and picker setters change
 * before they reload. TinhTrang toggles, keyword search, the date range and DuongItem write their
 * filter and call GetDsDKSC_HenXacMinh directly; PhuongItem reloads through PhuongDaChon once its
 * Duong list arrives. Each reload replaces DSDaGui with a new infinite-scroll collection whose
 * later pages are fetched with the same _search. Data first loads when the view becomes active,
 * and row commands expand attachment panels or navigate to the detail and media pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using VelvoMex.Models;
using VelvoMex.Services.InfiniteScrolling;
using VelvoMex.Models.VPTT;
using VelvoMex.Views;
using Prism;
using Prism.Navigation;
using Prism.Services;
using Microsoft.AppCenter.Crashes;
using VelvoMex.Commons;
using Microsoft.AppCenter;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using VelvoMex.Commons.Settings;
using FFImageLoading.Transformations;

namespace VelvoMex.ViewModels.DangKySuaChua.TraCuuDKSC
{
    /// <summary>
    /// Implements IActiveAware so that activating the view, not constructing it, triggers the first
    /// data load.
    /// </summary>
    public class DKSC_HenXacMinhViewModel : ViewModelBase, IActiveAware
    {
        #region Khai bao bien
        InfiniteScrollCollection<DMThongTinCongTrinhModel> _dsDaGui;
        /// <summary>
        /// The last row whose file panel was opened; TapTinDinhKiem and TapTinDinhKiemXM fall back
        /// to it.
        /// </summary>
        DMThongTinCongTrinhModel _dsDaGuiItem;
        /// <summary>
        /// Shared filter and paging state: every command edits it in place, and OnLoadMore advances
        /// its PageNum, so settings carry over until GoCapNhat replaces the whole object.
        /// </summary>
        SearchAll_imei _search;
        bool _isModalOption;
        bool _isModalCopy;
        string _tinhtrang;
        private bool _isActive;
        Nullable<DateTime> _tuNgay;
        Nullable<DateTime> _denNgay;
        private ObservableCollection<ListPhuong> _dmPhuongs;
        private ListPhuong _phuongItem;
        private ListDuong _duongItem;
        private ObservableCollection<ListDuong> _dmDuongs;
        #endregion
        public InfiniteScrollCollection<DMThongTinCongTrinhModel> DSDaGui
        {
            get { return _dsDaGui; }
            set { SetProperty(ref _dsDaGui, value); }
        }
        public bool IsModalOption
        {
            get { return _isModalOption; }
            set { SetProperty(ref _isModalOption, value); }
        }
        public bool IsModalCopy
        {
            get { return _isModalCopy; }
            set { SetProperty(ref _isModalCopy, value); }
        }

        public string TinhTrang
        {
            get { return _tinhtrang; }
            set { SetProperty(ref _tinhtrang, value); }
        }
        /// <summary>
        /// Tapping the code that is already selected clears TinhTrang, so the list falls back to
        /// the CapGiay filter that the constructor also starts with.
        /// </summary>
        public Command TinhTrangCommnand
        {
            get
            {
                return new Command<string>(
                    (string tinhtrang) =>
                    {
                        if (IsBusy) return;
                        IsBusy = true;

                        // Example: with TinhTrang "XM", tapping "XM" gives an empty string, which
                        // takes the final branch and sets CapGiay; tapping "HXM" instead selects
                        // HenXacMinh.
                        TinhTrang = TinhTrang != tinhtrang ? tinhtrang : string.Empty;

                        if (TinhTrang == "HXM")
                        {
                            _search.TinhTrangID = (int)TinhTrangCongTrinh.HenXacMinh;
                        }
                        else if (TinhTrang == "XM")
                        {
                            _search.TinhTrangID = (int)TinhTrangCongTrinh.XacMinh;
                        }
                        else
                        {
                            _search.TinhTrangID = (int)TinhTrangCongTrinh.CapGiay;
                        }
                        GetDsDKSC_HenXacMinh();
                        IsBusy = false;
                    });
            }
        }
        /// <summary>
        /// The keyword stays in _search, so later status, date or street changes and further pages
        /// keep using it.
        /// </summary>
        public Command TimKiemCommand
        {
            get
            {
                return new Command<string>(async (value) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    IsLoadShimmer = true;
                    try
                    {
                        _search.Keyword = value;
                        GetDsDKSC_HenXacMinh();
                    }
                    catch (Exception)
                    {
                        IsPhanTrang = false;
                        IsHaveData = false;
                        IsLoadShimmer = false;
                        IsBusy = false;
                        System.Diagnostics.Debugger.Break();
                    }
                    // IsBusy is cleared as soon as the reload starts, because GetDsDKSC_HenXacMinh
                    // is async void and is not awaited.
                    IsBusy = false;
                });
            }
        }

        public Command ClickCloseModalCopy
        {
            get
            {
                return new Command(() =>
                {
                    IsModalCopy = false;
                    IsModalOption = false;
                });
            }
        }

        /// <summary>
        /// Resets every filter: a new _search with HenXacMinh status, page 1 and size 10, cleared
        /// pickers and a 90-day range, then one reload.
        /// </summary>
        public Command GoCapNhat
        {
            get
            {
                return new Command(() =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    IsLoadShimmer = true;
                    _search = new SearchAll_imei { PageNum = 1, PageSize = 10, TinhTrangID = (int)TinhTrangCongTrinh.HenXacMinh, imei = _appSetting.Imei };
                    GetPhuong();
                    // The null assignments return early in the setters, so they neither edit
                    // _search nor trigger extra reloads; only the call below reloads.
                    PhuongItem = null;
                    DuongItem = null;
                    TuNgay = DateTime.Now.Date.AddDays(-90);
                    DenNgay = DateTime.Now;
                    GetDsDKSC_HenXacMinh();
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Passes the tapped row under the "Model" key to ChiTietDKSC and keeps IsBusy set until
        /// that navigation completes.
        /// </summary>
        public Command GoChiTiet
        {
            get
            {
                return new Command<DMThongTinCongTrinhModel>(async (value) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;

                    var parameters = new NavigationParameters();
                    parameters.Add("Model", value);
                    await this.NavigationService.NavigateAsync(new Uri("/ChiTietDKSC", UriKind.Relative), parameters);
                    IsBusy = false;
                });
            }
        }

        #region khai bao tham so
        /// <summary>
        /// Defaults to the last 90 days, but the dates are written to the backing fields only and
        /// reach _search only when DateChange runs; nothing is fetched until IsActive turns true.
        /// </summary>
        public DKSC_HenXacMinhViewModel(INavigationService navigationService, VelvoMex.Commons.ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            _tuNgay = DateTime.Now.Date.AddDays(-90);
            _denNgay = DateTime.Now.Date;
            _search = new SearchAll_imei { PageNum = 1, PageSize = 10, TinhTrangID = (int)TinhTrangCongTrinh.CapGiay, imei = _appSetting.Imei };
            // Starting with both flags true shows the loading shimmer rather than an empty state
            // before the first fetch.
            IsLoadShimmer = true;
            IsHaveData = true;
        }
        #endregion

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var mode = parameters.GetNavigationMode();

        }
        public event EventHandler IsActiveChanged;
        public bool IsActive
        {
            get { return _isActive; }
            // Prism's SetProperty runs the callback only when the value actually changes, so
            // setting the same value twice loads only once.
            set { SetProperty(ref _isActive, value, RaiseIsActiveChanged); }
        }

        protected virtual void RaiseIsActiveChanged()
        {
            this.IsActiveChanged?.Invoke(this, EventArgs.Empty);

            // Every activation reloads the Phuong list and the records; deactivation only raises
            // the event.
            if (IsActive)
            {
                GetPhuong();
                GetDsDKSC_HenXacMinh();
            }
        }
        public Nullable<DateTime> TuNgay
        {
            get { return _tuNgay; }
            set { SetProperty(ref _tuNgay, value); }
        }

        public Nullable<DateTime> DenNgay
        {
            get { return _denNgay; }
            set { SetProperty(ref _denNgay, value); }
        }

        /// <summary>
        /// The only place where TuNgay and DenNgay are copied into _search; the null guard skips
        /// the update if no filter exists yet.
        /// </summary>
        public Command DateChange
        {
            get
            {
                return new Command(() =>
                {
                    if (_search != null)
                    {
                        _search.TuNgay = TuNgay;
                        _search.DenNgay = DenNgay;
                        GetDsDKSC_HenXacMinh();
                    }
                });
            }
        }

        public ObservableCollection<ListPhuong> DmPhuongs
        {
            get { return _dmPhuongs; }
            set { SetProperty(ref _dmPhuongs, value); }
        }
        public ListPhuong PhuongItem
        {
            get { return _phuongItem; }
            set
            {
                SetProperty(ref _phuongItem, value);

                // A null selection leaves _search.PhuongXaID as it was and does not reload.
                if (value == null)
                    return;

                if (_search != null)
                {
                    _search.PhuongXaID = value.PhuongID;
                    // Choosing a new Phuong drops any earlier street filter before the street list
                    // for that Phuong is loaded.
                    _search.DuongID = default;
                }
                // Null makes the DuongItem setter return early, so this clears the picker without
                // starting a second reload.
                DuongItem = null;

                PhuongDaChon(value.PhuongID);
            }
        }

        public ListDuong DuongItem
        {
            get { return _duongItem; }
            set
            {
                SetProperty(ref _duongItem, value);

                if (value == null)
                    return;
                if (_search != null)
                    _search.DuongID = value.DuongID;

                // A street choice reloads immediately, with the PhuongXaID set earlier still in
                // effect.
                GetDsDKSC_HenXacMinh();
            }
        }
        public ObservableCollection<ListDuong> DmDuongs
        {
            get { return _dmDuongs; }
            set { SetProperty(ref _dmDuongs, value); }
        }

        /// <summary>
        /// Loads the Phuong choices for _appSetting.DonViID; a null result keeps the previous list,
        /// and errors are reported through AppCenter Crashes.
        /// </summary>
        private async void GetPhuong()
        {
            try
            {
                var dt = await _connectAPI.GetPhuong(_appSetting.DonViID.ToString());
                if (dt != null)
                {
                    DmPhuongs = dt;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                System.Diagnostics.Debugger.Break();
            }
        }

        /// <summary>
        /// Loads the Duong choices for the chosen Phuong; the records reload only when that list
        /// comes back non-null, and the reload starts before DmDuongs is replaced.
        /// </summary>
        private async void PhuongDaChon(int? phuongId)
        {
            try
            {
                // A null int? turns into an empty string here, so the request then carries no
                // Phuong id.
                var dt = await _connectAPI.GetDuong(phuongId.ToString());
                if (dt != null)
                {
                    GetDsDKSC_HenXacMinh();
                    DmDuongs = dt;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                System.Diagnostics.Debugger.Break();
            }
        }

        /// <summary>
        /// Every call builds a new collection, so the bound list is replaced instead of appended
        /// to, and a new filter always starts at page 1. Overlapping calls are not cancelled, but
        /// only the latest one fills the list.
        /// </summary>
        private async void GetDsDKSC_HenXacMinh()
        {
            try
            {
                IsLoadShimmer = true;
                IsHaveData = true;
                // OnLoadMore increments this shared counter, so it must return to 1: after two
                // extra pages PageNum is 3, and without the reset the next filter would start on
                // page 4.
                _search.PageNum = 1;
                DSDaGui = new InfiniteScrollCollection<DMThongTinCongTrinhModel>
                {
                    OnLoadMore = async () =>
                    {
                        // The counter goes up before the fetch, so the first scroll request asks
                        // for page 2 after the initial page 1 below.
                        IsLoading = true;
                        _search.PageNum++;
                        var items = await _connectAPI.ThongTinCongTrinh_GetAllByImei(_search);
                        // Fewer than 10 items (the page size) or a null result ends paging: 7
                        // items give false, and OnCanLoadMore then stops further loads.
                        IsPhanTrang = items?.Count >= 10 ? true : false;
                        IsLoading = false;
                        return items;
                    },
                    OnCanLoadMore = () =>
                    {
                        return IsPhanTrang;
                    }
                };
                // The collection is captured before the await; if a newer call has replaced
                // DSDaGui by then, this stale result is discarded and the flags are left for the
                // newer call.
                var ds = DSDaGui;
                var dt = await _connectAPI.ThongTinCongTrinh_GetAllByImei(_search);
                if (ds != DSDaGui)
                    return;
                if (dt != null)
                {
                    DSDaGui.AddRange(dt);
                }
                IsPhanTrang = dt?.Count >= 10 ? true : false;
                // A null or empty first page turns on the no-data state.
                IsHaveData = dt?.Count > 0 ? true : false;
                IsLoadShimmer = false;
            }
            catch (Exception ex)
            {
                // Clears all loading and paging flags so the shimmer and infinite scroll stop
                // after a failed request.
                IsPhanTrang = false;
                IsHaveData = false;
                IsLoadShimmer = false;
                IsLoading = false;
                Crashes.TrackError(ex);
                System.Diagnostics.Debugger.Break();
            }
        }
        public Command ClickShowFile
        {
            get
            {
                return new Command<DMThongTinCongTrinhModel>((obj) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;


                    // Opening the file panel also remembers this row, which TapTinDinhKiem falls back
                    // to when no row holds the tapped file. Closing a panel keeps the last opened row.
                    if (obj.IsShowItemFile)
                    {
                        obj.IsShowItemFile = false;
                    }
                    else
                    {
                        obj.IsShowItemFile = true;
                        _dsDaGuiItem = obj;
                    }
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Same toggle as ClickShowFile but for the IsShowItemFile_XM panel; both write
        /// _dsDaGuiItem, so whichever panel was opened last is the fallback row.
        /// </summary>
        public Command ClickShowFile_XM
        {
            get
            {
                return new Command<DMThongTinCongTrinhModel>((obj) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;


                    if (obj.IsShowItemFile_XM)
                    {
                        obj.IsShowItemFile_XM = false;
                    }
                    else
                    {
                        obj.IsShowItemFile_XM = true;
                        _dsDaGuiItem = obj;
                    }
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Finds the row whose fileDinhKems contains the tapped file, or uses _dsDaGuiItem if none
        /// does, and opens that row's whole file list with the file's PicID as the start position.
        /// </summary>
        public Command TapTinDinhKiem
        {
            get
            {
                return new Command<Camera_FilePicker>((obj) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    if (obj != null)
                    {
                        var owner = DSDaGui?.FirstOrDefault(x => x.fileDinhKems != null && x.fileDinhKems.Contains(obj)) ?? _dsDaGuiItem;
                        // PicID is turned into a string and parsed as an int to get the Pos value.
                        XemMedia(int.Parse(obj.PicID.ToString()), owner.fileDinhKems);
                    }
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Same lookup as TapTinDinhKiem, but over each row's LstFileXacMinh list.
        /// </summary>
        public Command TapTinDinhKiemXM
        {
            get
            {
                return new Command<Camera_FilePicker>((obj) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;

                    if (obj != null)
                    {
                        var owner = DSDaGui?.FirstOrDefault(x => x.LstFileXacMinh != null && x.LstFileXacMinh.Contains(obj)) ?? _dsDaGuiItem;
                        XemMedia(int.Parse(obj.PicID.ToString()), owner.LstFileXacMinh);
                    }
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Turns every file into an absolute URL in list order and sends the URLs under "ImgURL"
        /// and the position under "Pos" to ViewMedia.
        /// </summary>
        private async void XemMedia(int pos, List<Camera_FilePicker> camera_FilePicker)
        {
            var parameters = new NavigationParameters();
            var ImageURLs = new List<string>();
            foreach (var item in camera_FilePicker)
            {
                // Leading slashes are trimmed so exactly one separator remains: Url_Web "X" with
                // UrlIMG "/img/1.jpg" gives "X/img/1.jpg".
                ImageURLs.Add(_connectAPI.Url_Web + "/" + item.UrlIMG.TrimStart('/'));
            }
            parameters.Add("ImgURL", ImageURLs);
            parameters.Add("Pos", pos);
            await this.NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative),parameters);
        }
    }
}
