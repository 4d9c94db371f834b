/*
 * Code-behind for a page whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Services.BarcodeScannerXF
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarCodeView : ContentPage
    {
        public BarCodeView()
        {
            InitializeComponent();
        }
    }
}
