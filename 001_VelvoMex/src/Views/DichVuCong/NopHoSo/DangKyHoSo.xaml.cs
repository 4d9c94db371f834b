/*
 * A Xamarin.Forms page whose constructor only builds its layout from the compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelvoMex.Converters;


namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DangKyHoSo : ContentPage
    {

        public DangKyHoSo()
        {
            // Builds the controls declared in XAML, which stay null until this call runs.
            InitializeComponent();

        }

    }
}
