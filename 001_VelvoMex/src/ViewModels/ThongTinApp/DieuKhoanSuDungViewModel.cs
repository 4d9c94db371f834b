/*
 * Backs a page whose only action, GoToPage, navigates to the ChinhSachBaoMat page by relative URI.
 * The getter builds a new Command each time it is read.
 */
using System;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.ThongTinApp
{
    class DieuKhoanSuDungViewModel : ViewModelBase
    {
        public DieuKhoanSuDungViewModel(Prism.Navigation.INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }

        public Command GoToPage
        {
            get
            {
                return new Command(async () =>
                {
                    await NavigationService.NavigateAsync(new Uri("/ChinhSachBaoMat", System.UriKind.Relative));
                });
            }
        }
    }
}
