/*
 * Drives a search screen for violation records, where the user narrows results by date range,
 * category, one or more violation types, status, ward and street, and each change reruns the
 * search. On first navigation the categories and wards are loaded; the first category is made
 * active, its violation types are fetched and an initial search runs. Each search replaces DSDaGui
 * with a fresh infinite-scroll collection that fetches page 1 at once and later pages on demand. A
 * reply that arrives after a newer search has replaced the collection is dropped. Filters live in
 * private fields and bound properties read at request time, and loaders run as fire-and-forget
 * async methods guarded by IsBusy or by checks against the current selection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using System.Collections.ObjectModel;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models.VPTT;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using Xamarin.Forms;
using VelvoMex.Services.ApiConnect;
using VelvoMex.Services.InfiniteScrolling;

namespace VelvoMex.ViewModels.VPTT.TraCuu
{
    public class TraCuuViPhamViewModel : ViewModelBase
    {
        private DateTime? _tuNgay;
        private DateTime? _denNgay;
        private ObservableCollection<DMLoaiPA> _dm_LoaiPA;
        private InfiniteScrollCollection<ListTraCuuViPham> _dsDaGui;
        /// <summary>
        /// Comma-separated ids of the selected violation types, sent as-is to the search; null
        /// right after a category change and empty when every type is deselected.
        /// </summary>
        private string _loaivp;
        /// <summary>
        /// ID of the active category as a string; GetLoaiViPham compares its argument with this to
        /// drop replies for a category that is no longer active.
        /// </summary>
        private string _loaipa;
        private string _tinhtrang;
        private ObservableCollection<ListLoaiViPham> _dmLoaiViPham;
        private ObservableCollection<ListPhuong> _dmPhuongs;
        private ListPhuong _phuongItem;
        private ListDuong _duongItem;
        private ObservableCollection<ListDuong> _dmDuongs;

        public DateTime? TuNgay
        {
            get => _tuNgay;
            set => SetProperty(ref _tuNgay, value);
        }

        public DateTime? DenNgay
        {
            get => _denNgay;
            set => SetProperty(ref _denNgay, value);
        }



        /// <summary>
        /// The default window runs from 90 days ago to today, both at midnight, and the shimmer
        /// stays on until the first search finishes or fails.
        /// </summary>
        public TraCuuViPhamViewModel(INavigationService navigationService, ICommon common,
            IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            _tuNgay = DateTime.Now.Date.AddDays(-90);
            _denNgay = DateTime.Now.Date;
            IsLoadShimmer = true;
        }

        /// <summary>
        /// Opens the detail page and passes only the tapped record's ViPhamID under the key
        /// "ViPhamID".
        /// </summary>
        public Command ItemTappedCommand =>
            new Command<ListTraCuuViPham>(async (itemvp) =>
            {
                NavigationParameters navigationParameters = new NavigationParameters();
                navigationParameters.Add("ViPhamID", itemvp.ViPhamID);
                await NavigationService.NavigateAsync("ChiTietViPham", navigationParameters);
            });

        /// <summary>
        /// "TN" resets the start date to 90 days ago, and any other argument resets the end date to
        /// today; neither reset searches by itself, since DateChange does that.
        /// </summary>
        public Command XoaNgay => new Command<string>((loai) =>
        {
            switch (loai)
            {
                case "TN":
                    TuNgay = DateTime.Now.Date.AddDays(-90);
                    break;
                default:
                    DenNgay = DateTime.Now.Date;
                    break;
            }
        });

        public Command DateChange => new Command((() => GetDsTraCuuViPham()));

        /// <summary>
        /// Returning by back navigation keeps the current lists and results; otherwise categories
        /// and wards are loaded, both started without being awaited.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                return;
            }
            Get_DM_LoaiPA();
            GetPhuong();
        }

        public ICommand XemTapTin => new Command<string>((async (tep) =>
         {
             if (IsBusy) return;
             IsBusy = true;
             NavigationParameters navigationParameters = new NavigationParameters();
             List<string> imgURLList = new List<string>();
             if (!string.IsNullOrEmpty(tep))
             {
                 string[] splitarray = tep.Split('@');
                 foreach (var item in splitarray)
                 {
                     if (!string.IsNullOrEmpty(item))
                     {
                         imgURLList.Add(_connectAPI.Url_Web + item);
                     }
                 }
             }
             navigationParameters.Add("ImgURL", imgURLList);
             navigationParameters.Add("Loai", "Link");
             navigationParameters.Add("Pos", 0);
             await NavigationService.NavigateAsync("ViewMedia", navigationParameters);
             IsBusy = false;
         }));

        public InfiniteScrollCollection<ListTraCuuViPham> DSDaGui
        {
            get => _dsDaGui;
            set => SetProperty(ref _dsDaGui, value);
        }

        /// <summary>
        /// Each call is a new search: the page counter is local, so every collection's load-more
        /// closure keeps its own counter, starting from page 1.
        /// </summary>
        async void GetDsTraCuuViPham()
        {
            try
            {
                int _pageIndex = 1;
                this.IsHaveData = true;
                // The ward and street ids are fixed when the search starts, while category, types,
                // status and dates are read again on every load-more call.
                string maphuong = PhuongItem?.PhuongID.ToString();
                string maduong = DuongItem?.DuongID.ToString();
                DSDaGui = new InfiniteScrollCollection<ListTraCuuViPham>
                {
                    OnLoadMore = async () =>
                    {
                        IsLoading = true;
                        // Pre-increment, so the first load-more asks for page 2, since page 1
                        // comes from the direct fetch below.
                        _pageIndex++;

                        var items = await _connectAPI.DanhSachTraCuu(_loaipa, TuNgay.Value.ToString("yyyy-MM-dd"),
                            DenNgay.Value.ToString("yyyy-MM-dd"), _loaivp,TinhTrang, maphuong, maduong,
                            _pageIndex.ToString());
                        if (items != null)
                        {
                            foreach (var item in items)
                            {
                                // Relative URLs are made absolute, and the SoBB and SoQD flags are
                                // set whenever those numbers are present, the same way as for page
                                // 1.
                                if (item.URL1 != null) item.URL1 = _connectAPI.Url_Web + item.URL1;
                                if (item.URL2 != null) item.URL2 = _connectAPI.Url_Web + item.URL2;
                                if (item.URL3 != null) item.URL3 = _connectAPI.Url_Web + item.URL3;
                                if (item.SoBB != null) item.CheckSoBB = true;
                                if (item.SoQD != null) item.CheckSoQD = true;
                            }
                        }
                        // A page of 10 or more items keeps loading on; for example 7 items or a
                        // null reply sets IsPhanTrang false, which stops OnCanLoadMore.
                        IsPhanTrang = items?.Count >= 10;
                        IsLoading = false;
                        return items;
                    },
                    OnCanLoadMore = () => IsPhanTrang
                };
                // Kept so that, after the await, the code can tell whether a newer search replaced
                // DSDaGui while this request was running.
                var dsHienTai = DSDaGui;
                // If either date is null, .Value throws here and the catch clears the paging, data
                // and shimmer flags.
                var itemsr = await _connectAPI.DanhSachTraCuu(_loaipa, TuNgay.Value.ToString("yyyy-MM-dd"),
                    DenNgay.Value.ToString("yyyy-MM-dd"),  _loaivp, TinhTrang, maphuong, maduong, _pageIndex.ToString());
                if (dsHienTai != DSDaGui)
                {
                    // A newer search owns the screen now, so this reply is discarded and the flags
                    // are left to that search.
                    return;
                }
                if (itemsr != null)
                {
                    foreach (var item in itemsr)
                    {
                        if (item.URL1 != null) item.URL1 = _connectAPI.Url_Web + item.URL1;
                        if (item.URL2 != null) item.URL2 = _connectAPI.Url_Web + item.URL2;
                        if (item.URL3 != null) item.URL3 = _connectAPI.Url_Web + item.URL3;
                        if (item.SoBB != null)
                        {
                            item.CheckSoBB = true;
                        }
                        if (item.SoQD != null)
                        {
                            item.CheckSoQD = true;
                        }
                    }

                    DSDaGui.AddRange(itemsr);
                }
                IsPhanTrang = itemsr?.Count >= 10;
                // Set to true at the start so an earlier empty state is hidden while loading; a
                // null or empty reply turns it false here.
                IsHaveData = itemsr?.Count > 0;
                IsLoadShimmer = false;
            }
            catch (Exception e)
            {
                IsPhanTrang = false;
                IsHaveData = false;
                IsLoadShimmer = false;
                Crashes.TrackError(e);
                Debugger.Break();
            }
        }

        public string TinhTrang
        {
            get => _tinhtrang;
            set => SetProperty(ref _tinhtrang, value);
        }

        /// <summary>
        /// Tapping the active status again clears it and tapping another one selects it; for
        /// example with TinhTrang "1", tapping "1" gives empty and tapping "2" gives "2". IsBusy is
        /// cleared as soon as the search reaches its first await, so the guard only covers the
        /// synchronous part.
        /// </summary>
        public Command TinhTrangCommnand => new Command<string>(((hxl) =>
        {
            if (IsBusy) return;
            IsBusy = true;
            TinhTrang = TinhTrang != hxl ? hxl : string.Empty;

            GetDsTraCuuViPham();
            IsBusy = false;
        }));

        public ObservableCollection<ListLoaiViPham> DmLoaiViPham
        {
            get => _dmLoaiViPham;
            set => SetProperty(ref _dmLoaiViPham, value);
        }

        /// <summary>
        /// Toggles the tapped type by matching LoaiViPhamID, restyles it, then rebuilds _loaivp
        /// from every selected type and searches again.
        /// </summary>
        public Command ItemSelected => new Command<ListLoaiViPham>((obj =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                string _strLVP = string.Empty;
                foreach (var item in DmLoaiViPham)
                {
                    if (item.LoaiViPhamID == obj.LoaiViPhamID)
                    {
                        item.IsSelected = !(item.IsSelected);
                        if (item.IsSelected)
                        {
                            item.Color = "#FF5722";
                            item.ColorTextHanhVi = Color.White;
                            // Both branches pass true, so CheckIcon swaps the icon between its
                            // plain and white form on each tap.
                            item.Icon = CheckIcon(item.Icon, true);
                        }
                        else
                        {
                            item.Color = "White";
                            item.ColorTextHanhVi = Color.Gray;
                            item.Icon = CheckIcon(item.Icon, true);
                        }
                    }
                }

                foreach (var item in DmLoaiViPham)
                {
                    if (item.IsSelected)
                    {
                        // For example selected ids 3 and 7 build "3,7," and the trim below turns
                        // that into "3,7"; with none selected _loaivp becomes empty.
                        _strLVP += item.LoaiViPhamID.ToString() + ",";
                    }
                }
                _loaivp = string.IsNullOrEmpty(_strLVP) ? string.Empty : _strLVP?.Trim(',');
                GetDsTraCuuViPham();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                Debugger.Break();
            }

            IsBusy = false;
        }));

        /// <summary>
        /// Fetches the violation types of one category and assigns each an icon from its id; an
        /// empty or null reply leaves DmLoaiViPham unchanged.
        /// </summary>
        async void GetLoaiViPham(string loaivp)
        {
            try
            {
                ObservableCollection<ListLoaiViPham> dmlvp = await _connectAPI.GetLoaiViPham(loaivp);
                // A reply for a category that is no longer selected is dropped.
                if (dmlvp?.Count > 0 && loaivp == _loaipa)
                {
                    foreach (var item in dmlvp)
                    {
                        item.Icon = CheckIcon(item.LoaiViPhamID.ToString());
                    }

                    DmLoaiViPham = dmlvp;
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                Debugger.Break();
            }
        }

        public ObservableCollection<DMLoaiPA> Dm_LoaiPA
        {
            get => _dm_LoaiPA;
            set => SetProperty(ref _dm_LoaiPA, value);
        }

        /// <summary>
        /// Highlights the tapped category by MaLoai but filters by its ID. Clearing DmLoaiViPham
        /// and _loaivp drops the type selection of the previous category, and the search below
        /// starts with no type filter while the new type list is still loading.
        /// </summary>
        public Command ChonLoaiPA =>
            new Command<DMLoaiPA>((loai =>
            {
                if (IsBusy) return;
                IsBusy = true;
                DmLoaiViPham = null;
                foreach (var item in Dm_LoaiPA)
                {
                    if (item.MaLoai == loai.MaLoai)
                    {
                        item.IsActive = true;
                        item.BackColor = Color.FromHex("#EF9C0D");
                    }
                    else
                    {
                        item.IsActive = false;
                        item.BackColor = Color.FromHex("#AAD6FF");
                    }
                }
                _loaipa = loai.ID.ToString();
                _loaivp = null;
                GetLoaiViPham(loai.ID.ToString());

                GetDsTraCuuViPham();
                IsBusy = false;
            }));

        /// <summary>
        /// Only a non-empty reply makes the first category active and starts the first search. An
        /// empty reply starts no search, while a failure still searches, with _loaipa left as it
        /// was.
        /// </summary>
        async void Get_DM_LoaiPA()
        {
            try
            {
                List<DMLoaiPA> dmLoaiPaList = await _connectAPI.GetDMLoaiPA();
                if (dmLoaiPaList?.Count > 0)
                {
                    dmLoaiPaList[0].IsActive = true;
                    dmLoaiPaList[0].BackColor = Color.FromHex("#EF9C0D");
                    _loaipa = dmLoaiPaList[0].ID.ToString();
                    Dm_LoaiPA = new ObservableCollection<DMLoaiPA>(dmLoaiPaList);
                    GetLoaiViPham(dmLoaiPaList[0].ID.ToString());
                    GetDsTraCuuViPham();
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                Debugger.Break();
                GetDsTraCuuViPham();
            }
        }

        public ObservableCollection<ListPhuong> DmPhuongs
        {
            get => _dmPhuongs;
            set => SetProperty(ref _dmPhuongs, value);
        }

        public ListPhuong PhuongItem
        {
            get => _phuongItem;
            set
            {
                SetProperty(ref _phuongItem, value);
                // Clearing the ward does not trigger a search; choosing a ward clears the street,
                // loads its streets and then searches by that ward.
                if (value == null) return;
                DuongItem = null;
                PhuongDaChon(value.PhuongID);
            }
        }

        /// <summary>
        /// Setting the street to null does not search, which lets the ward setter clear it without
        /// starting a search of its own; choosing a street searches with the current ward and that
        /// street.
        /// </summary>
        public ListDuong DuongItem
        {
            get => _duongItem;
            set
            {
                SetProperty(ref _duongItem, value);
                if (value == null) return;
                GetDsTraCuuViPham();
            }
        }

        public ObservableCollection<ListDuong> DmDuongs
        {
            get => _dmDuongs;
            set => SetProperty(ref _dmDuongs, value);
        }

        /// <summary>
        /// Loads the wards of the unit held in app settings as DonViID; a null reply keeps the
        /// previous list.
        /// </summary>
        async void GetPhuong()
        {
            try
            {
                ObservableCollection<ListPhuong> dmphuong = await _connectAPI.GetPhuong(_appSetting.DonViID.ToString());
                if (dmphuong != null) DmPhuongs = dmphuong;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                Debugger.Break();
            }
        }

        /// <summary>
        /// Loads the streets of the chosen ward, then runs a search filtered by that ward.
        /// </summary>
        async void PhuongDaChon(int? phuongId)
        {
            try
            {
                var dmduongs =
                    await _connectAPI.GetDuong(phuongId.ToString());
                if (dmduongs != null && phuongId == PhuongItem?.PhuongID)
                {
                    // The search starts before DmDuongs is replaced; a reply for a ward that is no
                    // longer selected is dropped.
                    GetDsTraCuuViPham();
                    DmDuongs = dmduongs;
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                Debugger.Break();
            }
        }
        /// <summary>
        /// Drops any MessagingCenter subscription this instance holds for "TepTin" messages sent
        /// with a string sender.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            MessagingCenter.Unsubscribe<string, string>(this, "TepTin");
        }

        /// <summary>
        /// With isCheck false, maps a violation type id to its icon: "1" to Trash, "2" to Road, "3"
        /// to Build, anything else to Trash. With isCheck true, switches a known icon name between
        /// its plain and white form, and any unknown name becomes "Trash_White.png".
        /// </summary>
        private string CheckIcon(string param, bool isCheck = false)
        {
            try
            {
                string result = string.Empty;
                if (isCheck)
                {
                    switch (param)
                    {
                        case "Road.png":
                            result = "Road_White.png";
                            break;
                        case "Trash.png":
                            result = "Trash_White.png";
                            break;
                        case "Build.png":
                            result = "Build_White.png";
                            break;
                        case "Road_White.png":
                            result = "Road.png";
                            break;
                        case "Trash_White.png":
                            result = "Trash.png";
                            break;
                        case "Build_White.png":
                            result = "Build.png";
                            break;
                        default:
                            result = "Trash_White.png";
                            break;
                    }

                    return result;
                }
                
                switch (param)
                {
                    case "1":
                        result = "Trash.png";
                        break;
                    case "2":
                        result = "Road.png";
                        break;
                    case "3":
                        result = "Build.png";
                        break;
                    default:
                        result = "Trash.png";
                        break;
                }

                return result;
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
