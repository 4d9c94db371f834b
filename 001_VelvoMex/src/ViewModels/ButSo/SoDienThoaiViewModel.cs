/*
 * Handles phone-number login with a one-time code. GetCodeCommand asks the server to send a code
 * and then opens MaXacThuc, passing SoDT and IsNopHS. OnNavigatedTo reads those same two keys.
 * DongY checks the entered code, marks the user logged in and stores the number, loads the module
 * list, registers the push token and broadcasts "sendInfoUser". It then routes according to
 * _isNopHS.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Dependencys;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Diagnostics;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.ButSo
{
    public class SoDienThoaiViewModel : ViewModelBase
    {
        private string _soDienThoai;
        private string _codeXacThuc;
        /// <summary>
        /// Routing key copied from the "IsNopHS" parameter. Values "1", "2" and "3" choose a
        /// specific destination; any other value, including null, goes to ButSo.
        /// </summary>
        private string _isNopHS;
        public string SoDienThoai
        {
            get { return _soDienThoai; }
            set { SetProperty(ref _soDienThoai, value); }
        }
        
        public string CodeXacThuc
        {
            get { return _codeXacThuc; }
            set { SetProperty(ref _codeXacThuc, value); }
        }

        public SoDienThoaiViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }
        public Command DongY
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    _common.ShowLoading(null);
                    // A code that is empty or whitespace only skips verification. The overlay is
                    // then hidden and nothing else happens.
                    if (!string.IsNullOrEmpty(CodeXacThuc) && !string.IsNullOrWhiteSpace(CodeXacThuc))
                    {
                        bool _checkCode = await _connectAPI.CheckCode_XacThuc(SoDienThoai, CodeXacThuc);
                        if (_checkCode)
                        {
                            _appSetting.IsLogin = true;
                            _appSetting.SoDienThoai = SoDienThoai;
                            // GetModuleShow is awaited before navigation. GetToken is not awaited,
                            // so token registration can still be running after the page changes.
                            await _connectAPI.GetModuleShow();
                            GetToken();
                            // Sender is the string "DoiThongTin" and the message name is
                            // "sendInfoUser". A subscriber must use Subscribe<string> with that
                            // message name to receive it.
                            MessagingCenter.Send<String>("DoiThongTin", "sendInfoUser");
                            switch (_isNopHS)
                            {
                                case "1":
                                    {
                                        // In a Prism relative URI, each "../" removes one page
                                        // from the stack before the target is pushed, so two pages
                                        // are replaced here.
                                        await NavigationService.NavigateAsync("../../DKHS_TabMain");
                                        break;
                                    }
                                case "2":
                                    {
                                        await NavigationService.NavigateAsync("../../DieuKhoanDangKy");
                                        break;
                                    }
                                case "3":
                                    {
                                        await NavigationService.GoBackToRootAsync();
                                        break;
                                    }
                                default:
                                    {
                                        // The number goes as a query parameter that ButSoViewModel
                                        // reads under "SoDT". For example, "0900" gives
                                        // "../../ButSo?SoDT=0900".
                                        await NavigationService.NavigateAsync("../../ButSo?SoDT=" + SoDienThoai);
                                        break;
                                    }
                            }


                        }
                        else
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, "Vui lòng kiểm tra lại mã xác thực hoặc đường truyền internet", "Tắt");
                    }

                    _common.HideLoading();
                    IsBusy = false;
                });
            }
        }
        public Command GetCodeCommand
        {
            get
            {
                return new Command(
                    async () =>
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;
                        try
                        {
                            _common.ShowLoading(null);
                            IsLoading = true;                            
                            // Only the phone number is sent; the other two arguments are null. A
                            // false result covers both a rejected number and a failed request,
                            // which is why one alert names both causes.
                            bool _isSendOTP = await _connectAPI.GuiMaXacThuc(SoDienThoai, null, null);
                            if (_isSendOTP)
                            {
                                NavigationParameters nvPm = new NavigationParameters();
                                nvPm.Add("SoDT", SoDienThoai);
                                nvPm.Add("IsNopHS", _isNopHS);
                                await NavigationService.NavigateAsync(new Uri("/MaXacThuc", UriKind.Relative), nvPm);
                            }
                            else
                                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, "Vui lòng kiểm tra số điện thoại hoặc đường truyền internet", "Tắt");

                            IsLoading = false;
                            _common.HideLoading();
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                            // The catch clears IsLoading and the overlay itself, because the
                            // cleanup at the end of the try is skipped when an exception is
                            // thrown.
                            IsLoading = false;
                            _common.HideLoading();
                            Debugger.Break();
                        }

                        IsBusy = false;
                    });
            }
        }

        #region[Events]

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("SoDT"))
                this.SoDienThoai = parameters["SoDT"].ToString();
            if (parameters.ContainsKey("IsNopHS"))
                _isNopHS = parameters["IsNopHS"]?.ToString();
        }

        #endregion

        #region[Method]
        private async void GetToken()
        {
            try
            {
                // Asks the platform for a token only when none is stored yet.
                if (string.IsNullOrEmpty(_appSetting.Token))
                {
                    string _token = await DependencyService.Get<IGetToken>().Get_Token(_connectAPI.senderID);
                    _appSetting.Token = _token;
                }

                if (!string.IsNullOrEmpty(_appSetting.Token) && !string.IsNullOrEmpty(_appSetting.SoDienThoai))
                {
                    // This page registers the token under the phone number, whereas
                    // ANTTHomeViewModel registers it under Imei.
                    await _connectAPI.InsertToken(_appSetting.SoDienThoai, _appSetting.Token);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        public override void Destroy()
        {
            base.Destroy();
        }
        #endregion
    }
}
