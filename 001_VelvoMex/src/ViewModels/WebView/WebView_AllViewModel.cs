/*
 * Receives a link and a title as navigation parameters and exposes them for a web view page.
 * MainPageViewModel sends them for modules whose ID starts with "URL_".
 */
using System;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using Prism.Navigation;

namespace VelvoMex.ViewModels.WebView
{
    public class WebView_AllViewModel : ViewModelBase
    {
        public WebView_AllViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) 
                                    : base(navigationService, common, appSettings)
        {
        } 

        private string _url;
        public string Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // If "LinkUrl" is missing or empty, both Url and Title keep their previous values.
            if (parameters.ContainsKey("LinkUrl") && !String.IsNullOrEmpty((string)parameters["LinkUrl"]))
            {
                Url = (string)parameters["LinkUrl"];
                Title = (string)parameters["Title"];
            }
        }
    }
}
