/*
 * Lets the user choose which push-notification topics to receive, and persists that choice. The
 * constructor calls SettingNotificationModel.InitSettingNotification with the settings and the API
 * client. Each navigation to the page rebuilds SettingNotifications from the JSON stored in
 * NotifySettingJson, when that JSON is present. LuuCommand writes the current list back as JSON,
 * drops all Firebase topic subscriptions, then resubscribes only the items whose IsNotify is set.
 */
using System.Collections.Generic;
using System.Windows.Input;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Dependencys;
using VelvoMex.Models;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using Prism.Navigation;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.Notification
{
    class SettingNotificationViewModel : ViewModelBase
    {
        public ICommand LuuCommand { get; set; }
        
        #region Properties

        private List<SettingNotificationModel> _settingNotifications;
        public List<SettingNotificationModel> SettingNotifications
        {
            get => _settingNotifications;
            set => SetProperty(ref _settingNotifications, value);
        }

        #endregion
        
        public SettingNotificationViewModel(Prism.Navigation.INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            SettingNotificationModel.InitSettingNotification(appSettings, _connectAPI);
            
            LuuCommand = new Command(() =>
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                
                // Unsubscribing from everything first drops any topic switched off since the last
                // save. The loop below then re-adds only the enabled topics.
                CrossFirebasePushNotification.Current.UnsubscribeAll();
                
                // The JSON is stored before subscribing, and it is what InitData reloads on the
                // next visit to the page.
                appSettings.NotifySettingJson = JsonConvert.SerializeObject(_settingNotifications);
                foreach (var item in _settingNotifications)
                {
                    // Each item switched on is subscribed by KeyTopic.
                    if (item.IsNotify) DependencyService.Get<IFireBaseSubscribe>().Subscribe(item.KeyTopic);
                }

                _common.Toast("Đã cập nhật");
                IsBusy = false;
            });
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            InitData();
        }

        #region Method

        private void InitData()
        {
            var jsonDat = _appSetting.NotifySettingJson;
            // With no stored JSON, SettingNotifications keeps whatever value it already had, so
            // the list is not cleared.
            if (!string.IsNullOrEmpty(jsonDat))
            {
                SettingNotifications = JsonConvert.DeserializeObject<List<SettingNotificationModel>>(jsonDat);
            }
            
        }

        #endregion
    }
}
