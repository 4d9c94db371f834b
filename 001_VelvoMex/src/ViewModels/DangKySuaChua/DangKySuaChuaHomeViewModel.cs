/*
 * Home screen for repair registrations. It exposes a navigation command and, when constructed,
 * makes sure a push token and a device identifier are stored in settings. It then registers that
 * pair with the API.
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


namespace VelvoMex.ViewModels.DangKySuaChua
{
    public class DangKySuaChuaHomeViewModel : ViewModelBase
    {
        public Command GoPage
        {
            get
            {
                return new Command<string>(async (value) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    // value is a relative URI; IsBusy blocks repeated taps until the navigation
                    // completes.
                    await NavigationService.NavigateAsync(new Uri(value, UriKind.Relative));
                    IsBusy = false;
                    return;
                });
            }
        }

        public DangKySuaChuaHomeViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            GetToken_Imei();
        }

        /// <summary>
        /// Each value is fetched from its platform service only when settings lack it. Registration
        /// then runs whenever both are present, so it repeats on each construction once both are
        /// stored. Because this is async void and started from the constructor, errors only reach
        /// Crashes.
        /// </summary>
        private async void GetToken_Imei()
        {
            try
            {
                if (string.IsNullOrEmpty(_appSetting.Token))
                {
                    var token = await DependencyService.Get<IGetToken>().Get_Token(_connectAPI.senderID);
                    _appSetting.Token = token;
                }

                if (string.IsNullOrEmpty(_appSetting.Imei))
                {
                    var imei = await DependencyService.Get<IDevice>().GetIdentifier();
                    _appSetting.Imei = imei;
                }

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
    }
}
