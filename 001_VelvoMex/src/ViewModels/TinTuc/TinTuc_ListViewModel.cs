/*
 * Shows a paged news list backed by an InfiniteScrollCollection. GetTinTuc builds a new collection
 * with a page counter shared by its first request and the OnLoadMore callback. It requests 10
 * items per page and prefixes each picture path with Url_Web. A normal navigation loads with no
 * filter; a Back navigation carrying DonViId reloads filtered by that value. Tapping an item opens
 * the detail page with the item and LoaiTin 3.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Services.InfiniteScrolling;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.TinTuc
{
    public class TinTuc_ListViewModel : ViewModelBase
    {
        private InfiniteScrollCollection<TinTucCongAn_Lst_Result> _tinTuc;

        public TinTuc_ListViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) :
            base(navigationService, common, appSettings)
        {
        }

        public InfiniteScrollCollection<TinTucCongAn_Lst_Result> TinTuc
        {
            get => _tinTuc;
            set => SetProperty(ref _tinTuc, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A Back navigation without DonViId, such as from the detail page or FilterTinTuc's
            // GoBack, keeps the current collection.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                if (parameters.ContainsKey("DonViId"))
                {
                    GetTinTuc(parameters["DonViId"].ToString());
                }
            }
            else
            {
                GetTinTuc();
            }
        }

        public ICommand ItemTappedCommand
        {
            get
            {
                return new Command<TinTucCongAn_Lst_Result>(async obj =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    
                    var parameters = new NavigationParameters
                    {
                        {"ItemTinTuc", obj},
                        {"LoaiTin", 3}
                    };
                    await NavigationService.NavigateAsync(new Uri("/TuyenTruyen_ChiTiet", UriKind.Relative), parameters);
                    IsBusy = false;
                });
            }
        }
        
        public ICommand GoDanhMuc
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    // Opens FilterTinTuc with the modal and animated flags set. The chosen
                    // category comes back through OnNavigatedTo as a Back navigation.
                    await NavigationService.NavigateAsync(new Uri("/FilterTinTuc", UriKind.Relative), null, true, true);
                    IsBusy = false;
                });
            }
        }

        #region Method

        private async void GetTinTuc(string donviid = null)
        {
            try
            {
                _common.ShowLoading();
                IsHaveData = true;
                // OnLoadMore captures this local counter, so each GetTinTuc call restarts paging
                // at 1. The first fetch below uses page 1, and the first load-more uses page 2.
                var _pageIndex = 1;
                TinTuc = new InfiniteScrollCollection<TinTucCongAn_Lst_Result>
                {
                    OnLoadMore = async () =>
                    {
                        IsLoadingInit = true;

                        // The post-increment sends the current page and then advances it, for
                        // example "2" on this call and "3" on the next.
                        var items = await _connectAPI.DanhSachTinTuc_SuKien(null,
                            donviid, null,
                            (_pageIndex++).ToString(), "10");
                        if (items?.Count > 0)
                        {
                            items = ConvertItemInListData(items);
                        }

                        // A page of fewer than 10 items, or null, sets IsPhanTrang to false, which
                        // OnCanLoadMore returns to stop further loads.
                        IsPhanTrang = items?.Count >= 10;
                        IsLoadingInit = false;

                        return items;
                    },
                    OnCanLoadMore = () => { return IsPhanTrang; }
                };

                var items1 = await _connectAPI.DanhSachTinTuc_SuKien(null, donviid, null,
                    (_pageIndex++).ToString(), "10");

                if (items1?.Count > 0)
                {
                    items1 = ConvertItemInListData(items1);

                    // The first page is added directly; later pages come from OnLoadMore.
                    TinTuc.AddRange(items1);
                }
                else
                {
                    // IsHaveData was set true at the start, so only an empty or null first page
                    // shows the empty state.
                    IsHaveData = false;
                }

                IsPhanTrang = items1?.Count >= 10;
            }
            catch (Exception e)
            {
                // Errors are only reported. HideLoading below still runs because it sits outside
                // the try block.
                Crashes.TrackError(e);
            }

            _common.HideLoading();
        }

        /// <summary>
        /// Mutates and returns the same list. A Url_Web of U and a HinhDaiDien of P become U
        /// followed by P; items with a null HinhDaiDien are left as they are.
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
        
        
        /// <summary>
        /// Hides the loading indicator on teardown, which covers the page being destroyed while
        /// GetTinTuc is still waiting.
        /// </summary>
        public override void Destroy()
        {
            _common.HideLoading();
            base.Destroy();
        }

        #endregion
    }
}
