/*
 * Drives a filterable, paged list of reports that is queried by this device's identifier. The
 * filters (report type, selected violation types, status, ward and street) live in fields and
 * properties. Every filter change ends in GetDsTraCuuViPham, which replaces DSDaGui with a fresh
 * infinite-scroll collection, loads page 1 and lets the collection fetch later pages itself. On
 * first navigation, Get_DM_LoaiPA activates the first report type, which in turn loads its
 * violation types and the first list, while wards load on a background task. Commands also open a
 * report's attachments, open its detail page and delete it.
 */
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using VelvoMex.Commons;
using VelvoMex.Dependencys;
using VelvoMex.Services.InfiniteScrolling;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using VelvoMex.Models.VPTT;
using VelvoMex.Commons.Settings;

namespace VelvoMex.ViewModels.VPTT.TraCuu
{
    public class ViPhamDaGuiViewModel : ViewModelBase
    {
        #region Properties
        /// <summary>
        /// Comma-separated IDs of the selected violation types, e.g. "1,3". It is an empty string
        /// after every type is deselected and null after the report type changes.
        /// </summary>
        private string _loaivp;
        private string _tinhtrang;
        /// <summary>
        /// ID of the active report type as text, set by Get_DM_LoaiPA to the first entry and by
        /// ChonLoaiPA. It is sent with every list request.
        /// </summary>
        private string _loaipa;
        private ObservableCollection<ListLoaiViPham> _dmLoaiViPham;
        private ObservableCollection<DMLoaiPA> _dm_LoaiPA;
        private ObservableCollection<ListPhuong> _dmPhuongs;
        private ListPhuong _phuongItem;
        private ListDuong _duongItem;
        private ObservableCollection<ListDuong> _dmDuongs;
        private InfiniteScrollCollection<ListTraCuuViPham> _dsDaGui;

