/*
 * A Xamarin.Forms page with no logic of its own, built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKHS_DangKyThanhCong : ContentPage
    {
        public DKHS_DangKyThanhCong()
        {
            // Loads the controls declared in XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
