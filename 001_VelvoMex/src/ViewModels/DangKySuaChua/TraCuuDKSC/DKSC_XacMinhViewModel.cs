/*
 * Loads a paged list of DMThongTinCongTrinhModel records for the device's Imei, with TinhTrangID
 * fixed at 4, and lets the user narrow it by keyword, date range, Phuong and Duong. Filter changes
 * write into the shared _search object and then call GetDsDKSC_XacMinh. That method resets PageNum
 * to 1 and builds a fresh InfiniteScrollCollection whose OnLoadMore fetches later pages of ten.
 * Becoming the active tab reloads the Phuong list and the records, and choosing a Phuong then
 * fetches its Duong list. Tapping an attachment collects every file URL of the record that owns it
 * and opens /ViewMedia.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Models.VPTT;
using VelvoMex.Services.InfiniteScrolling;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DangKySuaChua.TraCuuDKSC
{
    public class DKSC_XacMinhViewModel : ViewModelBase, Prism.IActiveAware
    {
        /// <summary>
        /// The one query object read by every load, including the load-more callback, so later
        /// pages keep the filters that were current when they are fetched. Only GoCapNhat replaces
        /// it; everything else changes it in place.
        /// </summary>
        private SearchAll_imei _search;
        private bool _isActive;

        public DKSC_XacMinhViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings)
            : base(navigationService, common, appSettings)
        {
            // Default range is the last 90 days up to today's midnight. The initializer below
            // doesn't copy these dates into _search, so they reach the query only when DateChange
            // runs.
            _tuNgay = DateTime.Now.Date.AddDays(-90);
            _denNgay = DateTime.Now.Date;
            _search = new SearchAll_imei()
            {
                PageNum = 1,
                PageSize = 10,
                TinhTrangID = 4,
                imei = _appSetting.Imei
            };

            // Starting with IsHaveData true keeps the empty-state hidden while the shimmer shows,
            // before the first load has answered.
            IsLoadShimmer = true;
            IsHaveData = true;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        #region DSDaGui
        private InfiniteScrollCollection<DMThongTinCongTrinhModel> _dsDaGui;
        public InfiniteScrollCollection<DMThongTinCongTrinhModel> DSDaGui
        {
            get => _dsDaGui;
            set => SetProperty(ref _dsDaGui, value);
        }
        /// <summary>
        /// The record whose attachment panel was most recently expanded, used as the fallback owner
        /// when a tapped file can't be found in DSDaGui.
        /// </summary>
        private DMThongTinCongTrinhModel _dsDaGuiItem;
        #endregion
        #region Command
        /// <summary>
        /// IsBusy is cleared only after the navigation is awaited, so a second tap during the
        /// transition is ignored. The tapped record is handed over under the key "Model".
        /// </summary>
        public Command GoChiTiet
            => new Command<DMThongTinCongTrinhModel>(async (value) =>
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                var navigationParams = new NavigationParameters();
                navigationParams.Add("Model", value);
                await NavigationService.NavigateAsync(new Uri("/ChiTietDKSC", UriKind.Relative), navigationParams);
                IsBusy = false;
            });

        /// <summary>
        /// Resets the query to page 1 with no keyword, PhuongXaID, DuongID or dates, and reloads
        /// the Phuong list. Setting PhuongItem and DuongItem to null only clears the pickers,
        /// because their setters act only on non-null values.
        /// </summary>
        public Command GoCapNhat
            => new Command(() =>
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                IsLoadShimmer = true;
                _search = new SearchAll_imei()
                {
                    PageNum = 1,
                    PageSize = 10,
                    TinhTrangID = 4,
                    imei = _appSetting.Imei
                };
                GetPhuong();
                PhuongItem = null;
                DuongItem = null;
                TuNgay = DateTime.Now.Date.AddDays(-90);
                DenNgay = DateTime.Now;
                GetDsDKSC_XacMinh();
                IsBusy = false;
            });

        /// <summary>
        /// Only the keyword changes here; ward, street and date filters already stored in _search
        /// stay in force for the reload.
        /// </summary>
        public Command TimKiemCommand
            => new Command<string>(async (value) =>
            {
                if (IsBusy)
                {
                    return;
                }
                try
                {
                    IsBusy = true;
                    IsLoadShimmer = true;
                    _search.Keyword = value;
                    GetDsDKSC_XacMinh();
                    IsBusy = false;
                }
                catch (Exception)
                {
                    // Returns the list flags to their idle state so the shimmer and paging
                    // indicator don't stay on after a failure.
                    IsPhanTrang = false;
                    IsHaveData = false;
                    IsLoadShimmer = false;
                    IsBusy = false;
                    Debugger.Break();
                    return;
                }
            });
        #endregion

        #region Active
        public event EventHandler IsActiveChanged;
        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value, RaiseIsActiveChanged);
        }
        /// <summary>
        /// SetProperty calls this only when IsActive actually changes, so each switch back to this
        /// tab reloads the Phuong list and the records, and switching away does nothing more than
        /// raise the event.
        /// </summary>
        protected virtual void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
            if (IsActive == true)
            {
                IsLoadShimmer = true;
                GetPhuong();
                GetDsDKSC_XacMinh();
            }
        }
        #endregion

        #region DateChange
        DateTime? _tuNgay, _denNgay;
        public DateTime? TuNgay { get => _tuNgay; set => SetProperty(ref _tuNgay, value); }
        public DateTime? DenNgay { get => _denNgay; set => SetProperty(ref _denNgay, value); }
        /// <summary>
        /// Copies both pickers into _search together and reloads from page 1. Picking a date alone
        /// doesn't change the query until this command runs.
        /// </summary>
        public Command DateChange => new Command(() =>
        {
            if (_search != null)
            {
                _search.TuNgay = TuNgay;
                _search.DenNgay = DenNgay;
                GetDsDKSC_XacMinh();
            }
        });
        #endregion

        #region Phuong
        private ObservableCollection<ListPhuong> _dmPhuongs;
        private ListPhuong _phuongItem;
        private ListDuong _duongItem;
        private ObservableCollection<ListDuong> _dmDuongs;

        public ObservableCollection<ListPhuong> DmPhuongs { get => _dmPhuongs; set => SetProperty(ref _dmPhuongs, value); }
        /// <summary>
        /// A new Phuong sets PhuongXaID and clears DuongID, so the query filters by the ward alone
        /// until a Duong is chosen. PhuongDaChon then fetches that ward's streets and reloads the
        /// records.
        /// </summary>
        public ListPhuong PhuongItem
        {
            get { return _phuongItem; }
            set
            {
                SetProperty(ref _phuongItem, value);
                if (value != null)
                {
                    if (_search != null)
                    {
                        _search.PhuongXaID = value.PhuongID;
                        _search.DuongID = default;
                    }

                    PhuongDaChon(value.PhuongID);
                }
            }
        }
        public ListDuong DuongItem
        {
            get { return _duongItem; }
            set
            {
                // Choosing a street narrows the existing query, which keeps its PhuongXaID, and
                // reloads.
                SetProperty(ref _duongItem, value);
                if (value != null)
                {
                    if (_search != null)
                        _search.DuongID = value.DuongID;
                    GetDsDKSC_XacMinh();
                }
            }
        }
        public ObservableCollection<ListDuong> DmDuongs { get => _dmDuongs; set => SetProperty(ref _dmDuongs, value); }

        /// <summary>
        /// Fetches the ward list for _appSetting.DonViID. A null result keeps the previous
        /// DmPhuongs, and exceptions are reported to App Center Crashes rather than rethrown.
        /// </summary>
        private async void GetPhuong()
        {
            try
            {
                var data = await _connectAPI.GetPhuong(_appSetting.DonViID.ToString());
                if (data != null)
                {
                    DmPhuongs = data;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        /// <summary>
        /// The records are reloaded and DmDuongs is replaced only when GetDuong returns a list. On
        /// a null result, the new PhuongXaID set by PhuongItem waits for the next reload.
        /// </summary>
        private async void PhuongDaChon(int? phuongId)
        {
            try
            {
                var data = await _connectAPI.GetDuong(phuongId.ToString());
                if (data != null)
                {
                    GetDsDKSC_XacMinh();
                    DmDuongs = data;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        #endregion

        /// <summary>
        /// Builds a new collection for every reload instead of clearing the old one, and fills it
        /// with page 1. Later pages are appended by the collection itself through OnLoadMore while
        /// OnCanLoadMore returns IsPhanTrang.
        /// </summary>
        async void GetDsDKSC_XacMinh()
        {
            try
            {
                IsLoadShimmer = true;
                IsHaveData = true;
                // OnLoadMore increments before fetching, so starting from 1 here makes the first
                // scroll request page 2.
                _search.PageNum = 1;

                DSDaGui = new InfiniteScrollCollection<DMThongTinCongTrinhModel>
                {
                    OnLoadMore = async () =>
                    {
                        IsLoading = true;
                        _search.PageNum++;

                        var items = await _connectAPI.ThongTinCongTrinh_GetAllByImei(_search);
                        // A full page of 10, matching PageSize, means more may follow. For
                        // example, 10 items keeps paging on, 7 items stops it, and a null result
                        // compares as false and also stops it.
                        IsPhanTrang = (items?.Count >= 10);
                        IsLoading = false;
                        return items;
                    },
                    OnCanLoadMore = () =>
                    {
                        return IsPhanTrang;
                    }
                };

                // If another reload replaced DSDaGui while this request was awaited, its result is
                // dropped, so an older response can't fill the newer list or overwrite its flags.
                var current = DSDaGui;
                var data = await _connectAPI.ThongTinCongTrinh_GetAllByImei(_search);
                if (current != DSDaGui)
                {
                    return;
                }
                if (data != null)
                {
                    DSDaGui.AddRange(data);
                }
                // With null data both flags become false, so the empty-state shows and scrolling
                // requests no more pages.
                IsPhanTrang = (data?.Count >= 10);
                IsHaveData = (data?.Count > 0);
                IsLoadShimmer = false;
            }
            catch (Exception ex)
            {
                IsPhanTrang = false;
                IsHaveData = false;
                IsLoadingInit = false;
                IsLoadShimmer = false;
                IsLoading = false;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Debugger.Break();
                return;
            }
        }

        public Command ClickShowFile
        => new Command<DMThongTinCongTrinhModel>((obj) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Tapping the same item a second time collapses it. Only expanding an item makes it
            // the fallback for the attachment commands below.
            obj.IsShowItemFile = !obj.IsShowItemFile;

            if (obj.IsShowItemFile == true)
            {
                _dsDaGuiItem = obj;
            }

            IsBusy = false;
        });

        /// <summary>
        /// Same toggle as ClickShowFile but for the IsShowItemFile_XM panel. Both commands write
        /// _dsDaGuiItem, so the last panel expanded of either kind becomes the fallback.
        /// </summary>
        public Command ClickShowFile_XM
        => new Command<DMThongTinCongTrinhModel>((obj) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            obj.IsShowItemFile_XM = !obj.IsShowItemFile_XM;

            if (obj.IsShowItemFile_XM == true)
            {
                _dsDaGuiItem = obj;
            }

            IsBusy = false;
        });

        #region Tệp đính kèm
        public Command TapTinDinhKiem
            => new Command<Camera_FilePicker>((obj) =>
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                if (obj != null)
                {
                    // Attachments are read from the item the tapped file belongs to, falling back to
                    // the item most recently expanded.
                    var owner = DSDaGui?.FirstOrDefault(x => x.fileDinhKems != null && x.fileDinhKems.Contains(obj)) ?? _dsDaGuiItem;
                    // PicID goes through its string form and int.Parse, so a value that isn't
                    // integer text throws FormatException here. The parsed number is sent to the
                    // viewer as "Pos".
                    XemMedia(int.Parse(obj.PicID.ToString()), owner.fileDinhKems);
                }
                IsBusy = false;
            });

        public Command TapTinDinhKiemXM
            => new Command<Camera_FilePicker>((obj) =>
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                if (obj != null)
                {
                    // Same lookup as TapTinDinhKiem, but ownership is matched against each
                    // record's LstFileXacMinh list.
                    var owner = DSDaGui?.FirstOrDefault(x => x.LstFileXacMinh != null && x.LstFileXacMinh.Contains(obj)) ?? _dsDaGuiItem;
                    XemMedia(int.Parse(obj.PicID.ToString()), owner.LstFileXacMinh);
                }
                IsBusy = false;
            });

        /// <summary>
        /// Builds absolute URLs in the list's order by joining Url_Web and UrlIMG with exactly one
        /// slash. For example, a UrlIMG of "/a/b.jpg" or "//a/b.jpg" both become Url_Web +
        /// "/a/b.jpg", because TrimStart removes every leading slash.
        /// </summary>
        private async void XemMedia(int pos, List<Camera_FilePicker> camera_FilePicker)
        {
            var navigationParams = new NavigationParameters();
            var fileList = new List<string>();

            foreach (var item in camera_FilePicker)
            {
                fileList.Add(_connectAPI.Url_Web + "/" + item.UrlIMG.TrimStart('/'));
            }

            navigationParams.Add("ImgURL", fileList);
            navigationParams.Add("Pos", pos);

            await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), navigationParams);
        }
        #endregion
    }
}
