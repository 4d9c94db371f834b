/*
 * Loads the notification list from the API each time the page is navigated to, and offers a
 * command that opens the notification settings page. OnNavigatedTo starts an async load that is
 * not awaited and replaces Notifications as a whole list. Load errors go to App Center Crashes and
 * are not shown to the user.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.Notification
{
    public class ListNotificationViewModel : ViewModelBase
    {
        private List<Notification_NoiDung> _notifications;
        public ListNotificationViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            // IsBusy gates the command, so a tap made while navigation is in progress returns at
            // once. The flag is cleared only after NavigateAsync completes.
            GoSettingCommand = new Command(async () =>
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                await NavigationService.NavigateAsync(new Uri("/SettingNotificationView", System.UriKind.Relative));
                IsBusy = false;
            });
        }
        
        #region Properties

        public List<Notification_NoiDung> Notifications
        {
            get => _notifications;
            set => SetProperty(ref _notifications, value);
        }

        public ICommand GoSettingCommand { get; set; }
        
        #endregion

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            InitListNotification();
        }

        #region Method

        /// <summary>
        /// This is async void so OnNavigatedTo can start it without awaiting. The try/catch is
        /// needed because nothing can catch an exception escaping it once OnNavigatedTo has
        /// returned.
        /// </summary>
        private async void InitListNotification()
        {
            try
            {
                Notifications = await _connectAPI.Notification_NoiDung_GetList();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        #endregion
    }
}
