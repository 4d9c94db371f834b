/*
 * A reusable Xamarin.Forms content view whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua.NopDKSC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKSC_GioiThieuView : ContentView
    {
  


        public DKSC_GioiThieuView()
        {
            // Builds the XAML-defined elements; named controls are unset until this runs.
            InitializeComponent();
                   
        }
    }
}
