/*
 * Code-behind for a compiled-XAML page that only loads its layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.ButSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaXacThuc : ContentPage
    {
        public MaXacThuc()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
