/*
 * Drives the side menu. It picks the home route from _connectAPI.QuanID and builds Menu, which
 * gets an extra DVDV entry when the logged-in phone number is recognised as a DonViDoVe by the
 * API. Login state is read from settings at construction and again whenever a "sendInfoUser"
 * message arrives, and each refresh rebuilds the menu. Destroy drops that subscription. The login
 * and logout commands navigate with the chosen home route, so _homePage must be set before any of
 * them runs.
 */
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using VelvoMex.Commons;
using VelvoMex.Models;
using VelvoMex.Commons.Settings;

namespace VelvoMex.ViewModels.Menuleft
{
    public class MenuLeftViewModel : ViewModelBase
    {
        /// <summary>
        /// Decides whether InitMenu adds the DVDV entry. InitDonViDoVe only ever sets it to true,
        /// and LogoutCommand sets it back to false.
        /// </summary>
        bool _isDonViDoVe;
        private ObservableCollection<MenuLeftModel> _menu;
        public ObservableCollection<MenuLeftModel> Menu { get => _menu; set => SetProperty(ref _menu, value); }
        private string _soDT;
        public string SoDT { get => _soDT; set => SetProperty(ref _soDT, value); }
        public Command ItemTappedCommand
        {
            get
            {
                // Navigates to the tapped entry's UrlPage as a relative route, without awaiting
                // and without the IsBusy guard.
                return new Command<MenuLeftModel>((item) =>
                {
                    NavigationService.NavigateAsync(new Uri(item.UrlPage, UriKind.Relative));
                });
            }
        }
        private bool _optionLogin;
        public bool OptionLogin { get => _optionLogin; set => SetProperty(ref _optionLogin, value); }
        private string _homePage = "";
        public MenuLeftViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            SoDT = _appSetting.SoDienThoai;
            IsLoginUser = _appSetting.IsLogin;
            // "785" maps to VelroVel_Old, "776" to Pribefen, and any other value to VelroVel. The
            // result is used by the menu's home entry, by login and by logout.
            if (_connectAPI.QuanID == "785")
            {
                _homePage = "VelroVel_Old";
            }
            else if (_connectAPI.QuanID == "776")
            {
                _homePage = "Pribefen";
            }
            else
            {
                _homePage = "VelroVel";
            }
            // Runs the API check on a thread-pool task so the constructor does not wait. Menu is
            // built at the end either way, so users who are not logged in still get the base
            // entries.
            System.Threading.Tasks.Task.Run(() =>
            {
                InitDonViDoVe();
            });
            // The message payload is ignored; the phone number and login flag are read again from
            // settings.
            Xamarin.Forms.MessagingCenter.Subscribe<string>(this, "sendInfoUser", (sender) =>
            {
                SoDT = _appSetting.SoDienThoai;
                IsLoginUser = _appSetting.IsLogin;
                InitDonViDoVe();
            });
            OptionLogin = _connectAPI.IsDangNhap;
        }
        public Command GoLogin
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    // For example, _homePage "VelroVel" gives
                    // "NavigationPage/VelroVel/SoDienThoai?IsNopHS=3".
                    await NavigationService.NavigateAsync(new Uri("NavigationPage/" + _homePage + "/SoDienThoai" + "?IsNopHS=3", UriKind.Relative));
                    IsBusy = false;
                });
            }
        }
        public Command LogoutCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Logout clears the phone number and login flag in settings, rebuilds the menu
                    // without the DVDV entry, and then resets navigation to the home page.
                    SoDT = null;
                    _appSetting.IsLogin = false;
                    _appSetting.SoDienThoai = null;
                    IsLoginUser = false;
                    _isDonViDoVe = false;
                    InitMenu();
                    NavigationService.NavigateAsync(new Uri("NavigationPage/" + _homePage, UriKind.Relative));
                });
            }
        }

        /// <summary>
        /// Entry order is Trang chủ, then DVDV only for a DonViDoVe user, then Thông tin ứng dụng,
        /// then Điều khoản sử dụng. A new collection is assigned, so the binding replaces the whole
        /// list.
        /// </summary>
        private void InitMenu()
        {
            ObservableCollection<MenuLeftModel> _MenuForm = new ObservableCollection<MenuLeftModel>();
            _MenuForm.Add(new MenuLeftModel()
            {
                ID = "TC",
                TenChucNang = "Trang chủ",
                Color = Color.FromHex("#2196F3"),
                Icon = "home",
                UrlPage = "NavigationPage/"+ _homePage,
            });
            if (_isDonViDoVe)
            {
                _MenuForm.Add(new MenuLeftModel()
                {
                    ID = "DVDV",
                    Color = Color.FromHex("#192a56"),
                    TenChucNang = "Danh sách Chủ đầu tư đăng ký đo vẽ",
                    Icon = "dvr",
                    UrlPage = "NavigationPage/DVDV_ListChuDauTu_DaDangKy"
                });
            }
            _MenuForm.Add(new MenuLeftModel()
            {
                ID = "GY",
                TenChucNang = "Thông tin ứng dụng",
                Color = Color.FromHex("#192a56"),
                Icon = "important_devices",
                UrlPage = "NavigationPage/ThongTinUngDung"
            });
            _MenuForm.Add(new MenuLeftModel()
            {
                ID = "DK",
                TenChucNang = "Điều khoản sử dụng",
                Color = Color.FromHex("#886aea"),
                Icon = "security",
                UrlPage = "NavigationPage/DieuKhoanSuDung"
            });
            Menu = _MenuForm;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }
        private async void InitDonViDoVe()
        {
            if (IsLoginUser)
            {
                long? result = await _connectAPI.User_NguoiDan_CheckDonViDoVe_ByUserName(_appSetting.SoDienThoai);
                // A positive result means the number belongs to a DonViDoVe; null or zero leaves
                // both flags unchanged. App.IsDonViDoVe is the value DieuKhoanDangKyViewModel
                // copies at construction.
                if (result != null && result > 0)
                {
                    App.IsDonViDoVe = true;
                    _isDonViDoVe = true;
                }
            }

            InitMenu();
        }
        private bool _isLoginUser;
        public bool IsLoginUser { get => _isLoginUser; set => SetProperty(ref _isLoginUser, value); }
        /// <summary>
        /// Unsubscribing stops MessagingCenter from calling the handler on this view model after it
        /// is destroyed.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            Xamarin.Forms.MessagingCenter.Unsubscribe<string>(this, "sendInfoUser");
        }
    }
}
