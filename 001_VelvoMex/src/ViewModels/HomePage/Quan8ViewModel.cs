/*
 * Home page view model. The constructor asks _connectAPI for module URLs, loads the slider images,
 * and chooses the butso route from the login state. GoPageCommand takes a "code,title" string:
 * with a comma, it opens WebView_All with the URL from GetLinkUrl and the title; without one, the
 * whole string is used as a relative route. For some codes it first asks for the phone permission
 * and stores the device identifier in settings as Imei, because GetLinkUrl appends that value to
 * the URL.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Dependencys;
using VelvoMex.Models;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.HomePage
{
    public class Quan8ViewModel : ViewModelBase
    {
        List<string> _dsImage;
        string _butso;
        public List<string> DSImage { get => _dsImage; set => SetProperty(ref _dsImage, value); }
        public Command GoPageCommand
        {
            get
            {
                return new Command<string>(async (prams) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    try
                    {
                        // For example, "tt,Tin tức" splits into code "tt" and title "Tin tức".
                        string[] arrayParams = prams?.Split(',');
                        if (arrayParams != null && arrayParams.Count() > 1)
                        {
                            // && binds tighter than ||, so "dghlca" goes through this step only
                            // while Imei is empty, while "dghlcp" and "dgkhlcp" always go through
                            // it. For example, "dghlcp" with Imei already set still asks for the
                            // permission and reads the identifier again.
                            if ((string.IsNullOrEmpty(_appSetting.Imei) && arrayParams[0] == "dghlca") || arrayParams[0] == "dghlcp" || arrayParams[0] == "dgkhlcp")
                            {
                                var result = await _common.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Phone, "Điện thoại");
                                // A refused permission clears IsBusy and ends the command without
                                // navigating.
                                if (!result)
                                {
                                    IsBusy = false;
                                    return;
                                }
                                // The identifier is stored before GetLinkUrl runs, so the URL
                                // built next carries it.
                                _appSetting.Imei = await DependencyService.Get<IDevice>().GetIdentifier();
                            }
                            NavigationParameters nav = new NavigationParameters();
                            nav.Add("LinkUrl", GetLinkUrl(arrayParams[0]));
                            nav.Add("Title", arrayParams[1]);
                            await NavigationService.NavigateAsync(new Uri("/WebView_All", UriKind.Relative), nav);
                        }
                        else
                        {
                            // Without a comma the string is a route, such as
                            // "/ListNotificationView". A null parameter makes new Uri throw, and
                            // the catch handles it.
                            await NavigationService.NavigateAsync(new Uri(prams, UriKind.Relative));
                        }
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                        Debugger.Break();
                        IsBusy = false;
                    }
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// Reads URLs from App.Current.Properties. A missing key throws, and GoPageCommand's catch
        /// handles it. An unknown code returns null, which is still passed to WebView_All as
        /// LinkUrl.
        /// </summary>
        private string GetLinkUrl(string loai)
        {
            switch (loai)
            {
                case "dghlcq":
                    return App.Current.Properties["URL_DGHLCQ"].ToString();
                case "dghlca":
                    return App.Current.Properties["URL_DGHLCA"].ToString() + _appSetting.Imei;
                case "dghlcp":
                    return App.Current.Properties["URL_DGHLCP"].ToString() + _appSetting.Imei;
                case "dgkhlcp":
                    return App.Current.Properties["URL_DGKHLCP"].ToString() + _appSetting.Imei;
                case "tcqh":
                    return App.Current.Properties["URL_TCQH"].ToString();
                case "tt":
                    return App.Current.Properties["URL_TTSK"].ToString();
                default:
                    return null;
            }
        }
        public Quan8ViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            _connectAPI.GetUrlModule();
            GetImageSlide();
            _common = common;
            _appSetting = appSettings;
            // The route is chosen once, at construction. A logged-in user gets "/ButSo?SoDT="
            // followed by the phone number; anyone else gets "/SoDienThoai".
            butso = _appSetting.IsLogin ? "/ButSo?SoDT=" + _appSetting.SoDienThoai : "/SoDienThoai";
        }
        /// <summary>
        /// Runs fire-and-forget from the constructor. A null result falls back to the single local
        /// image "imagedefault.png", so the slider always has an item after a call that succeeds.
        /// </summary>
        private async void GetImageSlide()
        {
            try
            {
                List<string> listImage = await _connectAPI.GetSlideImage();
                if (listImage != null)
                {
                    DSImage = listImage;
                }
                else
                {
                    DSImage = new List<string>() { "imagedefault.png" };
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        public Command GoListNotificationCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    await NavigationService.NavigateAsync(new Uri("/ListNotificationView", UriKind.Relative));
                    IsBusy = false;
                });
            }
        }
        public string butso
        {
            get { return _butso; }
            set { SetProperty(ref _butso, value); }
        }
    }
}
