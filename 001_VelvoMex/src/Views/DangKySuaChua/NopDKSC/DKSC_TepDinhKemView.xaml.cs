/*
 * Reusable view whose layout lives entirely in its compiled XAML; the constructor only calls
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua.NopDKSC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKSC_TepDinhKemView : ContentView
    {
        public DKSC_TepDinhKemView()
        {
            InitializeComponent();
        }
    }
}
