/*
 * View model with no behaviour of its own beyond what ViewModelBase supplies from the three
 * injected services.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;

namespace VelvoMex.ViewModels.ThongTinApp
{
    public class ChinhSachBaoMatViewModel:ViewModelBase
    {
        public ChinhSachBaoMatViewModel(Prism.Navigation.INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }
    }
}
