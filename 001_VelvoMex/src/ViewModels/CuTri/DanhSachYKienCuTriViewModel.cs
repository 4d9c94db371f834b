/*
 * Lists submitted entries for this device and links to their details. Every time the page is
 * shown, InitData makes sure a device identifier is stored in settings, then requests the list
 * with it. The result goes to DanhSachYKienCuTri, and IsLoadingInit and IsHaveData track the
 * request. Tapping an item passes its TinNongID to the ChiTietCuTri page.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models.VPTT;
using VelvoMex.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.CuTri
{
    public class DanhSachYKienCuTriViewModel : ViewModelBase
    {
        private List<Item_DanhSachYKienCuTri> _danhSachYKienCuTri;

        public DanhSachYKienCuTriViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {

        }
        /// <summary>
        /// The list is reloaded on every visit, not only the first, so returning to the page
        /// refreshes it.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            InitData();
        }

        public List<Item_DanhSachYKienCuTri> DanhSachYKienCuTri { get => _danhSachYKienCuTri; set => SetProperty(ref _danhSachYKienCuTri, value); }
        /// <summary>
        /// The leading slash makes this an absolute Prism navigation, which replaces the navigation
        /// stack with YKienCuTri. The expression body builds a new Command on each read.
        /// </summary>
        public Command GoHomeCommand => new Command(async () =>
        {
            await NavigationService.NavigateAsync(new Uri("/YKienCuTri", UriKind.Relative));
        });
        public async void InitData()
        {
            IsLoadingInit = true;
            // The identifier is fetched only once and cached in _appSetting.Imei, so every later
            // request reuses the stored value.
            if (String.IsNullOrEmpty(_appSetting.Imei))
                _appSetting.Imei = await DependencyService.Get<Dependencys.IDevice>().GetIdentifier();
            // The fixed string arguments are passed as they are. A null result sets IsHaveData
            // false and keeps any list from an earlier load.
            var result = await _connectAPI.GetDanhSachYKienCuTri(_appSetting.Imei, "1", "1000");
            if (result != null)
            {
                DanhSachYKienCuTri = result;
                IsHaveData = true;
            }
            else
            {
                IsHaveData = false;
            }
            IsLoadingInit = false;
        }

        /// <summary>
        /// The key name must match the one that ChiTietCuTriViewModel checks in OnNavigatedTo.
        /// </summary>
        public Command GoChiTiet => new Command<Item_DanhSachYKienCuTri>(async (obj) =>
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("TinNongID", obj.TinNongID);
            await NavigationService.NavigateAsync(new Uri("/ChiTietCuTri", UriKind.Relative), parameters); 
        });
    }
}
