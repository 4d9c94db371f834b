/*
 * Code-behind for a reusable Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKHS_DinhKemView : ContentView
    {
        public DKHS_DinhKemView()
        {
            // Builds the XAML-declared controls, so run it before touching any named element.
            InitializeComponent();
        }
    }
}
