/*
 * Lists the investor records for the phone number in app settings, in pages of up to ten with an
 * optional search key. From a record, the user can submit a dossier or send a consultation
 * confirmation. InitData rebuilds the infinite-scroll collection: it fetches page 1 itself and
 * leaves later pages to OnLoadMore, which keeps going while the last page held at least ten items.
 * Both item commands use the base class IsBusy flag to drop taps while an earlier action is
 * running. A successful confirmation pushes a notification to the ids the API returns and then
 * reloads the list from page 1.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Services.InfiniteScrolling;
using VelvoMex.Views;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DonViDoVe
{
    public class DVDV_ListChuDauTu_DaDangKyViewModel : ViewModelBase
    {
        private string _userName;
        private InfiniteScrollCollection<DVC_ChuDauTu_DVTK_DaChon_DaTuVan_Result> _chuDauTuList;
        public DVDV_ListChuDauTu_DaDangKyViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            // The phone number stored in settings is sent as the user name on every list request.
            _userName = _appSetting.SoDienThoai;
        }

        public InfiniteScrollCollection<DVC_ChuDauTu_DVTK_DaChon_DaTuVan_Result> ChuDauTuList
        {
            get { return _chuDauTuList; }
            set { SetProperty(ref _chuDauTuList, value); }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Every arrival, back navigation included, reloads the list from page 1 with no search
            // key.
            InitData(null);
        }

        public ICommand TimKiemCommand
        {
            get => new Command<string>((value) =>
            {
                if (IsBusy)
                {
                    return;
                }
                // InitData is async void and returns to this code at its first await. IsBusy
                // therefore covers only the synchronous start of the reload, not the whole
                // request.
                IsBusy = true;
                InitData(value);
                IsBusy = false;
            });
        }

        public ICommand NopHoSo
        {
            get => new Command<DVC_ChuDauTu_DVTK_DaChon_DaTuVan_Result>(async (item) =>
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                // The busy flag is reset before returning on a null item so that later taps are
                // not blocked.
                if (item == null)
                {
                    IsBusy = false;
                    return;
                }
                // Procedure, field, design unit and investor values go to DangKyHoSo as separate
                // parameters. The applicant's name, phone and land details are bundled into a
                // DVC_ThongTinNguoiNop under "ThongTinHoSo_DoThi".
                NavigationParameters param = new NavigationParameters
                {
                    { "MaThuTuc", item.MaThuTuc },
                    { "TenThuTuc", item.TenThuTuc },
                    { "MaLinhVuc", item.MaLinhVuc },
                    { "TenLinhVuc", item.TenLinhVuc },
                    { "DonViThietKeID", item.DonViThietKeID },
                    { "ChuDauTu",item.ChuDauTu }
                };

                DVC_ThongTinNguoiNop thongTinNguoiNop = new DVC_ThongTinNguoiNop
                {
                    HoTen = item.TenChuDat,
                    SoDT = item.SoDT,
                    SoTo = item.SoTo,
                    SoThua = item.SoThua,
                    SoNha = item.SoNha,
                    DuongID = item.DuongID,
                    TenDuong = item.TenDuong,
                    PhuongID = item.PhuongID,
                    TenPhuong = item.TenPhuong,
                    IsHoSo = true
                };
                param.Add("ThongTinHoSo_DoThi", thongTinNguoiNop);
                await NavigationService.NavigateAsync(new Uri("/DangKyHoSo", UriKind.Relative), param);
                // IsBusy is cleared only after the navigation completes, so taps during the page
                // change are ignored.
                IsBusy = false;
            });
        }

        public ICommand XacNhanTuVan
        {
            get => new Command<DVC_ChuDauTu_DVTK_DaChon_DaTuVan_Result>((item) =>
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                if (item == null)
                {
                    IsBusy = false;
                    return;
                }
                // XacNhanToService is async void, so it clears IsBusy itself once the request
                // has finished.
                XacNhanToService(item);
            });
        }

        /// <summary>
        /// Sends the confirmation for the record's ChuDauTu_DVTKID. A non-empty result is used as
        /// the recipient list for the push notification. A null or empty result shows the failure
        /// alert instead. The finally block is what releases the IsBusy flag set by XacNhanTuVan.
        /// </summary>
        private async void XacNhanToService(DVC_ChuDauTu_DVTK_DaChon_DaTuVan_Result dVC_ChuDauTu)
        {
            try
            {
                _common.ShowLoading();
                var lst = await _connectAPI.DVC_ChuDauTu_DVTK_XacNhanTuVan(dVC_ChuDauTu.ChuDauTu_DVTKID);
                if (lst != null && lst.Count > 0)
                {
                    var title = "Xác nhận tư vấn";
                    var body = dVC_ChuDauTu.TenDonViThietKe + " gửi lời xác nhận tư vấn!";
                    await _connectAPI.PushNotifiAsync(lst, title, body, null, "XNTV");
                    _common.HideLoading();
                    _common.Alert("Thông báo", "Gửi xác nhận thành công", "Thoát");
                    // Reloading from page 1 rebuilds the whole collection after the confirmation,
                    // with no search key.
                    InitData(null);
                }
                else
                {
                    ErrorThongBao();
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // An exception from either the confirm call or the push shows the same failure
                // alert as an empty result. ErrorThongBao also closes the loading overlay opened
                // above.
                ErrorThongBao();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void InitData(string keySearch)
        {
            try
            {
                IsLoadingInit = true;
                IsHaveData = true;
                // _pageIndex is captured by the OnLoadMore closure, so each new collection has its
                // own counter. The first load uses 1, and each load-more pre-increments it to
                // request page 2, then 3, and so on.
                int _pageIndex = 1;
                ChuDauTuList = new InfiniteScrollCollection<DVC_ChuDauTu_DVTK_DaChon_DaTuVan_Result>
                {
                    OnLoadMore = async () =>
                    {
                        IsLoading = true;
                        List<DVC_ChuDauTu_DVTK_DaChon_DaTuVan_Result> _lstData = await _connectAPI.DVC_ChuDauTu_DVTK_DaChon_DaTuVan(keySearch, _userName, ++_pageIndex);
                        if (_lstData?.Count > 0)
                        {
                            _lstData = ConvertItemInListData(_lstData);
                        }
                        IsPhanTrang = _lstData?.Count >= 10 ? true : false;
                        IsLoading = false;
                        return _lstData;
                    },
                    OnCanLoadMore = () =>
                    {
                        return IsPhanTrang;
                    }
                };
                // If another InitData call, such as a new search, replaced ChuDauTuList while this
                // request was awaiting, this result is dropped. That keeps it from being appended
                // to the newer list.
                var currentList = ChuDauTuList;
                List<DVC_ChuDauTu_DVTK_DaChon_DaTuVan_Result> lstData = await _connectAPI.DVC_ChuDauTu_DVTK_DaChon_DaTuVan(keySearch, _userName, _pageIndex);
                if (!ReferenceEquals(currentList, ChuDauTuList))
                {
                    return;
                }
                // A null or empty first page sets IsHaveData to false. A non-empty page has its
                // flags converted before it is added.
                if (lstData?.Count > 0)
                {
                    lstData = ConvertItemInListData(lstData);
                    ChuDauTuList.AddRange(lstData);
                }
                else IsHaveData = false;
                // A full page of ten allows another load. With 7 items IsPhanTrang becomes false
                // and OnCanLoadMore stops further requests. With a null result the lifted
                // comparison is false too.
                IsPhanTrang = lstData?.Count >= 10 ? true : false;
                IsLoadingInit = false;
            }
            catch (Exception ex)
            {
                // On failure IsHaveData stays true and the collection stays empty; the exception
                // is only reported to App Center.
                IsLoadingInit = false;
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Changes each item in place and returns the same list.
        /// </summary>
        private List<DVC_ChuDauTu_DVTK_DaChon_DaTuVan_Result> ConvertItemInListData(List<DVC_ChuDauTu_DVTK_DaChon_DaTuVan_Result> data)
        {
            foreach (var item in data)
            {
                // Inverts the flag: null or false becomes true, and true becomes false. For
                // example, a record that arrives with IsXacNhanTuVan = true ends up false.
                item.IsXacNhanTuVan = item.IsXacNhanTuVan == null || (bool)item.IsXacNhanTuVan != true ? true : false;
            }
            return data;
        }

        private void ErrorThongBao()
        {
            // The overlay is hidden first because XacNhanToService showed it before the request.
            _common.HideLoading();
            _common.Alert("Thông báo", "Gửi không thành công. Vui lòng gửi lại sau !", "Thoát");
        }
    }
}
