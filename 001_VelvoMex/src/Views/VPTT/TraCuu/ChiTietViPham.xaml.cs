/*
 * Page whose layout lives in its compiled XAML; the constructor only calls InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.VPTT.TraCuu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChiTietViPham : ContentPage
    {
        public ChiTietViPham()
        {
            InitializeComponent();
        }
    }
}
