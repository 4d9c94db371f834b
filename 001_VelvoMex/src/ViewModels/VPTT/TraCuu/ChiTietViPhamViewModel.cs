/*
 * Shows one violation record loaded from the API, lets the user like or unlike it, and opens the
 * media viewer for its images or attached files. On forward navigation, OnNavigatedTo reads
 * "ViPhamID" and starts an async load. The load prefixes the record's relative URLs with the web
 * base URL, copies its like state and count into their own properties, and publishes it as
 * ChitietVP. The two media commands and the like command share IsBusy, so a tap made while one of
 * them is running is ignored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using Prism.Navigation;
using VelvoMex.Commons;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Prism.Common;
using VelvoMex.Commons.Settings;

namespace VelvoMex.ViewModels.VPTT.TraCuu
{
    public class ChiTietViPhamViewModel : ViewModelBase
    {
        bool _isPAHS;
        bool _isLikeViPham;
        /// <summary>
        /// Held apart from ChitietVP so that a like response can update the count without reloading
        /// the record.
        /// </summary>
        int? _intSoLuontLike;
        Models.VPTT.ViPhamDetail _chitietVP;

        public ChiTietViPhamViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            IsLoadShimmer = true;
        }

        public bool IsPAHS
        {
            get => _isPAHS;
            set => SetProperty(ref _isPAHS, value);
        }

        public bool IsLikeViPham
        {
            get => _isLikeViPham;
            set => SetProperty(ref _isLikeViPham, value);
        }

        public int? IntSoLuontLike
        {
            get => _intSoLuontLike;
            set => SetProperty(ref _intSoLuontLike, value);
        }

        /// <summary>
        /// Builds the viewer list from URL1, URL2 and URL3 in that order, skipping empty ones, so
        /// URL1 and URL3 alone give a two-entry list. The "Vitri" value read from the command
        /// parameter is passed on as the start position.
        /// </summary>
        public ICommand XemMediaCommand => new Command(async (url) =>
        {
            try
            {
                if (IsBusy == true) return;
                IsBusy = true;

                NavigationParameters xParams = new NavigationParameters();
                int? viTri = (int?)_common.GetValObjDy(url, "Vitri");

                List<string> arr = new List<string>();

                if (!string.IsNullOrEmpty(ChitietVP?.URL1))
                {
                    arr.Add(ChitietVP?.URL1);
                }

                if (!string.IsNullOrEmpty(ChitietVP?.URL2))
                {
                    arr.Add(ChitietVP?.URL2);
                }

                if (!string.IsNullOrEmpty(ChitietVP?.URL3))
                {
                    arr.Add(ChitietVP?.URL3);
                }

                xParams.Add("ImgURL", arr);
                xParams.Add("Loai", "Link");

                xParams.Add("Pos", viTri);
                await NavigationService.NavigateAsync("ViewMedia", xParams);

                // The catch block also clears IsBusy, so a failed navigation does not leave every
                // command blocked.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                IsBusy = false;
                Debugger.Break();
            }

        });

        public ICommand XemTapTin => new Command<string>(async (tep) =>
        {
            if (IsBusy == true) return;
            IsBusy = true;

            NavigationParameters xParams = new NavigationParameters();

            List<string> arr = new List<string>();

            if (!string.IsNullOrEmpty(tep))
            {
                foreach (var item in tep.Split('@'))
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        arr.Add($"{_connectAPI.Url_Web}{item}");
                    }
                }
            }
            xParams.Add("ImgURL", arr);
            xParams.Add("Pos", 0);
            await NavigationService.NavigateAsync("ViewMedia", xParams);
            IsBusy = false;
        });

        public Command LikeCommand => new Command(async () =>
        {
            if(IsBusy == false)
            {
                IsBusy = true;
                // Sends the opposite of the current like state. The displayed state and count are
                // then taken from the server's reply rather than toggled locally, and a null reply
                // leaves both unchanged.
                var result = await _connectAPI.ViPham_Like_UnLike(ChitietVP?.ViPhamID.ToString(), _appSetting.Imei, !_isLikeViPham);
                if (result != null)
                {
                    IsLikeViPham = result.isLike;
                    IntSoLuontLike = result.intLike;
                }
                IsBusy = false;
            }
        });


        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Returning from ViewMedia keeps the record already loaded instead of fetching it
            // again.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                return;
            }


            if (parameters.ContainsKey("ViPhamID"))
            {
                GetChiTietVP(parameters["ViPhamID"].ToString());
            }

            // This value is applied at once, but a successful load later replaces it with LoaiPA
            // == 3.
            if (parameters.ContainsKey("IsPAHS"))
            {
                IsPAHS = (bool)parameters["IsPAHS"];
            }
        }


        public Models.VPTT.ViPhamDetail ChitietVP
        {
            get => _chitietVP;
            set => SetProperty(ref _chitietVP, value);
        }

        /// <summary>
        /// Because this is async void, errors cannot reach the caller; they are caught and written
        /// to the console. On an error or a null result, the shimmer stays on.
        /// </summary>
        async void GetChiTietVP(string viphamID)
        {
            try
            {
                var chitiet = await _connectAPI.ChiTietViPham(viphamID, null, _appSetting.Imei);

                if (chitiet != null)
                {
                    // The prefix is applied to the model before it is assigned, so bindings and
                    // XemMediaCommand see only absolute URLs.
                    if (!string.IsNullOrEmpty(chitiet.URL1))
                    {
                        chitiet.URL1 = _connectAPI.Url_Web + chitiet.URL1;
                    }

                    if (!string.IsNullOrEmpty(chitiet.URL2))
                    {
                        chitiet.URL2 = _connectAPI.Url_Web + chitiet.URL2;
                    }

                    if (!string.IsNullOrEmpty(chitiet.URL3))
                    {
                        chitiet.URL3 = _connectAPI.Url_Web + chitiet.URL3;
                    }

                    IsLikeViPham = chitiet.IsLike;
                    IntSoLuontLike = chitiet.SoLuotLike;
                    IsPAHS = chitiet.LoaiPA == 3;

                    ChitietVP = chitiet;

                    IsLoadShimmer = false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            // Removes the "TepTinCT" subscription held for this instance when the page is torn
            // down.
            MessagingCenter.Unsubscribe<string, string>(this, "TepTinCT");
        }
    }
}
