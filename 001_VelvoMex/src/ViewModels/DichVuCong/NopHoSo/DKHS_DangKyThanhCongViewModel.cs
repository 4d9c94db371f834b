/*
 * Shows the result screen after a registration. It holds the registered record passed in by
 * navigation and offers three actions: going on to rate the design unit, going back two levels, or
 * copying the record ID to the clipboard. Rating is offered only when the record arrives with a
 * Detail. Each command checks and sets the shared IsBusy flag, so taps are ignored while another
 * command is running.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Microsoft.AppCenter.Crashes;
using Plugin.Clipboard;
using Plugin.FirebasePushNotification;
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DichVuCong.NopHoSo
{
    public class DKHS_DangKyThanhCongViewModel : ViewModelBase
    {
        #region insiner
        bool _isDanhGia;
        DVC_DangKyHoSo _dangKyHoSo;
        #endregion
        #region Constructor
        public DKHS_DangKyThanhCongViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings)
            : base(navigationService, common, appSettings)
        {
            DangKyHoSo = new DVC_DangKyHoSo();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Parameters are read only on a fresh push, so coming back to this page keeps the
            // record already shown.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                if (parameters.ContainsKey("HoSo"))
                {
                    DangKyHoSo = (DVC_DangKyHoSo)parameters["HoSo"];
                    if (DangKyHoSo != null && DangKyHoSo.Detail != null)
                    {
                        // IsDanhGia starts false and is set only here, so a record without Detail
                        // keeps the rating option off.
                        IsDanhGia = true;
                    }
                }
            }
        }
        #endregion

        #region Binding
        public bool IsDanhGia
        {
            get => _isDanhGia;
            set => SetProperty(ref _isDanhGia, value);
        }

        public DVC_DangKyHoSo DangKyHoSo
        {
            get => _dangKyHoSo;
            set => SetProperty(ref _dangKyHoSo, value);
        }

        
        #endregion

        #region Command
        public ICommand GoDanhGia => new Command(async () =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            NavigationParameters parameters = new NavigationParameters();
            // The Detail object goes to the rating view model as its DVC_ChuDauTu_DVTK.
            // "../../../" is the path that page uses to leave, both after a successful rating and
            // on its own back command.
            parameters.Add("ChuDauTu_DVTK", DangKyHoSo.Detail);
            parameters.Add("GoBack", "../../../");
            await NavigationService.NavigateAsync("DanhGiaDonViDoVe", parameters);
            IsBusy = false;
        });
        public ICommand GoBack => new Command(async () =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // The relative path "../../" pops two pages at once.
            await NavigationService.NavigateAsync("../../");
            IsBusy = false;
        });

        public ICommand ClickCopyHoSo => new Command(() =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // An empty ID copies nothing and shows no toast. IsBusy is cleared before returning so
            // later taps still work.
            if (string.IsNullOrEmpty(_dangKyHoSo.HoSoID))
            {
                IsBusy = false;
                return;
            }

            CrossClipboard.Current.SetText(_dangKyHoSo.HoSoID);
            _common.Toast("Đã sao chép số hồ sơ", 3000, ToastMessageType.Info);
            IsBusy = false;
        });
        #endregion
    }
}
