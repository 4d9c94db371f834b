/*
 * A Xamarin.Forms content view whose layout comes solely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VelvoMex.Views.ButSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListButSoBySDT : ContentView
    {
        public ListButSoBySDT()
        {
            InitializeComponent();
        }
    }
}
