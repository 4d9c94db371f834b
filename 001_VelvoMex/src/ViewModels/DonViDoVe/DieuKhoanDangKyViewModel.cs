/*
 * Loads the registration terms text for the DonViDoVe flow and offers a command that opens the
 * unit registration page. The constructor copies App.IsDonViDoVe into IsDonViDoVe first, because
 * InitData passes that flag to the API call. InitData then stores the returned text in
 * DieuKhoanText for binding. A reply shorter than 50 characters is treated as a notice rather than
 * terms: its tags are stripped, it is shown in an alert, and the page navigates back.
 */
using System;
using System.Windows.Input;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using Prism.Navigation;
using Xamarin.Forms;
using System.Text.RegularExpressions;

namespace VelvoMex.ViewModels.DonViDoVe
{
    public class DieuKhoanDangKyViewModel : ViewModelBase
    {
        private string _dieuKhoanText;
        public string DieuKhoanText { get => _dieuKhoanText; set => SetProperty(ref _dieuKhoanText, value); }

        bool _isDonViDoVe;
        public bool IsDonViDoVe { get => _isDonViDoVe; set => SetProperty(ref _isDonViDoVe, value); }
        public DieuKhoanDangKyViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            IsDonViDoVe = App.IsDonViDoVe;
            InitData();
        }

        public ICommand GoDangKyDonVi
        {
            get
            {
                return new Command(async () =>
                {
                    // IsBusy blocks a second tap from starting another navigation while the first
                    // is still awaited.
                    if (IsBusy) return;
                    IsBusy = true;
                    await NavigationService.NavigateAsync(new Uri("/DVDV_DangKyDonVi", UriKind.Relative));
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// This is async void, so the constructor returns before the text arrives, and
        /// IsLoadingInit stays true until the API call has completed.
        /// </summary>
        private async void InitData()
        {
            IsLoadingInit = true;
            string dieukhoan = (await _connectAPI.DVC_DieuKhoanDangKy_DVDV(IsDonViDoVe));
            if (dieukhoan != null)
            {
                DieuKhoanText = dieukhoan;
                // Under 50 characters counts as a notice. For example, a 30-character reply
                // "<p>...</p>" is shown in the alert without its tags. The lazy pattern "<.*?>"
                // removes each tag on its own instead of everything from the first "<" to the last
                // ">".
                if (DieuKhoanText.Length < 50)
                {
                    await App.Current.MainPage.DisplayAlert("", Regex.Replace(DieuKhoanText, "<.*?>", string.Empty) , "Tắt");
                    await NavigationService.GoBackAsync(null, false);
                }
            }
            IsLoadingInit = false;
        }
    }
}
