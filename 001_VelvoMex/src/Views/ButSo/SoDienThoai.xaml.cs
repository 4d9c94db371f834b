/*
 * A Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.ButSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoDienThoai : ContentPage
    {
        public SoDienThoai()
        {
            // Builds the XAML-declared controls, which exist only after this call.
            InitializeComponent();
        }
    }
}
