using Prism.Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelvoMex.Services;
using Prism;
using Prism.Navigation;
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
        ConnectAPI _connectAPI = new ConnectAPI();

        public static EventHandler OnReceiverMessage;
        /// <summary>
        /// OpenPage reuses this to build its URIs. It stays empty until OnInitialized has set it.
        /// </summary>
        string _homePage = "";
        public static bool IsBackground = false;
        public static bool IsDonViDoVe { get; set; }
        public App() : this(null)
        {

        }

        public App(IPlatformInitializer initializer) : base(initializer) { }

        protected override async void OnInitialized()
        {
            InitializeComponent();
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
            // The leading "/" resets the navigation stack so the home page becomes the root.
            await NavigationService.NavigateAsync($"/MenuLeft/NavigationPage/{_homePage}");
        }
        
        protected override void OnStart()
        {
            base.OnStart();
            // Builds the App Center secret in its "android=...;ios=..." form and starts only the
            // Crashes service.
            AppCenter.Start("android=" + _connectAPI.androidKeyAppCenter + ";" + "ios" + "=" + _connectAPI.iosKeyAppCenter,
                  typeof(Microsoft.AppCenter.Crashes.Crashes));
            try
            {
                CrossLocalNotifications.Current.OnNotificationOpened += (sender, reponse) => {
                    if (reponse == null || reponse.Data == null) return;
                    var dataNotify = reponse.Data.ToDictionary(k => k.Key, k => k.Value.ToString());
                    if (dataNotify != null)
                        OpenPage(dataNotify);

                };
                CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) => {
                    if (p == null || p.Data == null) return;
                    var dataNotify = p.Data.ToDictionary(k => k.Key, k => k.Value.ToString());
                    OpenPage(dataNotify);
                };
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }

        }

        /// <summary>
        /// Maps a notification's "key" to a screen. A missing, empty or unrecognised key does
        /// nothing. "ID" is optional; without it the detail page opens with no ID parameter.
        /// </summary>
        private async void OpenPage(IDictionary<string,string> p)
        {
            try
            {
                if (p == null || !p.ContainsKey("key")) return;

                string key = p["key"].ToString();
                if (string.IsNullOrEmpty(key))
                {
                    return;
                }
                switch (key)
                {
                    case "VPTT":
                        NavigationParameters para = new NavigationParameters();
                        if (p.ContainsKey("ID"))
                            para.Add("ViPhamID", p["ID"].ToString());
                        // The absolute URI rebuilds the whole stack, so the detail page sits above
                        // the district home page and going back lands there.
                        await NavigationService.NavigateAsync(new Uri($"/MenuLeft/NavigationPage/{_homePage}/ChiTietPhanAnh",UriKind.Relative), para);
                        break;
                    case "DKSC":
                        NavigationParameters para1 = new NavigationParameters();
                        if (p.ContainsKey("ID"))
                            para1.Add("CongTrinhID", p["ID"].ToString());
                        await NavigationService.NavigateAsync(new Uri($"/MenuLeft/NavigationPage/{_homePage}/ChiTietDKSC",UriKind.Relative), para1);
                        break;
                    case "topic_thongbaochung":
                        await NavigationService.NavigateAsync(new Uri($"/MenuLeft/NavigationPage/{_homePage}/ListNotificationView",UriKind.Relative));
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
            // True from OnSleep until OnResume, and false at launch.
            IsBackground = true;
            base.OnSleep();
        }

        protected override void OnResume()
        {
            IsBackground = false;
            base.OnResume();
        }
    }
}
