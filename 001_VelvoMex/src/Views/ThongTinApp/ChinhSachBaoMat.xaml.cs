/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.ThongTinApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChinhSachBaoMat : ContentPage
    {
        public ChinhSachBaoMat()
        {
            // Builds the XAML-declared elements; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
