/*
 * Code-behind for a content page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DonViDoVe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DieuKhoanDangKy : ContentPage
    {
        public DieuKhoanDangKy()
        {
            // Builds the XAML-defined element tree, so it must run before any named element is
            // used.
            InitializeComponent();
        }

        private void Webview_Navigated(object sender, WebNavigatedEventArgs e)
        {
        }
    }
}
