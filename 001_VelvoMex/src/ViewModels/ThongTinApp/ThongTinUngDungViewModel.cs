/*
 * Shows the installed app version and offers two commands. One navigates to the GopY page. The
 * other passes a fixed absolute URI to Device.OpenUri, which lets the platform open it outside the
 * app. Each command getter returns a new Command every time it is read.
 */
using System;
using System.Windows.Input;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.ThongTinApp
{
    class ThongTinUngDungViewModel : ViewModelBase
    {
        public ThongTinUngDungViewModel(Prism.Navigation.INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }

        /// <summary>
        /// Xamarin.Essentials AppInfo.VersionString is the platform's user-facing version string,
        /// read once when the view model is constructed.
        /// </summary>
        public string Version { get; set; } = Xamarin.Essentials.AppInfo.VersionString;

        public ICommand GoGopYPage
        {
            get
            {
                return new Command(async () =>
                {
                    await NavigationService.NavigateAsync(new Uri("/GopY", System.UriKind.Relative));
                });
            }
        }

        public ICommand OpenWebsiteGalroNex
        {
            get
            {
                return new Command(() =>
                {
                    Device.OpenUri(new Uri("http://vendor-site.example/"));
                });
            }
        }
    }
}
