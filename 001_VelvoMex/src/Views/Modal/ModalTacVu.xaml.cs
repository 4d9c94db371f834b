/*
 * Code-behind for a reusable XAML content view whose layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.Modal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModalTacVu : ContentView
    {
        public ModalTacVu()
        {
            InitializeComponent();
        }
    }
}
