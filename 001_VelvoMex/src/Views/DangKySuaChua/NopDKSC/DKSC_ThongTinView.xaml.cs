/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua.NopDKSC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKSC_ThongTinView : ContentView
    {
        public DKSC_ThongTinView()
        {
            // Builds the XAML-declared elements; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
