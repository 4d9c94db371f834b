/*
 * Shows the details for one entry: when the page is opened with a TinNongID parameter, it fetches
 * that entry's details and exposes them through ChiTiet for binding.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models.VPTT;
using Prism.Navigation;
using System;

namespace VelvoMex.ViewModels.CuTri
{
    public class ChiTietCuTriViewModel : ViewModelBase
    {

		private App_YKCC_ChiTiet_Result _chiTiet;
		public App_YKCC_ChiTiet_Result ChiTiet
		{
			get => _chiTiet;
			set => SetProperty(ref _chiTiet, value);
		}

		public ChiTietCuTriViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }
        public async override void OnNavigatedTo(INavigationParameters parameters)
        { 
            base.OnNavigatedTo(parameters);
            // Without the key, nothing is loaded and ChiTiet stays null.
            // DanhSachYKienCuTriViewModel.GoChiTiet supplies this key when it opens the page.
            if (parameters.ContainsKey("TinNongID"))
            {
                // OnNavigatedTo is async void, so navigation finishes first and ChiTiet fills in
                // later, when the request returns.
                ChiTiet = await _connectAPI.Get_ChiTietCuTri(parameters["TinNongID"].ToString());
            }
        }


	}
}
