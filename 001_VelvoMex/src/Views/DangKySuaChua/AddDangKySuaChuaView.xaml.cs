/*
 * Xamarin.Forms page whose layout is built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDangKySuaChuaView : ContentPage
    {
        public AddDangKySuaChuaView()
        {
            // Without this call, the controls declared in the XAML never appear on the page.
            InitializeComponent();
        }
    }
}
