/*
 * Looks up a unit-level dossier by receipt number through _connectAPI.TraCuuHoSo_Donvi and exposes
 * it for binding. TimKiemHoSo, or a "code" parameter on back navigation, sets SoBienNhan and
 * starts TraCuuHoSo. TraCuuHoSo resets the previous result, queries with the upper-cased number,
 * and sets IsHaveData or KoTimThay. BarcodeCommand opens the BarCodeView page. Errors during the
 * lookup are sent to App Center Crashes.
 */
using Plugin.Settings.Abstractions;
using Prism.Common;
using Prism.Navigation;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using System.Diagnostics;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;

namespace VelvoMex.ViewModels.TraCuuHS
{
    public class TraCuuHoSo_DonViViewModel : ViewModelBase
    {
        public TraCuuHoSo_DonViViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {

        }

        private HoSo_DonVi_Model _tcHoSo;
        public HoSo_DonVi_Model TCHoSo
        {
            get { return _tcHoSo; }
            set
            {
                SetProperty(ref _tcHoSo, value);
            }
        }

        private string _soBienNhan;
        public string SoBienNhan
        {
            get
            {
                return _soBienNhan;
            }
            set
            {
                SetProperty(ref _soBienNhan, value);
            }
        }

        private bool _koTimThay;
        public bool KoTimThay
        {
            get
            {
                return _koTimThay;
            }
            set
            {
                SetProperty(ref _koTimThay, value);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // A lookup starts only when the page is returned to with a "code" parameter; a forward
            // navigation carrying "code" is ignored.
            if (parameters.GetNavigationMode() == NavigationMode.Back && parameters.ContainsKey("code"))
            {
                SoBienNhan = parameters["code"].ToString();
                TraCuuHoSo();
            }
        }

        public ICommand TimKiemHoSo
        {
            get
            {
                return new Command<string>((text) =>
                {
                    // IsBusy blocks a second tap while this handler runs; blank text starts no
                    // lookup.
                    if (IsBusy) return;
                    IsBusy = true;

                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        SoBienNhan = text;

                        TraCuuHoSo();
                    }

                    IsBusy = false;
                });
            }
        }

        public ICommand BarcodeCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) return;
                    IsBusy = true;

                    await NavigationService.NavigateAsync("BarCodeView", null, true, true);

                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// This method is async void, so callers do not wait for it. An exception is reported to
        /// App Center, Debugger.Break stops there under a debugger, and only IsLoading is cleared.
        /// </summary>
        private async void TraCuuHoSo()
        {
            try
            {
                IsLoadingInit = false;
                IsLoading = true;

                TCHoSo = null;
                IsHaveData = false;
                KoTimThay = false;

                var data = await _connectAPI.TraCuuHoSo_Donvi(SoBienNhan.ToUpper());

                // Because of the null-conditional, a null response and an empty hoSoMotCuaId both
                // count as not found.
                if (!string.IsNullOrEmpty(data?.hoSoMotCuaId))
                {
                    // Keeps only the text before the first space, so "A B" becomes "A"; a value
                    // with no space is kept whole, and a null ngayNhan throws into the catch
                    // below.
                    data.ngayNhan = data.ngayNhan.Split(' ').FirstOrDefault();
                    TCHoSo = data;
                    IsHaveData = true;
                }
                else
                {
                    KoTimThay = true;
                }

                IsLoading = false;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
                IsLoading = false;
            }
        }
    }
}
