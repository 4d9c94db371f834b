/*
 * Provides the shared base for the view models: Prism property change notification, empty virtual
 * navigation and destroy hooks, and common state flags such as Title, loading indicators and the
 * shimmer. Each instance creates its own ConnectAPI, and stores the injected navigation, common
 * and settings services for subclasses. Subclasses call base.OnNavigatedTo before their own logic.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Services.ApiConnect;
using Prism.Mvvm;
using Prism.Navigation;

namespace VelvoMex.ViewModels
{
    public class ViewModelBase : BindableBase, INavigationAware, IDestructible
    {
        protected INavigationService NavigationService { get; private set; }

        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// A plain auto-property without change notification. The commands use it only as a
        /// reentrancy guard against repeated taps, not for binding.
        /// </summary>
        protected bool IsBusy { get; set; }
        protected bool IsPhanTrang { get; set; }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        private bool _isLoadingInit;
        public bool IsLoadingInit
        {
            get => _isLoadingInit;
            set => SetProperty(ref _isLoadingInit, value);
        }

        private bool _isHaveData;
        public bool IsHaveData
        {
            get => _isHaveData;
            set => SetProperty(ref _isHaveData, value);
        }

        private bool _isLoadShimmer;
        public bool IsLoadShimmer
        {
            get => _isLoadShimmer;
            set => SetProperty(ref _isLoadShimmer, value);
        }

        protected ConnectAPI _connectAPI;
        protected ICommon _common;
        protected IAppSettings _appSetting;

        public ViewModelBase(INavigationService navigationService, 
                             ICommon common, IAppSettings appSettings)
        {
            NavigationService = navigationService;
            // Created here rather than injected, so every view model holds a separate ConnectAPI
            // instance.
            _connectAPI = new ConnectAPI();
            _common = common;
            _appSetting = appSettings;
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
          
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatingTo(INavigationParameters parameters)
        {
        }

        public virtual void Destroy()
        {
        }
    }
}
