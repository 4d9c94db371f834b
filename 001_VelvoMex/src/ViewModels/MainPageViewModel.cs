/*
 * Backs the home screen: a grid of modules, an image slide list and a list height computed from
 * the module count. Each forward navigation loads modules and slide images from the
 * Application.Current.Properties cache ("LocalModule", "LocalImage") and then, if the internet
 * check passes, refreshes both from the API. Back navigation only reloads cached modules, once
 * after a login, tracked by _firstLoad. Module taps go either to the shared web view page or
 * straight to the module's own relative URL. The constructor wipes every persisted property once,
 * gated by the AppUpdated_V1 setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Newtonsoft.Json;
using Prism.Common;
using Prism.Navigation;
using Xamarin.Forms;

namespace VelvoMex.ViewModels
{
    public class MainPageViewModel : ViewModelBase
    {
        private bool _isInternet;
        /// <summary>
        /// Starts false. A back navigation while logged in with a phone number reloads the cached
        /// modules and sets it true, so later back navigations skip the reload. A back navigation
        /// while logged out resets it, so the next logged-in return reloads again.
        /// </summary>
        private bool _firstLoad;

        public bool IsInternet
        {
            get => _isInternet;
            set => SetProperty(ref _isInternet, value);
        }

        private List<String> _dsImage;
        public List<String> DSImage
        {
            get => _dsImage;
            set => SetProperty(ref _dsImage, value);
        }

        private List<ArrayModulePage> _listmodule;
        public List<ArrayModulePage> ListModule
        {
            get => _listmodule;
            set => SetProperty(ref _listmodule, value);
        }

        private List<ArrayModulePage> _listmoduleTK;
        public List<ArrayModulePage> ListModuleTK
        {
            get => _listmoduleTK;
            set => SetProperty(ref _listmoduleTK, value);
        }

        private double _listHeight;
        public double ListHeight
        {
            get => _listHeight;
            set => SetProperty(ref _listHeight, value);
        }

        /// <summary>
        /// Each read of the property builds a new command. IsBusy blocks a second tap while a
        /// navigation is still running.
        /// </summary>
        public Command GoPageCommand
        {
            get
            {
                return new Command<ArrayModulePage>(async (prams) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    try
                    {
                        // IDs prefixed "URL_" open inside WebView_All, which reads the "LinkUrl"
                        // and "Title" keys. Any other ID treats UrlPage as a Prism relative
                        // navigation path.
                        if (prams.ID.StartsWith("URL_"))
                        {
                            NavigationParameters param = new NavigationParameters();
                            param.Add("LinkUrl", prams.UrlPage);
                            param.Add("Title", prams.Title);
                            await NavigationService.NavigateAsync(new Uri("/WebView_All", UriKind.Relative), param);
                        }
                        else
                        {
                            await NavigationService.NavigateAsync(new Uri(prams.UrlPage, UriKind.Relative));
                        }
                    }
                    catch (Exception)
                    {
                        System.Diagnostics.Debugger.Break();
                    }

                    // Placed after the try/catch, so the busy guard is released even when
                    // navigation throws.
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Raised with a null sender when the view's drag-end command fires. The command ignores
        /// its parameter, so subscribers get no information about which list was dragged.
        /// </summary>
        public EventHandler DragItem;
        public Command DragEndCommand
        {
            get
            {
                return new Command((HorizontalListView) =>
                {
                    DragItem?.Invoke(null, new EventArgs());
                });
            }
        }

        public EventHandler DragItemTK;
        public Command DragEndTKCommand
        {
            get
            {
                return new Command((HorizontalListView) =>
                {
                    DragItemTK?.Invoke(null, new EventArgs());
                });
            }
        }
        public MainPageViewModel(INavigationService navigationService,
                                 ICommon common,
                                 IAppSettings appSettings)
                                 : base(navigationService, common, appSettings)
        {
            // Clearing removes every stored property, including both caches read in OnNavigatedTo.
            // Setting the flag afterwards stops later constructions of this view model from
            // clearing again.
            if (!_appSetting.AppUpdated_V1)
            {
                Xamarin.Forms.Application.Current.Properties.Clear();
                _appSetting.AppUpdated_V1 = true;
            }
        }

        public Command GoListNotificationCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    await NavigationService.NavigateAsync(new Uri("/ListNotificationView", UriKind.Relative));
                    IsBusy = false;
                });
            }
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Awaited before either branch, so IsInternet is current when the forward branch
            // decides whether to call the API.
            IsInternet = await _common.CheckInternet();
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                if (!_appSetting.IsLogin && _firstLoad)
                {
                    _firstLoad = false;
                }

                // Unlike the forward branch, this path does not touch DSImage or recompute
                // ListHeight.
                if (_appSetting.IsLogin && !String.IsNullOrEmpty(_appSetting.SoDienThoai) && !_firstLoad)
                {
                    if (Xamarin.Forms.Application.Current.Properties.ContainsKey("LocalModule"))
                    {
                        ListModule = JsonConvert.DeserializeObject<List<ArrayModulePage>>(Xamarin.Forms.Application.Current.Properties["LocalModule"].ToString());
                    }
                    _firstLoad = true;
                }
            }
            else
            {
                // The cached lists are assigned first, so the screen has content before the
                // network calls return or when offline.
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("LocalModule"))
                {
                    ListModule = JsonConvert.DeserializeObject<List<ArrayModulePage>>(Xamarin.Forms.Application.Current.Properties["LocalModule"].ToString());
                }
                
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("LocalImage"))
                {
                    DSImage = JsonConvert.DeserializeObject<List<String>>(Xamarin.Forms.Application.Current.Properties["LocalImage"].ToString());
                }
                

                if (IsInternet)
                {
                    // Not awaited: the slide request runs alongside GetModuleShow, and DSImage may
                    // be replaced after this method finishes.
                    GetImageSlide();
                    // Overwrites the cached ListModule with whatever the API returns. If that is
                    // null or empty, the block below leaves ListHeight at its previous value.
                    ListModule = await _connectAPI.GetModuleShow();
                }

                if (ListModule?.Count > 0)
                {
                    ListHeight = 0;
                    // Two modules per row at 125 units each, rounded up. For example, 4 modules
                    // give 2 rows, or 250, and 5 modules give (5+1)/2 = 3 rows, or 375.
                    if (ListModule.Count() % 2 == 0)
                    {
                        ListHeight = (ListModule.Count / 2) * 125;
                    }
                    else
                    {
                        ListHeight = ((ListModule.Count + 1) / 2) * 125;
                    }
                }
            }

        }

        /// <summary>
        /// Stores the API's slide list, or a single default image when the API returns null, and
        /// writes it to "LocalImage" so the next visit can show it before the network responds. Add
        /// is used only when the key is absent. Errors are swallowed after a debugger break.
        /// </summary>
        private async void GetImageSlide()
        {
            try
            {
                var ds = await _connectAPI.GetSlideImage();
                if (ds != null)
                {
                    DSImage = ds;
                }
                else
                {
                    DSImage = new List<String>() { "imagedefault.png" };
                }

                if (!Xamarin.Forms.Application.Current.Properties.ContainsKey("LocalImage"))
                {
                    Xamarin.Forms.Application.Current.Properties.Add("LocalImage", JsonConvert.SerializeObject(DSImage));
                }
                else
                {
                    Xamarin.Forms.Application.Current.Properties["LocalImage"] = JsonConvert.SerializeObject(DSImage);
                }

            }
            catch (Exception)
            {
                System.Diagnostics.Debugger.Break();
            }
        }
    }
}
