/*
 * Loads the home screen data for the ANTT section and sends the device's push token to the server.
 * On a fresh navigation, OnNavigatedTo starts two async void methods without awaiting them.
 * ANTTView fetches one AnNinhTratTuMain result keyed by the stored Imei, prefixes Url_Web onto the
 * image paths in its three lists, and publishes it through ANTTViewHomeView. GetToken_Imei fills
 * in the stored Token and Imei only when they are missing, then registers the pair. Each
 * navigation command shares the same IsBusy guard and pushes a relative Prism route with its
 * parameters.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Dependencys;
using VelvoMex.Models;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using System;
using System.Diagnostics;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.ANTT
{
    public class ANTTHomeViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for ANTTViewHomeView. It is replaced only when a load returns a non-null
        /// result, so a failed load leaves the previous data on screen.
        /// </summary>
        private AnNinhTratTuMain _anttHomeView;

        public ANTTHomeViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }
        public AnNinhTratTuMain ANTTViewHomeView
        {
            get { return _anttHomeView; }
            set { SetProperty(ref _anttHomeView, value); }
        }
        #region[Commands]
        public Command GoTruNaList
        {
            get
            {
                // A new Command is built each time the property is read. IsBusy is set before the
                // await and cleared after it, so a second tap during a pending navigation returns
                // at the check instead of pushing a second page.
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    await NavigationService.NavigateAsync(new Uri("/TruyNa_List", UriKind.Relative));
                    IsBusy = false;
                });
            }
        }
        public Command GoTinTucList
        {
            get
            {
                // The bound command parameter is forwarded unchanged as LoaiTinTuc. One list page
                // can therefore serve each kind of item, depending on the value the view binds.
                return new Command<string>(async (loai) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    NavigationParameters nvPam = new NavigationParameters();
                    nvPam.Add("LoaiTinTuc", loai);
                    await NavigationService.NavigateAsync(new Uri("/TuyenTruyen_List", UriKind.Relative), nvPam);
                    IsBusy = false;
                });
            }
        }
        public Command GoThuTucHC
        {
            get
            {
                return new Command<string>(async (loai) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    NavigationParameters nvPam = new NavigationParameters();
                    // PhanLoai is sent as the fixed integer 2, whatever command parameter the view
                    // supplies.
                    nvPam.Add("PhanLoai", 2);
                    await NavigationService.NavigateAsync(new Uri("/DanhSachThuTuc", UriKind.Relative), nvPam);
                    IsBusy = false;
                });
            }
        }
        public Command GoChiTietCommand
        {
            get
            {
                return new Command<TinTucCongAn_Lst_Result>(async (obj) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    NavigationParameters nvPm = new NavigationParameters();
                    nvPm.Add("ItemTinTuc", obj);
                    // The whole item and its LoaiTinTuc go as separate keys. Because LoaiTinTuc is
                    // read from the parameter, the command must receive a non-null item.
                    nvPm.Add("LoaiTin", obj.LoaiTinTuc);
                    await NavigationService.NavigateAsync(new Uri("/TuyenTruyen_ChiTiet", UriKind.Relative), nvPm);
                    IsBusy = false;
                });
            }
        }
        public Command GoChiTietTNCommand
        {
            get
            {
                return new Command<TruyNaToiPham_Lst_Result>(async (obj) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    NavigationParameters nvPm = new NavigationParameters();
                    nvPm.Add("ItemToiPham", obj);
                    await NavigationService.NavigateAsync(new Uri("/TruyNa_ChiTiet", UriKind.Relative), nvPm);
                    IsBusy = false;
                });
            }
        }
        public Command GoChiTietThuTuc
        {
            get
            {
                return new Command<ThuTuc_Lst_Result>(async (obj) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    NavigationParameters nvPm = new NavigationParameters();
                    // Only ThuTucID is passed, not the ThuTuc_Lst_Result object itself.
                    nvPm.Add("ThuTucID", obj.ThuTucID);
                    await NavigationService.NavigateAsync(new Uri("/ChiTietThuTuc", UriKind.Relative), nvPm);
                    IsBusy = false;
                });
            }
        }
        #endregion
        #region [Events]
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Loading runs only on NavigationMode.New. Returning to this page with Back keeps the
            // data already shown and does not register the token again.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // Neither call is awaited, so the two run overlapped. ANTTView reads Imei before
                // its first await, which is before GetToken_Imei can store a newly fetched
                // identifier.
                ANTTView();
                GetToken_Imei();
            }
        }

        #endregion
        #region [Methods]
        private async void ANTTView()
        {
            _common.ShowLoading(null);
            try
            {
                var deviceUDID = _appSetting.Imei;
                AnNinhTratTuMain antt_Result = await _connectAPI.CongAnView(deviceUDID);
                if (antt_Result != null)
                {
                    var url = _connectAPI.Url_Web;
                    // With a null list, ?.Count gives null and null > 0 is false, so a missing
                    // list is skipped rather than throwing.
                    if (antt_Result.ToiPhamLst?.Count > 0)
                    {
                        foreach (var item in antt_Result.ToiPhamLst)
                        {
                            // Server paths are relative. If Url_Web is "A" and HinhDaiDien is
                            // "/p.jpg", the result is "A/p.jpg". Each load gets a fresh result
                            // object, so the prefix is not added twice.
                            item.HinhDaiDien = url + item.HinhDaiDien; ;
                        }
                    }
                    if (antt_Result.AnNinhLst?.Count > 0)
                    {
                        foreach (var item in antt_Result.AnNinhLst)
                        {
                            item.HinhDaiDien = url + item.HinhDaiDien; ;
                        }
                    }
                    if (antt_Result.TuyenTruyenLst?.Count > 0)
                    {
                        foreach (var item in antt_Result.TuyenTruyenLst)
                        {
                            item.HinhDaiDien = url + item.HinhDaiDien; ;
                        }
                    }

                    ANTTViewHomeView = antt_Result;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            // The overlay is hidden after both success and a caught exception, because this line
            // sits outside the try.
            _common.HideLoading();
        }
        private async void GetToken_Imei()
        {
            try
            {
                // The platform token service, keyed by senderID, is called only while no token is
                // stored. After the first success, later visits reuse the saved value.
                if (string.IsNullOrEmpty(_appSetting.Token))
                {
                    string _token = await DependencyService.Get<IGetToken>().Get_Token(_connectAPI.senderID);
                    _appSetting.Token = _token;
                }
                if (string.IsNullOrEmpty(_appSetting.Imei))
                {
                    var deviceUDID = await DependencyService.Get<IDevice>().GetIdentifier();
                    _appSetting.Imei = deviceUDID;
                }

                // Registration needs both values. If either platform lookup returned empty, the
                // server call is skipped and the next fresh visit tries again.
                if (!string.IsNullOrEmpty(_appSetting.Token) && !string.IsNullOrEmpty(_appSetting.Imei))
                {
                    await _connectAPI.InsertToken(_appSetting.Imei, _appSetting.Token);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        public override void Destroy()
        {
            // Hides any overlay still shown by an unfinished ANTTView when the page is torn down.
            _common.HideLoading();
            base.Destroy();
        }
        #endregion
    }
}
