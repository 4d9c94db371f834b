/*
 * Code-behind for a compiled-XAML Xamarin.Forms page; its layout lives entirely in the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DanhGiaDonViDoVe : ContentPage
    {
        public DanhGiaDonViDoVe()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
