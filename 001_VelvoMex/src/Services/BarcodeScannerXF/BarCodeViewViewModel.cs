/*
 * View model for the scanner page. When a non-empty code arrives in TextCode, it sets IsCatch,
 * waits briefly, and navigates back with the code under the key "code". GoBackCommand leaves the
 * page without any parameters.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.ViewModels;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace VelvoMex.Services.BarcodeScannerXF
{
    public class BarCodeViewViewModel : ViewModelBase
    {
        public BarCodeViewViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {

        }

        private string _textCode;
        public string TextCode
        {
            get
            {
                return _textCode;
            }
            set
            {
                SetProperty(ref _textCode, value);
                // Null or empty values are stored but start no navigation, so clearing the text
                // leaves the page open.
                if (!string.IsNullOrEmpty(value))
                {
                    BarCodeScanner();
                }
            }
        }

        private bool _isCatch;

        public bool IsCatch
        {
            get => _isCatch;
            set => SetProperty(ref _isCatch, value);
        }

        public Command GoBackCommand
        {
            // A new Command is created each time this property is read.
            get => new Command(async () =>
            {
                await NavigationService.GoBackAsync(null, true, true);
            });
        }

        /// <summary>
        /// The setter calls this without awaiting it, so each non-empty value it receives starts
        /// its own back-navigation.
        /// </summary>
        async void BarCodeScanner()
        {
            var _param = new NavigationParameters();
            _param.Add("code", TextCode);
            IsCatch = true;
            // IsCatch is already true during this 200 ms pause, so bindings see it while the page
            // is still shown.
            await Task.Delay(200);
            await NavigationService.GoBackAsync(_param, true, true);
        }
    }
}
