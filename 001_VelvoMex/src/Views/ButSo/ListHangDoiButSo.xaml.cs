/*
 * Reusable view whose layout lives in its compiled XAML; the code only calls InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VelvoMex.Views.ButSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListHangDoiButSo : ContentView
    {
        public ListHangDoiButSo()
        {
            InitializeComponent();
        }
    }
}
