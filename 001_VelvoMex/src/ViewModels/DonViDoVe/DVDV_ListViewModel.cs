/*
 * Lists design units not yet chosen, requested with the phone number from settings and an optional
 * search key, in pages of up to ten. The procedure and field codes and names received on a new
 * navigation are only passed on to DVDV_DangKyBanVe. Setting SelectedDonVi opens that page for the
 * unit, unless the unit is already registered. InitData fetches page 1 directly and loads later
 * pages through OnLoadMore while the last page held at least ten items. A response is dropped if
 * the collection was replaced while it was awaited.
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
    class DVDV_ListViewModel : ViewModelBase
    {
        private string _maLinhVuc;
        private string _tenLinhVuc;
        private string _maThuTuc;
        private string _tenThuTuc;
        private string _userName;
        private InfiniteScrollCollection<DonViDoVe_Lst> _donViDoVeList;
        private DonViDoVe_Lst _selectedDonVi;
        public DVDV_ListViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            _userName = _appSetting.SoDienThoai;
        }

        public InfiniteScrollCollection<DonViDoVe_Lst> DonViDoVeList
        {
            get { return _donViDoVeList; }
            set { SetProperty(ref _donViDoVeList, value); }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Parameters are read and the list loaded only on a new navigation. Back navigation
            // keeps both the stored values and the loaded list.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                _tenThuTuc = (string)parameters["TenThuTuc"];
                _maThuTuc = (string)parameters["MaThuTuc"];
                _tenLinhVuc = (string)parameters["TenLinhVuc"];
                _maLinhVuc = (string)parameters["MaLinhVuc"];
                InitData(null);
            }
        }

        public ICommand TimKiemCommand
        {
            get => new Command<string>((value) =>
            {
                if (IsBusy)
                {
                    return;
                }
                // InitData is async void and returns here at its first await, so IsBusy covers
                // only the start of the reload.
                IsBusy = true;
                InitData(value);
                IsBusy = false;
            });
        }

        public DonViDoVe_Lst SelectedDonVi
        {
            get => _selectedDonVi;
            set
            {
                // The setter raises no change notification. It ignores null, and for any other
                // value it stores it and starts OnSelectItem.
                if (value != null)
                {
                    _selectedDonVi = value;
                    OnSelectItem(_selectedDonVi);
                }
            }
        }

        private async void OnSelectItem(DonViDoVe_Lst item)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            NavigationParameters param = new NavigationParameters();
            if (item != null)
            {
                // A unit with IsDangKy equal to 1 is already registered. The user gets an alert,
                // stays on the list, and the busy flag is released.
                if (item.IsDangKy == 1)
                {
                    _common.Alert("Thông báo", "Bạn đã đăng ký đơn vị này trước đó", "Thoát");
                    IsBusy = false;
                    return;
                }
                param.Add("DonViThietKeID", item.DonViThietKeID);
                param.Add("TenDonViThietKe", item.TenDonViThietKe);
                param.Add("MaLinhVuc", _maLinhVuc);
                param.Add("TenLinhVuc", _tenLinhVuc);
                param.Add("MaThuTuc", _maThuTuc);
                param.Add("TenThuTuc", _tenThuTuc);
                await NavigationService.NavigateAsync(new Uri("/DVDV_DangKyBanVe", UriKind.Relative), param);
            }
            // This line is also reached when item is null, so the flag is cleared without any
            // navigation.
            IsBusy = false;
        }

        private async void InitData(string keySearch)
        {
            try
            {
                IsLoadingInit = true;
                IsHaveData = true;
                // pageIndex is captured by OnLoadMore, so each collection counts its own pages.
                // Page 1 is loaded below, and load-more requests 2, 3 and so on.
                int pageIndex = 1;
                DonViDoVeList = new InfiniteScrollCollection<DonViDoVe_Lst>
                {
                    OnLoadMore = async () =>
                    {
                        IsLoading = true;
                        // Unlike the investor list, load-more pages are returned as received, with
                        // no item conversion.
                        List<DonViDoVe_Lst> lstData = await _connectAPI.DVC_DonViDoVe_LstChuaChon_ByChuDauTu(keySearch, _userName, ++pageIndex);
                        IsPhanTrang = lstData?.Count >= 10 ? true : false;
                        IsLoading = false;
                        return lstData;
                    },
                    OnCanLoadMore = () =>
                    {
                        return IsPhanTrang;
                    }
                };
                InfiniteScrollCollection<DonViDoVe_Lst> currentList = DonViDoVeList;
                List<DonViDoVe_Lst> _lstData = await _connectAPI.DVC_DonViDoVe_LstChuaChon_ByChuDauTu(keySearch, _userName, pageIndex);
                // If a newer search replaced DonViDoVeList while this request was awaiting, this
                // result is discarded rather than mixed into that list.
                if (!ReferenceEquals(currentList, DonViDoVeList)) return;
                if (_lstData?.Count > 0) DonViDoVeList.AddRange(_lstData);
                else IsHaveData = false;
                // Paging continues only after a full page of ten. A shorter or null result ends it
                // through OnCanLoadMore.
                IsPhanTrang = _lstData?.Count >= 10 ? true : false;
                IsLoadingInit = false;
            }
            catch (Exception ex)
            {
                // On failure the collection stays empty and IsHaveData stays true; the exception
                // is only reported to App Center.
                IsLoadingInit = false;
                Crashes.TrackError(ex);
            }
        }
    }
}
