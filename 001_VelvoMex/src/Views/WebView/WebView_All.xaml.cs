/*
 * Page hosting a web view whose navigation handlers toggle the page's IsBusy: true when Navigating
 * is raised, false once Navigated is raised.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.WebView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebView_All : ContentPage
    {
        public WebView_All()
        {
            InitializeComponent();
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs e) => IsBusy = true;

        private void WebView_Navigated(object sender, WebNavigatedEventArgs e) => IsBusy = false;
    }
}
