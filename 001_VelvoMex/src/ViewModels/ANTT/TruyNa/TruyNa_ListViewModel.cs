/*
 * Shows a searchable, paged list of wanted persons. GetDSTruyNa builds a new
 * InfiniteScrollCollection for the current search text and loads page 1 directly. It wires
 * OnLoadMore to fetch the following pages and ties OnCanLoadMore to IsPhanTrang, which is true
 * only after a page of at least 10 items. Every page has its image paths made absolute before it
 * is shown. Tapping an item opens the detail page with that item.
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

namespace VelvoMex.ViewModels.ANTT.TruyNa
{
    public class TruyNa_ListViewModel : ViewModelBase
    {
        
        public TruyNa_ListViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }
       
        string _timkiem;
        public string TimKiem
        {
            get => _timkiem;
            set => SetProperty(ref _timkiem, value);
        }
        private InfiniteScrollCollection<TruyNaToiPham_Lst_Result> _dsToiPham;
        public InfiniteScrollCollection<TruyNaToiPham_Lst_Result> DsToiPham
        {
            get => _dsToiPham;
            set => SetProperty(ref _dsToiPham, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only a New navigation loads the list, so coming back to this page keeps the list
            // already loaded.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                GetDSTruyNa();
            }
        }

        public ICommand TimKiemCommand => new Command(() =>
        {
            if (IsBusy)
                return;
            IsBusy = true;

            GetDSTruyNa();

            IsBusy = false;
        });

        public ICommand ItemTappedCommand => new Command<TruyNaToiPham_Lst_Result>(async (obj) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;

            // The detail page reads the tapped item under the key "ItemToiPham".
            var parameter = new NavigationParameters
            {
                { "ItemToiPham", obj }
            };
            await NavigationService.NavigateAsync(new Uri("/TruyNa_ChiTiet", UriKind.Relative), parameter);

            IsBusy = false;
        });

        /// <summary>
        /// This is async void, so callers do not wait for it; failures inside the try block are
        /// caught and logged rather than thrown.
        /// </summary>
        private async void GetDSTruyNa()
        {
            try
            {
                // IsLoadingInit covers the first page and IsLoading covers later pages. IsHaveData
                // is reset to true so an earlier empty result is cleared until this load decides
                // again.
                IsLoadingInit = true;
                IsHaveData = true;

                // The closure below captures this counter and increments it before each request.
                // The initial load asks for page "1", and the following scroll loads ask for "2",
                // "3" and so on.
                int _pageIndex = 1;
                var tuKhoa = TimKiem;
                // A new collection replaces the old one, which throws away earlier results along
                // with the old closure and its page counter.
                DsToiPham = new InfiniteScrollCollection<TruyNaToiPham_Lst_Result>
                {
                    OnLoadMore = async () =>
                    {
                        IsLoading = true;
                        // The search text is taken when the search starts, so editing the search box
                        // without searching does not change the later pages.
                        var temp = await _connectAPI.DanhSachTruyNa(tuKhoa, (++_pageIndex).ToString());
                        // When the response is null, temp stays null. The comparison temp?.Count
                        // >= 10 is then false, so paging stops.
                        if (temp?.Count > 0)
                            temp = ConvertItemInListData(temp);
                        // Ten or more items set IsPhanTrang to true and allow another load. For
                        // example, 7 items or null stop paging.
                        IsPhanTrang = (temp?.Count >= 10) ? true : false;
                        IsLoading = false;
                        return temp;
                    },
                    OnCanLoadMore = () =>
                    {
                        return IsPhanTrang;
                    }
                };

                // The collection is held in a local because DsToiPham may be replaced by another
                // search during the await. The results then go into the collection this call
                // created.
                var ds = DsToiPham;
                var data = await _connectAPI.DanhSachTruyNa(tuKhoa, _pageIndex.ToString());
                if (data?.Count > 0)
                {
                    data = ConvertItemInListData(data);
                    ds.AddRange(data);
                }else {
                    // Only an empty or null first page marks the list as having no data.
                    IsHaveData = false;
                }
                IsPhanTrang = (data?.Count >= 10) ? true : false;

                IsLoadingInit = false;
            }
            catch (Exception ex)
            {
                // Clearing the flag here keeps the first-load indicator from staying on after a
                // failure.
                IsLoadingInit = false;
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Changes each item in place and returns the same list. Non-null relative image paths get
        /// Url_Web added in front, and null paths are left alone. It runs once per fetched page, so
        /// each item is prefixed once.
        /// </summary>
        private List<TruyNaToiPham_Lst_Result> ConvertItemInListData(List<TruyNaToiPham_Lst_Result> data)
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
