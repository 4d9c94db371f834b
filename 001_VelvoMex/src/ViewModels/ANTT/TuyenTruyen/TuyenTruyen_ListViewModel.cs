/*
 * Lists news items of one type, chosen by the "LoaiTinTuc" navigation parameter, and loads them in
 * scroll pages of 10. The type decides the title, where "1" gives one heading and any other value
 * gives the other. GetDSTruyNa fetches page 1 and wires OnLoadMore to a page counter it captures.
 * Tapping an item opens the detail page and passes the item together with the type, which the
 * detail page uses to choose its related query and like target.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Services.InfiniteScrolling;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.ANTT.TuyenTruyen
{
    public class TuyenTruyen_ListViewModel : ViewModelBase
    {
        private InfiniteScrollCollection<TinTucCongAn_Lst_Result> _dsToiPham;
        /// <summary>
        /// Set on navigation and reused for every tap, so the detail page receives the type this
        /// list was opened with.
        /// </summary>
        string _loaitin;
        public InfiniteScrollCollection<TinTucCongAn_Lst_Result> DsToiPham
        {
            get => _dsToiPham;
            set => SetProperty(ref _dsToiPham, value);
        }

        public TuyenTruyen_ListViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // If the key is missing, nothing loads and the title stays unchanged.
            if (parameters.ContainsKey("LoaiTinTuc"))
            {
                _loaitin = parameters["LoaiTinTuc"].ToString();
                Title = (_loaitin == "1") ? "HOẠT ĐỘNG TUYÊN TRUYỀN" : "AN TOÀN GIAO THÔNG";
                GetDSTruyNa(_loaitin);
            }
        }

        public ICommand ItemTappedCommand => new Command<TinTucCongAn_Lst_Result>(async (obj) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;

            var parameter = new NavigationParameters
            {
                { "ItemTinTuc", obj },
                { "LoaiTin" , _loaitin }
            };
            await NavigationService.NavigateAsync(new Uri("/TuyenTruyen_ChiTiet", UriKind.Relative), parameter);

            IsBusy = false;
        });

        /// <summary>
        /// The type is taken as a parameter, so the closures below capture the value of this call.
        /// </summary>
        private async void GetDSTruyNa(string loaitt)
        {
            try
            {
                IsLoadingInit = true;
                IsHaveData = true;

                // This counter is shared with OnLoadMore, which increments it before each request,
                // so later loads ask for pages 2, 3 and so on.
                int _pageIndex = 1;
                DsToiPham = new InfiniteScrollCollection<TinTucCongAn_Lst_Result>
                {
                    OnLoadMore = async () =>
                    {
                        IsLoading = true;
                        // The page size "10" matches the threshold of 10 below, so a full page
                        // means more may follow. For example, with 23 items the first two pages
                        // come back with 10 each and keep paging on, and the third returns 3 and
                        // stops it.
                        var temp = await _connectAPI.DanhSachTinTuc(null, loaitt, null, (++_pageIndex).ToString(), "10");
                        if (temp?.Count > 0)
                            temp = ConvertItemInListData(temp);
                        // A null response makes the comparison false, which also stops paging.
                        IsPhanTrang = (temp?.Count >= 10) ? true : false;
                        IsLoading = false;
                        return temp;
                    },
                    OnCanLoadMore = () =>
                    {
                        return IsPhanTrang;
                    }
                };

                var data = await _connectAPI.DanhSachTinTuc(null, loaitt, null, _pageIndex.ToString(), "10");
                if (data?.Count > 0)
                {
                    data = ConvertItemInListData(data);
                    DsToiPham.AddRange(data);
                }
                else
                {
                    // Only an empty or null first page shows the no-data state.
                    IsHaveData = false;
                }
                IsPhanTrang = (data?.Count >= 10) ? true : false;

                IsLoadingInit = false;
            }
            catch (Exception ex)
            {
                // The exception is logged and the first-load indicator is cleared, so the page
                // does not keep showing it.
                IsLoadingInit = false;
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Puts Url_Web in front of each non-null image path. It runs once per page, so each item
        /// is prefixed once.
        /// </summary>
        private List<TinTucCongAn_Lst_Result> ConvertItemInListData(List<TinTucCongAn_Lst_Result> data)
        {
            foreach (var item in data)
            {
                if (item.HinhDaiDien != null)
                {
                    item.HinhDaiDien = _connectAPI.Url_Web + item.HinhDaiDien;
                }
            }

            return data;
        }
    }
}
