/*
 * Shows the user's chosen consultancy units as a paged list and offers actions on each entry. The
 * data comes from DVC_ChuDauTu_DVTK_DaChon, called with the search keyword, the phone number from
 * settings and a page number. The list reloads from page one each time the page becomes active and
 * each time a search runs. Commands open the registration page prefilled from an entry, show
 * attached files in the media viewer, cancel a registration, or send a reminder push notification.
 * All commands share the IsBusy flag, so only one of them runs at a time.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using VelvoMex.Services.InfiniteScrolling;
using System.Collections.Generic;

namespace VelvoMex.ViewModels.DichVuCong.NopHoSo
{
    public class HoSo_DanhSachTuVanViewModel : ViewModelBase, Prism.IActiveAware
    {
        /// <summary>
        /// Read once from the stored phone number at construction. If it is empty, searches only
        /// show a warning.
        /// </summary>
        private string _userName;
        /// <summary>
        /// Search text passed to the API. It starts empty, so the first load is unfiltered, and it
        /// is kept across later reloads.
        /// </summary>
        private string _keyWork = "";
        private bool IsLoadData = true;
        public HoSo_DanhSachTuVanViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings)
        : base(navigationService, common, appSettings)
        {
            _userName = _appSetting.SoDienThoai;
        }
        InfiniteScrollCollection<DVC_ChuDauTu_DVTK_Result> _danhSachDonViDoVe;
        /// <summary>
        /// A new instance replaces this on each load instead of being cleared. Whether more pages
        /// load depends on IsPhanTrang through OnCanLoadMore.
        /// </summary>
        public InfiniteScrollCollection<DVC_ChuDauTu_DVTK_Result> DanhSachDonViDoVe
        {
            get { return _danhSachDonViDoVe; }
            set { SetProperty(ref _danhSachDonViDoVe, value); }
        }

        public event EventHandler IsActiveChanged;
        bool _isActive;
        /// <summary>
        /// Prism sets this when the page becomes the active tab. SetProperty runs
        /// RaiseIsActiveChanged only when the value actually changes.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, RaiseIsActiveChanged); }
        }
        protected virtual void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
            // Every activation reloads from page one and discards any pages already scrolled in.
            if (IsActive)
            {
                InitData();
            }
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == Prism.Navigation.NavigationMode.Back)
            {
                IsLoadData = false;
            }
        }
        /// <summary>
        /// Each read of the property builds a new Command. InitData is async void, so IsBusy is
        /// released before the load finishes. The stale-collection check in InitData covers
        /// overlapping loads.
        /// </summary>
        public ICommand TimKiemCommand
        {
            get => new Command<string>((value) =>
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (string.IsNullOrWhiteSpace(_userName))
                    {
                        _common.Toast("Bạn chưa nhập số điện thoại", 2000, ToastType.Warning);
                        IsBusy = false;
                    }
                    else
                    {
                        _keyWork = value;
                        InitData();
                        IsBusy = false;
                    }
                }
            });
        }
        /// <summary>
        /// Copies the entry's procedure, field, unit and owner-address values into the navigation
        /// parameters. IsBusy stays set until navigation to DangKyHoSo completes, which blocks
        /// double taps.
        /// </summary>
        public ICommand NopHoSo
        {
            get => new Command<DVC_ChuDauTu_DVTK_Result>(async (item) =>
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (item == null)
                    {
                        IsBusy = false;
                        return;
                    }
                    NavigationParameters navigationParams = new NavigationParameters();
                    navigationParams.Add("MaThuTuc", item.MaThuTuc);
                    navigationParams.Add("TenThuTuc", item.TenThuTuc);
                    navigationParams.Add("MaLinhVuc", item.MaLinhVuc);
                    navigationParams.Add("TenLinhVuc", item.TenLinhVuc);
                    navigationParams.Add("DonViThietKeID", item.DonViThietKeID);
                    navigationParams.Add("ChuDauTu", item.ChuDauTu);
                    var thongTinHoSo = new DVC_ThongTinNguoiNop();
                    thongTinHoSo.HoTen = item.TenChuDat;
                    thongTinHoSo.SoDT = item.SoDT;
                    thongTinHoSo.SoTo = item.SoTo;
                    thongTinHoSo.SoThua = item.SoThua;
                    thongTinHoSo.SoNha = item.SoNha;
                    thongTinHoSo.DuongID = item.DuongID;
                    thongTinHoSo.TenDuong = item.TenDuong;
                    thongTinHoSo.PhuongID = item.PhuongID;
                    thongTinHoSo.TenPhuong = item.TenPhuong;
                    // The prefilled submitter details travel as one DVC_ThongTinNguoiNop object
                    // under this key.
                    navigationParams.Add("ThongTinHoSo_DoThi", thongTinHoSo);
                    await NavigationService.NavigateAsync(new Uri("/DangKyHoSo", UriKind.Relative), navigationParams);
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// HuyDangKyToService is not awaited. IsBusy is therefore cleared while the cancellation
        /// request may still be running.
        /// </summary>
        public ICommand HuyDangKy
        {
            get => new Command<DVC_ChuDauTu_DVTK_Result>(async (item) =>
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (item == null)
                    {
                        IsBusy = false;
                        return;
                    }

                    var confirm = await _common.Confirm("Thông báo", "Bạn muốn hủy đăng ký đơn vị tư vấn này ?", "Đồng ý", "Đóng");
                    if (confirm)
                    {
                        HuyDangKyToService(item);
                    }
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// The file string is split by the common helper against the web base URL, and the viewer
        /// opens at the first file. A null or empty string does nothing.
        /// </summary>
        public ICommand OpenFile
        {
            get => new Command<string>(async (item) =>
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (!string.IsNullOrEmpty(item))
                    {
                        var urlKH = _connectAPI.Url_Web;
                        var itemPlus = _common.SplitStringToListFile(item, null, urlKH);
                        NavigationParameters navigationParams = new NavigationParameters();
                        navigationParams.Add("ImgURL", itemPlus);
                        navigationParams.Add("Pos", 0);
                        await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), navigationParams);
                    }
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Asks for confirmation, then sends the reminder without awaiting it, like HuyDangKy.
        /// </summary>
        public ICommand NhacNhoCommand
        {
            get => new Command<DVC_ChuDauTu_DVTK_Result>(async (item) =>
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (item == null)
                    {
                        IsBusy = false;
                        return;
                    }

                    var confirm = await _common.Confirm("Thông báo", "Bạn muốn gửi lời nhắc đến đơn vị tư vấn này ?", "Đồng ý", "Đóng");
                    if (confirm)
                    {
                        NhacNhoToService(item);
                    }
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// The page index lives in a closure, so each new collection restarts at 1. Page 1 is
        /// fetched here directly, and later pages come through OnLoadMore. For example, a first
        /// page of 10 items sets IsPhanTrang, so scrolling asks for page 2. If page 2 returns 7
        /// items, paging stops.
        /// </summary>
        private async void InitData()
        {
            try
            {
                IsLoadingInit = true;
                IsHaveData = true;
                int _pageIndex = 1;
                DanhSachDonViDoVe = new InfiniteScrollCollection<DVC_ChuDauTu_DVTK_Result>
                {
                    OnLoadMore = async () =>
                    {
                        IsLoading = true;
                        // increment the page index
                        _pageIndex++;
                        // load the next page
                        var data = await _connectAPI.DVC_ChuDauTu_DVTK_DaChon(_keyWork, _userName, _pageIndex);
                        if (data?.Count > 0)
                        {
                            data = ConvertItemInListData(data);
                        }
                        // When data is null, the comparison is false, so a failed page also stops
                        // paging.
                        IsPhanTrang = data?.Count >= 10;
                        IsLoading = false;
                        // return the items that need to be added
                        return data;
                    },
                    OnCanLoadMore = () => IsPhanTrang
                };

                // Snapshot of the collection this call created. If another InitData replaces it
                // during the await, this call's result is dropped.
                var ds = DanhSachDonViDoVe;
                var listData = await _connectAPI.DVC_ChuDauTu_DVTK_DaChon(_keyWork, _userName, _pageIndex);
                if (ds != DanhSachDonViDoVe)
                {
                    // Returns without touching IsLoadingInit, because the newer call now owns it.
                    return;
                }
                if (listData?.Count > 0)
                {
                    listData = ConvertItemInListData(listData);
                    DanhSachDonViDoVe.AddRange(listData);
                }
                else
                {
                    IsHaveData = false;
                }
                // A null or short first page disables infinite scrolling.
                IsPhanTrang = listData?.Count >= 10;
                IsLoadingInit = false;
            }
            catch (Exception ex)
            {
                // IsHaveData stays true here, so an error does not switch the page to its empty
                // view.
                Crashes.TrackError(ex);
                IsLoadingInit = false;
            }
        }
        /// <summary>
        /// Changes the items in place and returns the same list, filling NgayTaoStr from CreateDate
        /// through the common date formatter.
        /// </summary>
        private List<DVC_ChuDauTu_DVTK_Result> ConvertItemInListData(List<DVC_ChuDauTu_DVTK_Result> data)
        {
            foreach (var item in data)
            {
                item.NgayTaoStr = _common.DateTimeToString(item.CreateDate);
            }
            return data;
        }
        /// <summary>
        /// Looks up the push tokens for the entry's design unit. It sends one notification built
        /// from the owner's name and address, tagged "NNDV". With no tokens, it reports failure
        /// instead.
        /// </summary>
        private async void NhacNhoToService(DVC_ChuDauTu_DVTK_Result dVC_ChuDauTu)
        {
            try
            {
                _common.ShowLoading();
                var token = await _connectAPI.DVC_GetToken_DonViThietKe(dVC_ChuDauTu.DonViThietKeID);
                if (token != null && token.Count > 0)
                {
                    var title = $"Bạn có lời nhắc từ";
                    var message = dVC_ChuDauTu.TenChuDat + " tại " + dVC_ChuDauTu.DiaChiChuDat + " gửi bạn lời nhắc!";
                    await _connectAPI.PushNotifiAsync(token, title, message, null, "NNDV");

                    _common.HideLoading();
                    _common.Alert("Thông báo", "Nhắc nhở thành công", "Tắt");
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

        private async void HuyDangKyToService(DVC_ChuDauTu_DVTK_Result item)
        {
            try
            {
                _common.ShowLoading();
                // The delete call returns the tokens to notify. A non-empty list counts as
                // success, and an empty or null list is reported as failure.
                var token = await _connectAPI.DVC_ChuDauTu_DVTK_DeleteDonVi_ByChuDauTu(_userName, item.DonViThietKeID);
                if (token != null && token.Count > 0)
                {
                    var title = $"Thông báo";
                    var message = item.TenChuDat + " đã hủy đăng ký !";
                    await _connectAPI.PushNotifiAsync(token, title, message, null, "NNDV");
                    // The list reload is not awaited, so the success alert appears while reloading
                    // is still in progress.
                    InitData();

                    _common.HideLoading();
                    _common.Alert("Thông báo", "Hủy đăng ký thành công", "Tắt");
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
        /// <summary>
        /// Shared failure path for both service methods. It hides the loading overlay that they
        /// showed before showing the alert.
        /// </summary>
        private void ErrorThongBao()
        {
            _common.HideLoading();
            _common.Alert("Thông báo", "Gửi không thành công. Vui lòng gửi lại sau !", "Tắt");
        }
    }
}
