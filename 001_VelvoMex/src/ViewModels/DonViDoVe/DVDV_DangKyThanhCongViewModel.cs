/*
 * Shows the result of a completed unit registration. On first arrival it takes the
 * DVC_DKDonViDoVe_Result passed under "DVDV" and fills its display date from NgayTao, and GoBack
 * leaves the screen.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DonViDoVe
{
    public class DVDV_DangKyThanhCongViewModel : ViewModelBase
    {
        public DVDV_DangKyThanhCongViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings)
               : base(navigationService, common, appSettings)
        {
            DKDonViDoVe = new DVC_DKDonViDoVe_Result();
        }

        private DVC_DKDonViDoVe_Result _dkDonViDoVe;

        public DVC_DKDonViDoVe_Result DKDonViDoVe
        {
            get { return _dkDonViDoVe; }
            set { SetProperty(ref _dkDonViDoVe, value); }
        }

        #region ==== OnNavigatedTo ====
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // This runs only on NavigationMode.New, so returning to this page keeps the result as
            // already formatted.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                DKDonViDoVe = (DVC_DKDonViDoVe_Result)parameters["DVDV"];
                DKDonViDoVe.NgayTaoStr = _common.DateTimeToString(DKDonViDoVe.NgayTao);
            }
        }
        #endregion

        #region ==== Trở về ====
        public ICommand GoBack
        {
            get
            {
                return new Command(async () =>
                {

                    if (IsBusy)
                        return;
                    IsBusy = true;
                    // Each "../" pops one page, so this relative URI removes four pages from the
                    // stack in one navigation.
                    await NavigationService.NavigateAsync("../../../../");
                    IsBusy = false;
                });
            }
        }
        #endregion
    }
}
