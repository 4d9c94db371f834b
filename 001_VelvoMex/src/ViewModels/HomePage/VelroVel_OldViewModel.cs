/*
 * View model for the older home page. The constructor only asks _connectAPI for module URLs.
 * OnNavigatedTo does the loading: on any navigation that is not a back navigation, it loads the
 * slider images and both module lists and sizes the module grid. On a back navigation it reloads
 * the two lists only when a user has logged in since the last reload, which _firstLoad tracks.
 * GoPageCommand works like the other home page's command without the permission step, and the two
 * drag commands raise events the view subscribes to.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Prism.Navigation;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.HomePage
{
    public class VelroVel_OldViewModel : ViewModelBase
    {
        List<string> _dsImage;
        public List<string> DSImage { get => _dsImage; set => SetProperty(ref _dsImage, value); }
        private List<ArrayModulePage_Old> _listmodule;
        public List<ArrayModulePage_Old> ListModule { get => _listmodule; set => SetProperty(ref _listmodule, value); }
        double _listHeight;
        public double ListHeight { get => _listHeight; set => SetProperty(ref _listHeight, value); }
        private List<ArrayModulePage_Old> _listmoduleTK;
        public List<ArrayModulePage_Old> ListModuleTK { get => _listmoduleTK; set => SetProperty(ref _listmoduleTK, value); }
        /// <summary>
        /// These are public delegate fields set by the view. DragEndCommand and DragEndTKCommand
        /// invoke them with a null sender.
        /// </summary>
        public EventHandler DragItem, DragItemTK;
        /// <summary>
        /// _firstLoad becomes true after a logged-in back navigation reloads the lists, and false
        /// again once a back navigation finds the user logged out. This way each new login causes
        /// exactly one reload.
        /// </summary>
        bool _firstLoad = false;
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
                        string[] arrayParams = prams?.Split(',');
                        // A "code,title" string opens WebView_All; any other string is used whole
                        // as a relative route.
                        if (arrayParams != null && arrayParams.Count() > 1)
                        {
                            NavigationParameters nav = new NavigationParameters();
                            nav.Add("LinkUrl", GetLinkUrl(arrayParams[0]));
                            nav.Add("Title", arrayParams[1]);
                            await NavigationService.NavigateAsync(new Uri("/WebView_All", UriKind.Relative), nav);
                        }
                        else
                        {
                            await NavigationService.NavigateAsync(new Uri(prams, UriKind.Relative));
                        }
                    }
                    catch (Exception)
                    {
                        Debugger.Break();
                    }
                    IsBusy = false;
                });
            }
        }
        /// <summary>
        /// "dghs" and "dgcb" join a _connectAPI base URL with MaQuanHuyen or QuanID. The other
        /// codes read App.Current.Properties, where a missing key throws and the command's catch
        /// handles it. Unknown codes give null.
        /// </summary>
        private string GetLinkUrl(string loai)
        {
            switch (loai)
            {
                case "dghs":
                    return _connectAPI.Url_DanhGiaHS + _connectAPI.MaQuanHuyen;
                case "dgcb":
                    return _connectAPI.Url_DanhGiaCB + _connectAPI.QuanID;
                case "tt":
                    return App.Current.Properties["URL_TTSK"].ToString();
                case "tcqh":
                    return App.Current.Properties["URL_TCQH"].ToString();
                case "dgcbtk":
                    return App.Current.Properties["URL_DGCBTK"].ToString();
                case "vbpl":
                    return App.Current.Properties["URL_VBPL"].ToString();
                default:
                    return null;
            }
        }
        /// <summary>
        /// The command parameter is ignored; the command only signals the view through DragItem.
        /// </summary>
        public Command DragEndCommand =>
         new Command((object HorizontalListView) =>
         {
             DragItem?.Invoke(null, new EventArgs());
         });
        public VelroVel_OldViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            _connectAPI.GetUrlModule();
        }
        public Command DragEndTKCommand =>
          new Command((object HorizontalListView) =>
          {
              DragItemTK?.Invoke(null, new EventArgs());
          });
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {

                // Trace: logged in with a phone number and _firstLoad false, both lists reload and
                // _firstLoad becomes true; the next back navigation skips the reload. After a
                // logout, a back navigation resets the flag, so the next logged-in return reloads
                // again.
                if (_appSetting.IsLogin == false && _firstLoad)
                {
                    _firstLoad = false;
                }
                if (_appSetting.IsLogin && !string.IsNullOrEmpty(_appSetting.SoDienThoai) && _firstLoad == false)
                {
                    // ListHeight is not recomputed here, so it keeps the value from the last
                    // navigation that was not a back navigation.
                    ListModuleTK = await _connectAPI.GetMuduleTanKien();
                    ListModule = await _connectAPI.GetModule();
                    _firstLoad = true;
                }

            }
            else
            {
                GetImageSlide();
                ListModule = await _connectAPI.GetModule();
                ListModuleTK = await _connectAPI.GetMuduleTanKien();
                // Height is 125 per row of two modules, rounded up. For 4 modules, 4/2 = 2 rows
                // gives 250; for 5 modules, (5+1)/2 = 3 rows gives 375.
                ListHeight = 0;
                if (ListModule.Count() % 2 == 0)
                {
                    var kq = (ListModule.Count / 2) * 125;
                    ListHeight = kq;
                }
                else
                {
                    var kq = ((ListModule.Count + 1) / 2) * 125;
                    ListHeight = kq;
                }
            }
        }
        /// <summary>
        /// Runs fire-and-forget. A null result falls back to the local "imagedefault.png" so the
        /// slider is not left empty.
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
            catch (Exception)
            {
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
    }
}
