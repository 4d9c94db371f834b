/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.ThongTinApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GopY : ContentPage
    {
        public GopY()
        {
            // Builds the XAML-declared controls; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
