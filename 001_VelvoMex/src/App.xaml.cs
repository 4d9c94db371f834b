/*
 * Boots a Prism app on Xamarin.Forms. It registers the services and navigable pages, then reads
 * the district ID from a ConnectAPI instance to pick a home page, which it shows under the side
 * menu. On start it launches App Center crash reporting and subscribes to opened events from both
 * local and Firebase notifications. Both handlers turn the notification data into a string
 * dictionary and pass it to OpenPage. OpenPage reads the "key" entry and rebuilds the stack with a
 * detail or list page above the home page chosen earlier. OnSleep and OnResume keep the static
 * IsBackground flag in step with the app lifecycle.
 */
using Prism.Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelvoMex.Services;
using Prism;
using Prism.Navigation;
using Prism.Ioc;
using System.Linq;
using Microsoft.AppCenter;
using PushNotifyLocal.Plugin;
using PushNotifyLocal.Plugin.Abstractions;
using Plugin.FirebasePushNotification;
using System.Collections.Generic;
using System.Diagnostics;
using VelvoMex.Models;
using VelvoMex.Services.ApiConnect;
using System;
using Microsoft.AppCenter.Crashes;

namespace VelvoMex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Supplies the district ID that picks the home page and the App Center keys used in
        /// OnStart. The same instance is also passed to the notification settings initializer.
        /// </summary>
        ConnectAPI _connectAPI = new ConnectAPI();

        public static EventHandler OnReceiverMessage;
        /// <summary>
        /// Route segment of the district home page. OnInitialized sets it before its first await,
        /// and OpenPage reuses it so notification deep links sit above the same home page.
        /// </summary>
        string _homePage = "";
        /// <summary>
        /// Static so any code can read it as App.IsBackground. It is true only between OnSleep and
        /// the next OnResume.
        /// </summary>
        public static bool IsBackground = false;
        public static bool IsDonViDoVe { get; set; }
        /// <summary>
        /// Chains to the initializer overload with null, so no platform initializer adds
        /// registrations.
        /// </summary>
        public App() : this(null)
        {

        }

        public App(IPlatformInitializer initializer) : base(initializer) { }

        /// <summary>
        /// InitializeComponent runs first so the XAML resources are loaded before the first page is
        /// built.
        /// </summary>
        protected override async void OnInitialized()
        {
            InitializeComponent();
            // Gets the same ConnectAPI whose QuanID is read just below.
            SettingNotificationModel.InitSettingNotification(new Commons.Settings.AppSettings(), _connectAPI);
            // Any district ID other than these two, including an unset one, falls back to
            // "VelroVel".
            if(_connectAPI.QuanID == "785")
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
            // The absolute path replaces the whole stack: MenuLeft as root, a NavigationPage
            // inside it, then the home page. For example, QuanID "776" gives
            // "/MenuLeft/NavigationPage/Pribefen".
            await NavigationService.NavigateAsync($"/MenuLeft/NavigationPage/{_homePage}");
        }
        
        /// <summary>
        /// Pages registered without a view model type rely on Prism's naming convention to find
        /// one. Pages given a string are reached by that string instead of their class name.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<Commons.ICommon, Commons.Common>();
            containerRegistry.Register<Commons.Settings.IAppSettings, Commons.Settings.AppSettings>();
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<Views.MenuLeft.MenuLeft, ViewModels.Menuleft.MenuLeftViewModel>();
            // VelroVel and Pribefen are paired with explicitly named view models, while
            // VelroVel_Old uses the convention.
            containerRegistry.RegisterForNavigation<Views.HomePage.VelroVel, ViewModels.MainPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.HomePage.VelroVel_Old>();
            containerRegistry.RegisterForNavigation<Views.HomePage.Pribefen, ViewModels.HomePage.Quan8ViewModel>();
            containerRegistry.RegisterForNavigation<Views.Notification.ListNotificationView>();
            containerRegistry.RegisterForNavigation<Views.Notification.SettingNotificationView>();
            containerRegistry.RegisterForNavigation<Views.ButSo.SoDienThoai>();
            // MaXacThuc shares SoDienThoaiViewModel, while SoDienThoai itself is registered
            // without an explicit view model.
            containerRegistry.RegisterForNavigation<Views.ButSo.MaXacThuc, ViewModels.ButSo.SoDienThoaiViewModel>();
            containerRegistry.RegisterForNavigation<Views.ButSo.ButSo>();
            containerRegistry.RegisterForNavigation<Views.VPTT.ViPhamHome>();
            containerRegistry.RegisterForNavigation<Views.VPTT.BaoCaoViPham.LoaiViPham>();
            containerRegistry.RegisterForNavigation<Views.VPTT.BaoCaoViPham.ViPhamTratTu>();
            containerRegistry.RegisterForNavigation<Views.VPTT.BaoCaoViPham.PhanAnhHoSo>();
            containerRegistry.RegisterForNavigation<Views.VPTT.TraCuu.ViPhamDaGui>();
            containerRegistry.RegisterForNavigation<Views.VPTT.TraCuu.TraCuuViPham>();
            containerRegistry.RegisterForNavigation<Views.VPTT.TraCuu.ChiTietPhanAnh>();
            containerRegistry.RegisterForNavigation<Views.VPTT.TraCuu.ChiTietViPham>();
            containerRegistry.RegisterForNavigation<Views.DangKySuaChua.DangKySuaChuaHomeView>();
            // Registered under "AddDangKySuaChua", so navigation must use that key rather than the
            // class name.
            containerRegistry.RegisterForNavigation<Views.DangKySuaChua.AddDangKySuaChuaView>("AddDangKySuaChua");
            containerRegistry.RegisterForNavigation<Views.DangKySuaChua.TraCuuDKSCView>("TraCuuDKSC");
            containerRegistry.RegisterForNavigation<Views.DangKySuaChua.TraCuuDKSC.ChiTietDKSC>();
            containerRegistry.RegisterForNavigation<Views.DangKySuaChua.TraCuuDKSC.EditTT_DKSC, ViewModels.DangKySuaChua.TraCuuDKSC.Edit_DKSCViewModel>();
            containerRegistry.RegisterForNavigation<Views.DichVuCong.NopHoSo.DKHS_TabMain>();
            containerRegistry.RegisterForNavigation<Views.DichVuCong.NopHoSo.DangKyHoSo>();
            containerRegistry.RegisterForNavigation<Views.DichVuCong.NopHoSo.DKHS_DangKyThanhCong>();
            containerRegistry.RegisterForNavigation<Views.DichVuCong.NopHoSo.DanhGiaDonViDoVe>();
            containerRegistry.RegisterForNavigation<Views.DichVuCong.NopHoSo.HoSo_ChiTietDaNop>();
            containerRegistry.RegisterForNavigation<Views.DichVuCong.NopHoSo.DanhSachLinhVuc>();
            containerRegistry.RegisterForNavigation<Views.Modal.ThanhPhanHSModal>();
            containerRegistry.RegisterForNavigation<Views.DichVuCong.ListLinhVuc>();
            containerRegistry.RegisterForNavigation<Views.DichVuCong.ListThuTuc>();
            containerRegistry.RegisterForNavigation<Views.WebView.WebView_All>();
            containerRegistry.RegisterForNavigation<Views.DonViDoVe.DieuKhoanDangKy>();
            containerRegistry.RegisterForNavigation<Views.DonViDoVe.DVDV_DangKyDonVi>();
            containerRegistry.RegisterForNavigation<Views.DonViDoVe.DVDV_List>();
            containerRegistry.RegisterForNavigation<Views.DonViDoVe.DVDV_DangKyBanVe>();
            containerRegistry.RegisterForNavigation<Views.DonViDoVe.DVDV_DangKyThanhCong>();
            containerRegistry.RegisterForNavigation<Views.DonViDoVe.DVDV_ListChuDauTu_DaDangKy>();
            containerRegistry.RegisterForNavigation<Views.ANTT.ANTTHome>();
            containerRegistry.RegisterForNavigation<Views.ANTT.TruyNa.TruyNa_ChiTiet, ViewModels.ANTT.TruyNa_ChiTietViewModel>();
            containerRegistry.RegisterForNavigation<Views.ANTT.TruyNa.BaoTin>();
            containerRegistry.RegisterForNavigation<Views.ANTT.TruyNa.TruyNa_List>();
            containerRegistry.RegisterForNavigation<Views.ANTT.TuyenTruyen.TuyenTruyen_ChiTiet>();
            containerRegistry.RegisterForNavigation<Views.ANTT.TuyenTruyen.TuyenTruyen_List>();
            containerRegistry.RegisterForNavigation<Views.ThuTucHanhChinh.DanhSachThuTuc>();
            containerRegistry.RegisterForNavigation<Views.ThuTucHanhChinh.ChiTietThuTuc>();
            containerRegistry.RegisterForNavigation<Views.TinTuc.TinTuc_ListView>();
            containerRegistry.RegisterForNavigation<Views.TinTuc.FilterTinTucView>("FilterTinTuc");
            containerRegistry.RegisterForNavigation<Views.CuTri.DanhSachYKienCuTri>();
            containerRegistry.RegisterForNavigation<Views.CuTri.YKienCuTri>();
            containerRegistry.RegisterForNavigation<Views.CuTri.ChiTietCuTri>();
            containerRegistry.RegisterForNavigation<Views.TraCuuHS.TraCuuHoSo>();
            containerRegistry.RegisterForNavigation<Views.TraCuuHS.TraCuuHoSo_DonVi>();
            // The scanner page lives in the Services namespace but is registered for navigation
            // like the views.
            containerRegistry.RegisterForNavigation<Services.BarcodeScannerXF.BarCodeView, Services.BarcodeScannerXF.BarCodeViewViewModel>();
            containerRegistry.RegisterForNavigation<Views.ExtendPage.ViewMedia>();
            containerRegistry.RegisterForNavigation<Views.ExtendPage.ViewMediaView>("Modal_ViewMedia");
            containerRegistry.RegisterForNavigation<Views.ThongTinApp.ThongTinUngDung>();
            containerRegistry.RegisterForNavigation<Views.ThongTinApp.GopY>();
            containerRegistry.RegisterForNavigation<Views.ThongTinApp.DieuKhoanSuDung>();
            containerRegistry.RegisterForNavigation<Views.ThongTinApp.ChinhSachBaoMat>();
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The "android=...;ios=..." secret form lets one call serve both platforms. Only the
            // Crashes service is started, and the TrackError calls in this class report through
            // it.
            AppCenter.Start("android=" + _connectAPI.androidKeyAppCenter + ";" + "ios" + "=" + _connectAPI.iosKeyAppCenter,
                  typeof(Microsoft.AppCenter.Crashes.Crashes));
            // The try guards only the subscriptions. Exceptions thrown later inside the handlers
            // run outside it.
            try
            {
                CrossLocalNotifications.Current.OnNotificationOpened += (sender, reponse) => {
                    if (reponse == null || reponse.Data == null) return;
                    // Each data value is converted with ToString, so OpenPage only ever sees
                    // strings.
                    var dataNotify = reponse.Data.ToDictionary(k => k.Key, k => k.Value.ToString());
                    if (dataNotify != null)
                        OpenPage(dataNotify);

                };
                // Firebase notifications go through the same path as local ones, so both payload
                // kinds share one key scheme.
                CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) => {
                    if (p == null || p.Data == null) return;
                    var dataNotify = p.Data.ToDictionary(k => k.Key, k => k.Value.ToString());
                    OpenPage(dataNotify);
                };
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // After the error is logged, execution breaks into an attached debugger.
                Debugger.Break();
            }

        }

        /// <summary>
        /// async void, so the subscribers fire and forget it. The try here catches both lookup
        /// errors and navigation failures.
        /// </summary>
        private async void OpenPage(IDictionary<string,string> p)
        {
            try
            {
                // A payload without a "key" entry is ignored rather than opening any page.
                if (p == null || !p.ContainsKey("key")) return;

                string key = p["key"].ToString();
                if (string.IsNullOrEmpty(key))
                {
                    return;
                }
                // For example, {"key":"DKSC","ID":"12"} with home page VelroVel navigates to
                // "/MenuLeft/NavigationPage/VelroVel/ChiTietDKSC" with CongTrinhID "12". Keys
                // other than the three cases do nothing.
                switch (key)
                {
                    case "VPTT":
                        NavigationParameters para = new NavigationParameters();
                        // ID is optional. Without it the detail page is opened with no ViPhamID
                        // parameter.
                        if (p.ContainsKey("ID"))
                            para.Add("ViPhamID", p["ID"].ToString());
                        // The leading "/" rebuilds the whole stack, so the detail page sits above
                        // the district home page and going back lands there.
                        await NavigationService.NavigateAsync($"/MenuLeft/NavigationPage/{_homePage}/ChiTietPhanAnh", para);
                        break;
                    case "DKSC":
                        NavigationParameters para1 = new NavigationParameters();
                        // The notification's ID is passed on under the name CongTrinhID, which the
                        // repair detail page receives.
                        if (p.ContainsKey("ID"))
                            para1.Add("CongTrinhID", p["ID"].ToString());
                        await NavigationService.NavigateAsync($"/MenuLeft/NavigationPage/{_homePage}/ChiTietDKSC", para1);
                        break;
                    case "topic_thongbaochung":
                        // The general broadcast topic opens the notification list without
                        // parameters.
                        await NavigationService.NavigateAsync($"/MenuLeft/NavigationPage/{_homePage}/ListNotificationView");
                        break;

                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }

        protected override void OnSleep()
        {
            // Set before the base call, so the flag already reads true while the app goes to the
            // background.
            IsBackground = true;
            base.OnSleep();
        }

        protected override void OnResume()
        {
            // Cleared on resume, so code checking App.IsBackground treats the app as in the
            // foreground again.
            IsBackground = false;
            base.OnResume();
        }
    }
}
