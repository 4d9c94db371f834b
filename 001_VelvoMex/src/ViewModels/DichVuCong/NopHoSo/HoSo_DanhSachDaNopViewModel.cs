/*
 * Lists the current user's submitted records with paging, keyword search and a field filter.
 * Loading starts when the tab becomes active: that fetches the fields for the picker and calls
 * InitData. Returning by Back navigation also reloads with the current filter, and a search
 * reloads with the new keyword. InitData replaces the bound collection, loads page 1 and hooks
 * OnLoadMore to fetch later pages while the last page had at least 10 items. The filter lives in
 * _keyWork and _maLinhVuc, which both the first-page call and the load-more calls read.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Services.InfiniteScrolling;
using Microsoft.AppCenter.Crashes;
using Prism;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DichVuCong.NopHoSo
{
    class HoSo_DanhSachDaNopViewModel : ViewModelBase, IActiveAware
    {
        #region insiner
        /// <summary>
        /// Records are requested by the phone number from app settings, read once at construction.
        /// </summary>
        string _userName;
        /// <summary>
        /// Starts as an empty string, so the first load sends no keyword.
        /// </summary>
        string _keyWork = "";
        string _maLinhVuc;
        bool IsLoadData = true;
        InfiniteScrollCollection<DVC_HoSoDaNop_LstByUser_Result> _danhSachHoSo;
        List<DM_LinhVuc_Lst_Result> _linhVucCombo;
        long LinhVucID;
        string _tenLinhVuc;
        bool _isActive;
        #endregion
        #region Constructor
        public HoSo_DanhSachDaNopViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings)
            : base(navigationService, common, appSettings)
        {
            _userName = _appSetting.SoDienThoai;
        }
        #endregion

        #region Binding
        public InfiniteScrollCollection<DVC_HoSoDaNop_LstByUser_Result> DanhSachHoSo
        {
            get => _danhSachHoSo;
            set => SetProperty(ref _danhSachHoSo, value);
        }
        public List<DM_LinhVuc_Lst_Result> LinhVucCombo
        {
            get => _linhVucCombo;
            set => SetProperty(ref _linhVucCombo, value);
        }

        public string TenLinhVuc
        {
            get => _tenLinhVuc;
            set => SetProperty(ref _tenLinhVuc, value);
        }
        public event EventHandler IsActiveChanged;
        public bool IsActive
        {
            get => _isActive;
            set
            {
                // The callback runs only when the value actually changes, so setting IsActive to
                // true twice in a row loads once.
                SetProperty(ref _isActive, value, RaiseIsActiveChanged);
            }
        }
        protected virtual void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
            if (IsActive)
            {
                GetDataCombobox_LinhVuc();
                InitData();
            }
        }
        #endregion

        #region INavigatedAware

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Back navigation covers returns from the field picker, the detail page and the rating
            // page; each of them reloads the list.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                IsLoadData = false;
                if (parameters.ContainsKey("ItemLinhVuc"))
                {
                    // Without "ItemLinhVuc", for example when the picker was closed, the filter
                    // stays as it was and the list still reloads.
                    DM_LinhVuc_Lst_Result item = parameters["ItemLinhVuc"] as DM_LinhVuc_Lst_Result;
                    TenLinhVuc = item.TenLinhVuc;
                    LinhVucID = item.LinhVucID;
                    _maLinhVuc = item.MaLinhVuc;
                }
                InitData();
            }
        }
        #endregion

        #region Command
        public ICommand TimKiemCommand => new Command<string>((value) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            _keyWork = value;
            InitData();
            IsBusy = false;
        });

        public ICommand SelectLinhVuc => new Command<DM_LinhVuc_Lst_Result>((value) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            _maLinhVuc = value?.MaLinhVuc;
            IsBusy = false;
        });

        public ICommand GoDanhGia => new Command<DVC_HoSoDaNop_LstByUser_Result>(async (item) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            if (item != null)
            {
                NavigationParameters parameters = new NavigationParameters();
                // Copies only the fields the rating screen reads. With "../" the rating screen
                // returns here, and that Back return reloads the list.
                DVC_ChuDauTu_DVTK_Detail_Result data = new DVC_ChuDauTu_DVTK_Detail_Result();
                data.HoSoID = item.HoSoID;
                data.ChuDauTu = item.ChuDauTu;
                data.DonViThietKeID = item.DonViThietKeID;
                data.TenDonViThietKe = item.TenDonViThietKe;
                data.TenChuDat = item.TenChuDat;
                data.DiaChiChuDat = item.DiaChiChuDat;
                data.NgayDangKyDV = item.NgayDangKyDV;
                parameters.Add("ChuDauTu_DVTK", data);
                parameters.Add("GoBack", "../");
                await NavigationService.NavigateAsync("DanhGiaDonViDoVe", parameters);
            }
            IsBusy = false;
        });

        public ICommand GoChiTiet => new Command<DVC_HoSoDaNop_LstByUser_Result>(async (item) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("HoSoID", item.HoSoID);
            await NavigationService.NavigateAsync("HoSo_ChiTietDaNop", parameters);
            IsBusy = false;
        });

        public ICommand GoChonLinhVuc => new Command(async () =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("ListLinhVuc", _linhVucCombo);
            // Opens the picker modally inside a NavigationPage and passes the cached field list.
            // If that list is still null, the picker fetches its own.
            await NavigationService.NavigateAsync("NavigationPage/DanhSachLinhVuc", parameters, true, true);
            IsBusy = false;
        });

        public ICommand XoaLinhVuc => new Command(() =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // Clears only the filter state; the shown list changes on the next load.
            LinhVucID = 0;
            TenLinhVuc = null;
            _maLinhVuc = null;
            IsBusy = false;
        });
        #endregion

        #region Private Method
        private async void GetDataCombobox_LinhVuc()
        {
            var result = await _connectAPI.DM_LinhVuc_Lst();
            if (result != null)
            {
                LinhVucCombo = result;
            }
        }
        private async void InitData()
        {
            try
            {
                IsLoadingInit = true;
                IsHaveData = true;
                // OnLoadMore captures this local, so each InitData call has its own counter
                // starting at 1. The pre-increment means the first load-more requests page 2, then
                // page 3.
                int _pageIndex = 1;
                var danhSach = DanhSachHoSo = new InfiniteScrollCollection<DVC_HoSoDaNop_LstByUser_Result>
                {
                    OnLoadMore = async () =>
                    {
                        IsLoading = true;
                        // load the next page
                        List<DVC_HoSoDaNop_LstByUser_Result> result = await _connectAPI.DVC_DangKyHoSo_ListByUser(_keyWork, _maLinhVuc, _userName, ++_pageIndex);
                        if (result?.Count > 0)
                        {
                            result = ConvertItemInListData(result);
                        }

                        // A page with fewer than 10 items, or a null result, turns off further
                        // loading through OnCanLoadMore.
                        IsPhanTrang = result?.Count >= 10 ? true : false;
                        IsLoading = false;
                        // return the items that need to be added
                        return result;
                    },
                    OnCanLoadMore = () => IsPhanTrang
                };

                List<DVC_HoSoDaNop_LstByUser_Result> dataAll = await _connectAPI.DVC_DangKyHoSo_ListByUser(_keyWork, _maLinhVuc, _userName, _pageIndex);
                // If another InitData replaced the collection during the await, for example after
                // a quick second search, this older response is dropped.
                if (danhSach != DanhSachHoSo)
                {
                    return;
                }
                if (dataAll?.Count > 0)
                {
                    dataAll = ConvertItemInListData(dataAll);
                    DanhSachHoSo.AddRange(dataAll);
                }
                else
                {
                    IsHaveData = false;
                }
                // The first page follows the same 10-item rule that decides whether more pages are
                // requested.
                IsPhanTrang = dataAll?.Count >= 10 ? true : false;
                IsLoadingInit = false;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                IsLoadingInit = false;
            }
        }

        private List<DVC_HoSoDaNop_LstByUser_Result> ConvertItemInListData(List<DVC_HoSoDaNop_LstByUser_Result> data)
        {
            foreach (DVC_HoSoDaNop_LstByUser_Result item in data)
            {
                // Changes the items in place and returns the same list it received.
                item.NgayTaoStr = _common.DateTimeToString(item.NgayTao);
                item.NgayDangKyDVStr = _common.DateTimeToString(item.NgayDangKyDV);
                // Rating is shown only when the design unit ID is positive and IsDanhGia is above
                // zero. For example, ID 5 with IsDanhGia 0 stays hidden, while ID 5 with IsDanhGia
                // 1 is shown.
                item.IsVisible_DanhGia = item.DonViThietKeID != null && item.DonViThietKeID > 0 && item.IsDanhGia > 0 ? true : false;
            }
            return data;
        }
        #endregion
    }
}
