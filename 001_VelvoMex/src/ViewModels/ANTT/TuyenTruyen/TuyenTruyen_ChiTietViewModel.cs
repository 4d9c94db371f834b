/*
 * Shows one news article together with up to five related articles and its like state. There are
 * two ways in: "IdTinTuc" fetches the article by id and then loads related items from the event
 * query. "ItemTinTuc" uses the item that was passed in, lets "LoaiTin" pick which related query
 * runs, and loads the like state. The type code also sets _isCA, which is passed to both like
 * calls. Tapping a related article opens this page again with the same type.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Services.ApiConnect;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.ANTT.TuyenTruyen
{
    public class TuyenTruyen_ChiTietViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts as the stored setting. CheckLike fills it from the device when it is empty and
        /// also writes it back to the settings.
        /// </summary>
        string Imei;
        public TuyenTruyen_ChiTietViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            Imei = appSettings.Imei;
            // This starts true, and the related-article loaders set it to false only when they
            // find nothing.
            IsHaveData = true;
        }
        /// <summary>
        /// True for every type code except "3". It is sent with both the like-check call and the
        /// like-toggle call.
        /// </summary>
        private bool _isCA;
        TinTucCongAn_Lst_Result _chitiet;
        public TinTucCongAn_Lst_Result Chitiet
        {
            get => _chitiet;
            set => SetProperty(ref _chitiet, value);
        }
        List<TinTucCongAn_Lst_Result> _tinLienQuan;
        public List<TinTucCongAn_Lst_Result> TinLienQuan
        {
            get => _tinLienQuan;
            set => SetProperty(ref _tinLienQuan, value);
        }


        bool _isLikeTinTuc;
        public bool IsLikeTinTuc
        {
            get => _isLikeTinTuc;
            set => SetProperty(ref _isLikeTinTuc, value);
        }
        long _intSoLuontLike;
        public long IntSoLuontLike
        {
            get => _intSoLuontLike;
            set => SetProperty(ref _intSoLuontLike, value);
        }
        bool _isLoadingHTML;
        public bool IsLoadingHTML
        {
            get => _isLoadingHTML;
            set => SetProperty(ref _isLoadingHTML, value);
        }

        string _loaitintuc;
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            try
            {
                if (parameters.ContainsKey("IdTinTuc"))
                {
                    // Convert.ToInt64 accepts a number or a numeric string. Any other value
                    // throws, and the catch below logs it.
                    long id = Convert.ToInt64(parameters["IdTinTuc"]);
                    // This route fixes the type at "3", so related taps from the page carry "3" as
                    // well.
                    _loaitintuc = "3";
                    InitChiTietTintuc(id);

                }
                else if (parameters.ContainsKey("ItemTinTuc"))
                {
                    var obj1 = (TinTucCongAn_Lst_Result)parameters["ItemTinTuc"];
                    // Trimming changes the passed object itself. A null NoiDung throws here, and
                    // the rest of this branch is then skipped.
                    obj1.NoiDung = obj1.NoiDung.Trim();
                    Title = obj1.TieuDe;
                    Chitiet = obj1;
                    _loaitintuc = parameters["LoaiTin"]?.ToString();
                    // For example, "1" gives true, "3" gives false, and a missing value (null)
                    // gives true.
                    _isCA = _loaitintuc == "3" ? false : true;

                    if (_loaitintuc != "3")
                        TinTucLienQuan();
                    else
                        TinTucLienQuan_SuKien();

                    // The related-article fetch and the like check are both async void. They start
                    // together and neither waits for the other.
                    CheckLike();
                }

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        async void InitChiTietTintuc(long id)
        {
            Chitiet = await _connectAPI.ChiTietTinTucZentaVan(id);
            Title = Chitiet?.TieuDe;
            // Runs only after the detail arrives, because the related query needs Chitiet.ID; a
            // null detail skips it.
            if (Chitiet != null)
                TinTucLienQuan_SuKien();
        }

        public ICommand GoTinLienQan => new Command<TinTucCongAn_Lst_Result>(async (obj) =>
        {
            if (obj != null)
            {
                var parameter = new NavigationParameters
                {
                    { "ItemTinTuc", obj },
                    { "LoaiTin" , _loaitintuc }
                };
                // The "../" prefix replaces the current detail page with the new one instead of
                // stacking another on top.
                await NavigationService.NavigateAsync("../TuyenTruyen_ChiTiet", parameter);
            }
        });

        public ICommand LikeCommand => new Command(async () =>
        {
            if (IsBusy) return;
            IsBusy = true;
            // The request sends the opposite of the current like state, so a tap on an article
            // that is already liked asks to unlike it. The server's answer then replaces both the
            // flag and the count.
            var result = await _connectAPI.TinTuc_Like_UnLike(Chitiet?.ID.ToString(), Imei, !_isLikeTinTuc, _isCA);
            if (result != null)
            {
                IsLikeTinTuc = result.isLike;
                IntSoLuontLike = result.intLike;
            }

            IsBusy = false;
        });

        private async void TinTucLienQuan()
        {
            // The ID read here needs Chitiet to be set, and both callers set it first. The last
            // two arguments hold the page index and page size in the same positions as the list
            // view, which here means the first page of five items.
            var data = await _connectAPI.DanhSachTinTuc(Chitiet.ID.ToString(), _loaitintuc, null, "1", "5");
            if (data?.Count > 0)
                TinLienQuan = ConvertItemInListData(data);
            else
                IsHaveData = false;
        }

        private async void TinTucLienQuan_SuKien()
        {
            // The event variant sends no type filter.
            var data = await _connectAPI.DanhSachTinTuc_SuKien(Chitiet.ID.ToString(), null, null, "1", "5");

            if (data?.Count > 0)
                TinLienQuan = ConvertItemInListData(data);
            else
                IsHaveData = false;
        }

        /// <summary>
        /// Changes each item in place by putting Url_Web in front of any non-null image path, then
        /// returns the same list.
        /// </summary>
        List<TinTucCongAn_Lst_Result> ConvertItemInListData(List<TinTucCongAn_Lst_Result> data)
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

        private async void CheckLike()
        {
            // The device identifier is fetched only when none is stored. It is then kept both here
            // and in settings, so LikeCommand and later visits reuse it.
            if (String.IsNullOrEmpty(Imei))
                Imei = _appSetting.Imei = await DependencyService.Get<Dependencys.IDevice>().GetIdentifier();
            var data = await _connectAPI.TinTuc_GetSoLuotLike_CheckLike(Chitiet?.ID.ToString(), Imei, _isCA);
            if (data != null)
            {
                IsLikeTinTuc = data.isLike;
                IntSoLuontLike = data.intLike;
            }
        }
    }
}
