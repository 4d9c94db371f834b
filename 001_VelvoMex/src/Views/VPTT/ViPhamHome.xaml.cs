/*
 * Content page defined entirely by its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.VPTT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViPhamHome : ContentPage
    {
        public ViPhamHome()
        {
            // Loads the XAML-declared controls into this page.
            InitializeComponent();
        }
    }
}
