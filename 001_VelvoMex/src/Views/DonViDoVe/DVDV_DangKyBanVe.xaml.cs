/*
 * Page whose UI is defined entirely in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DonViDoVe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DVDV_DangKyBanVe : ContentPage
    {
        public DVDV_DangKyBanVe()
        {
            // Named XAML controls stay null until this call runs.
            InitializeComponent();
        }
    }
}
