/*
 * Code-behind for a Xamarin.Forms view whose whole layout comes from its XAML-compiled markup.
 */
using VelvoMex.CustomLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua.NopDKSC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKSC_NoiDungView : ContentView
    {
        public DKSC_NoiDungView()
        {
            // Builds the controls declared in XAML, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