        public ViPhamDaGuiViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            // Shows the loading placeholder until GetDsTraCuuViPham finishes its first page or
            // fails.
            IsLoadShimmer = true;
        }
        #endregion
        #region Binding Data
        public string TinhTrang
        {
            get { return _tinhtrang; }
            set { SetProperty(ref _tinhtrang, value); }
        }
        public Command TinhTrangCommnand
        {
            get
            {
                // A new command is built on each read of the property, so the IsBusy check is what
                // stops overlapping taps.
                return new Command<string>((tinhtrang) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;

                    // Tapping the active status again clears it. With TinhTrang "1", tapping "1"
                    // sets it to empty and tapping "2" sets it to "2".
                    TinhTrang = TinhTrang != tinhtrang ? tinhtrang : string.Empty;
                    GetDsTraCuuViPham();

                    // GetDsTraCuuViPham is async void and is not awaited, so IsBusy is cleared
                    // before the list has loaded.
                    IsBusy = false;
                });
            }
        }

        //Xem file đính kèm
        public ICommand XemTapTin
        {
            get
            {
                return new Command<string>(async (tep) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;

                    var navigationParam = new NavigationParameters();
                    var imageurl = new List<string>();

                    if (!string.IsNullOrEmpty(tep))
                    {
                        var teps = tep.Split('@');
                        foreach (var item in teps)
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                imageurl.Add(_connectAPI.Url_Web + item);
                            }
                        }
                    }

                    // Navigation happens even when the list is empty. The media page receives the
                    // URLs, a "Link" source type and a start index of 0.
                    navigationParam.Add("ImgURL", imageurl);
                    navigationParam.Add("Loai", "Link");
                    navigationParam.Add("Pos", 0);
                    await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), navigationParam);

                    IsBusy = false;
                }); ;
            }
        }

        //Xem chi tiết phiếu phản ánh
        public Command ItemTappedCommand
        {
            get
            {
                return new Command<ListTraCuuViPham>(async (itemvp) =>
                {
                    var navigationParam = new NavigationParameters();
                    // Only the report ID is passed. Unlike the other commands, this one has no
                    // IsBusy guard.
                    navigationParam.Add("ViPhamID", itemvp.ViPhamID);
                    await NavigationService.NavigateAsync(new Uri("/ChiTietPhanAnh", UriKind.Relative), navigationParam);
                });
            }
        }

        //Xóa phản ánh
        public Command XoaPhanAnh
        {
            get
            {
                return new Command<string>(async (paid) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;

                    try
                    {
                        // A positive result counts as deleted. The row is then removed from the
                        // loaded list locally rather than by reloading.
                        int check = await _connectAPI.XoaViPham(paid);
                        if (check > 0)
                        {
                            // Rows are matched by comparing ViPhamID as text with the command's
                            // string argument.
                            var itemXoa = DSDaGui?.Where(x => x.ViPhamID?.ToString() == paid).FirstOrDefault();
                            DSDaGui?.Remove(itemXoa);

                            _common.Toast("Đã xóa phản ánh");
                        }
                        else
                        {
                            _common.Toast("Chưa được xóa phản ánh");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are reported to App Center Crashes, and no toast is shown to
                        // the user.
                        Crashes.TrackError(ex);
                        Debugger.Break();
                    }
                    // Because every exception is caught above, IsBusy is always released here.
                    IsBusy = false;
                });
            }
        }
        #endregion

        #region method
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Returning from a child page, such as the detail or media view, keeps the current
            // filters and list instead of reloading them.
            if (parameters.GetNavigationMode() == Prism.Navigation.NavigationMode.Back)
            {
                return;
            }
            Get_DM_LoaiPA();
            // Wards load on a thread-pool task while report types start from the calling thread;
            // neither load waits for the other.
            Task.Run(() =>
            {
                GetPhuong();
            });
        }

        #region Loại vi phạm
        public ObservableCollection<ListLoaiViPham> DmLoaiViPham
        {
            get { return _dmLoaiViPham; }
            set { SetProperty(ref _dmLoaiViPham, value); }
        }

        public Command ItemSelected
        {
            get
            {
                return new Command<ListLoaiViPham>((obj) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        string _id = string.Empty;
                        // Only the tapped type flips its IsSelected flag, so several types can be
                        // selected at once.
                        foreach (var item in DmLoaiViPham)
                        {
                            if (item.LoaiViPhamID == obj.LoaiViPhamID)
                            {
                                item.IsSelected = !item.IsSelected;
                                if (item.IsSelected)
                                {
                                    item.Color = "#FF5722";
                                    item.ColorTextHanhVi = Color.White;
                                    // Both branches call CheckIcon with isCheck true, which swaps
                                    // the icon between its plain and white variant. Each tap
                                    // therefore inverts it: "Road.png" becomes "Road_White.png"
                                    // and back again.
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
                        // The ID list is rebuilt from every selected item. With types 1 and 3
                        // selected, _id is "1,3," and the trim below gives "1,3".
                        foreach (var item in DmLoaiViPham)
                        {
                            if (item.IsSelected)
                            {
                                _id += item.LoaiViPhamID.ToString() + ",";
                            }
                        }

                        _loaivp = string.IsNullOrEmpty(_id) ? string.Empty : _id?.Trim(',');
                        GetDsTraCuuViPham();
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                        Debugger.Break();
                    }
                    IsBusy = false;
                });
            }
        }

        //Lấy danh sách loại vi phạm
        private async void GetLoaiViPham(string loai)
        {
            try
            {
                var data = await _connectAPI.GetLoaiViPham(loai);
                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // Items arrive with type IDs, and CheckIcon maps them to icon files. On a
                        // null or empty result, DmLoaiViPham keeps what it held, which after
                        // ChonLoaiPA is null.
                        item.Icon = CheckIcon(item.LoaiViPhamID.ToString());
                    }
                    DmLoaiViPham = data;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        #endregion Loại vi phạm

        #region Loại phản ánh
        public ObservableCollection<DMLoaiPA> Dm_LoaiPA
        {
            get { return _dm_LoaiPA; }
            set { SetProperty(ref _dm_LoaiPA, value); }
        }
        public Command ChonLoaiPA
        {
            get
            {
                return new Command<DMLoaiPA>((loai) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    // The violation types and their selection belong to the previous report type,
                    // so they are cleared; _loaivp is reset below for the same reason.
                    DmLoaiViPham = null;
                    foreach (var item in Dm_LoaiPA)
                    {
                        // Entries whose MaLoai matches the tapped one get the active flag and
                        // highlight colour; all others are reset to the normal colour.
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
                    // Both loads are async void and run concurrently. The list request therefore
                    // goes out with no violation-type filter.
                    GetLoaiViPham(loai.ID.ToString());
                    GetDsTraCuuViPham();
                    IsBusy = false;
                });
            }
        }

        //Lấy danh sách loại phản ánh
        private async void Get_DM_LoaiPA()
        {
            try
            {
                var data = await _connectAPI.GetDMLoaiPA();
                if (data?.Count > 0)
                {
                    // The first report type starts active so that the first list is filtered by
                    // it.
                    data[0].IsActive = true;
                    data[0].BackColor = Color.FromHex("#EF9C0D");
                    _loaipa = data[0].ID.ToString();
                    Dm_LoaiPA = new ObservableCollection<DMLoaiPA>(data);
                    GetLoaiViPham(data[0].ID.ToString());
                    GetDsTraCuuViPham();
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
                // On failure the list is still loaded, filtered by whatever _loaipa holds at that
                // point.
                GetDsTraCuuViPham();
            }
        }
        #endregion Loại phản ánh

        #region Phường, đường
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
                // Setting the ward to null only stores it; neither the streets nor the list are
                // reloaded.
                SetProperty(ref _phuongItem, value);
                if (value == null)
                {
                    return;
                }
                ChonPhuong();
            }
        }

        public ListDuong DuongItem
        {
            get { return _duongItem; }
            set
            {
                // Setting null, as ChonPhuong does, only clears the value. A real street reloads
                // the list with the street filter.
                SetProperty(ref _duongItem, value);
                if (value == null)
                {
                    return;
                }
                GetDsTraCuuViPham();
            }
        }

        public ObservableCollection<ListDuong> DmDuongs
        {
            get { return _dmDuongs; }
            set { SetProperty(ref _dmDuongs, value); }
        }

        private async void GetPhuong()
        {
            try
            {
                // Wards are requested for the unit ID in the app settings. A null result leaves
                // DmPhuongs unchanged.
                var data = await _connectAPI.GetPhuong(_appSetting.DonViID.ToString());
                if (data != null)
                {
                    DmPhuongs = data;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }

        private void ChonPhuong()
        {
            try
            {
                if (PhuongItem != null)
                {
                    // The previous ward's street is cleared, the streets of the chosen ward are
                    // loaded, and the list is reloaded with the ward filter.
                    DuongItem = null;
                    // PhuongDaChon is not awaited, so the street list may arrive after the report
                    // list.
                    PhuongDaChon(PhuongItem.PhuongID);
                    GetDsTraCuuViPham();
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
                // A null ward ID becomes an empty string here. A null result leaves the previous
                // street list in place.
                var data = await _connectAPI.GetDuong(phuongId.ToString());
                if (data != null)
                {
                    DmDuongs = data;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }

        #endregion

        public InfiniteScrollCollection<ListTraCuuViPham> DSDaGui
        {
            get { return _dsDaGui; }
            set { SetProperty(ref _dsDaGui, value); }
        }

        //Lấy Ds đã gửi
        private async void GetDsTraCuuViPham()
        {
            try
            {
                // IsHaveData is held true while the request runs and is set from the size of page
                // 1 at the end.
                IsHaveData = true;
                // _pageIndex is captured by the OnLoadMore closure, so each rebuilt collection
                // pages from its own counter, starting at 1.
                int _pageIndex = 1;

                string imei = await DependencyService.Get<IDevice>().GetIdentifier();
                // The ward and street IDs and the device identifier are read once here.
                // OnLoadMore, by contrast, reads _loaipa, _loaivp and TinhTrang again for each
                // later page.
                var maphuong = PhuongItem?.PhuongID.ToString();
                var maduong = DuongItem?.DuongID.ToString();

                // A new collection replaces the old one on every call, which drops any pages
                // already loaded.
                DSDaGui = new InfiniteScrollCollection<ListTraCuuViPham>
                {
                    OnLoadMore = async () =>
                    {
                        IsLoading = true;
                        // The counter advances before the request, so the first scroll-triggered
                        // load asks for page 2.
                        _pageIndex = _pageIndex + 1;
                        var data = await _connectAPI.DanhSachDaGui(_loaipa, _loaivp, imei, maphuong, maduong, TinhTrang, _pageIndex.ToString());
                        if (data.Count > 0)
                        {
                            foreach (var item in data)
                            {
                                // Attachment paths arrive relative and are made absolute with
                                // Url_Web. The SoBB and SoQD flags mark rows that carry those
                                // numbers.
                                if (item.URL1 != null)
                                {
                                    item.URL1 = _connectAPI.Url_Web + item.URL1;
                                }
                                if (item.URL2 != null)
                                {
                                    item.URL2 = _connectAPI.Url_Web + item.URL2;
                                }
                                if (item.URL3 != null)
                                {
                                    item.URL3 = _connectAPI.Url_Web + item.URL3;
                                }
                                if (item.SoBB != null)
                                {
                                    item.CheckSoBB = true;
                                }
                                if (item.SoQD != null)
                                {
                                    item.CheckSoQD = true;
                                }
                            }
                        }
                        // A page of 10 or more rows is taken to mean more may follow: 10 rows
                        // keeps paging on, while 7 rows stops it. OnCanLoadMore reads this flag.
                        IsPhanTrang = data?.Count >= 10;
                        IsLoading = false;

                        return data;
                    },

                    OnCanLoadMore = () => IsPhanTrang
                };

                // A newer call may replace DSDaGui while this request is pending. Comparing
                // against the captured collection discards the stale result, so rows from an old
                // filter never land in the new list.
                var dsHienTai = DSDaGui;
                var data2 = await _connectAPI.DanhSachDaGui(_loaipa, _loaivp, imei, maphuong, maduong, TinhTrang, _pageIndex.ToString());
                if (dsHienTai != DSDaGui)
                {
                    return;
                }
                if (data2.Count > 0)
                {
                    // This applies the same URL and flag processing as OnLoadMore, here to page 1.
                    foreach (var item in data2)
                    {
                        if (item.URL1 != null)
                        {
                            item.URL1 = _connectAPI.Url_Web + item.URL1;
                        }
                        if (item.URL2 != null)
                        {
                            item.URL2 = _connectAPI.Url_Web + item.URL2;
                        }
                        if (item.URL3 != null)
                        {
                            item.URL3 = _connectAPI.Url_Web + item.URL3;
                        }
                        if (item.SoBB != null)
                        {
                            item.CheckSoBB = true;
                        }
                        if (item.SoQD != null)
                        {
                            item.CheckSoQD = true;
                        }
                    }
                    DSDaGui.AddRange(data2);
                }
                IsPhanTrang = data2?.Count >= 10;
                // IsHaveData is false only when page 1 comes back empty. The shimmer is turned off
                // here on success and in the catch block on failure.
                IsHaveData = data2?.Count > 0;
                IsLoadShimmer = false;
            }
            catch (Exception ex)
            {
                IsLoadShimmer = false;
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            // Removes any "TepTin" message subscription registered for this instance with a string
            // sender and string argument.
            MessagingCenter.Unsubscribe<string, string>(this, "TepTin");
        }

        //Xử lý icon chọn loại vi phạm
        private string CheckIcon(string param, bool isCheck = false)
        {
            string _icon = string.Empty;
            try
            {
                // With isCheck true, the name is toggled between its plain and white variant, and
                // an unknown name falls back to "Trash_White.png".
                if (isCheck)
                {
                    switch (param)
                    {
                        case "Road.png":
                            _icon = "Road_White.png";
                            break;
                        case "Trash.png":
                            _icon = "Trash_White.png";
                            break;
                        case "Build.png":
                            _icon = "Build_White.png";
                            break;
                        case "Road_White.png":
                            _icon = "Road.png";
                            break;
                        case "Trash_White.png":
                            _icon = "Trash.png";
                            break;
                        case "Build_White.png":
                            _icon = "Build.png";
                            break;
                        default:
                            _icon = "Trash_White.png";
                            break;
                    }
                    return _icon;
                }

                // With isCheck false, param is a violation-type ID: "1" maps to trash, "2" to
                // road, "3" to build, and anything else to trash.
                switch (param)
                {
                    case "1":
                        _icon = "Trash.png";
                        break;
                    case "2":
                        _icon = "Road.png";
                        break;
                    case "3":
                        _icon = "Build.png";
                        break;
                    default:
                        _icon = "Trash.png";
                        break;
                }
                return _icon;
            }
            catch (Exception)
            {
                // If anything throws, null is returned as the icon name.
                return null;
            }
        }
        #endregion
    }
}
