/*
 * Page whose layout lives entirely in its compiled XAML; the constructor only calls
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua.TraCuuDKSC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChiTietDKSC : ContentPage
    {
        public ChiTietDKSC()
        {
            InitializeComponent();
        }
    }
}
