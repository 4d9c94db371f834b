/*
 * Code-behind for a page whose layout comes wholly from its XAML, compiled at build time, with no
 * added logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListLinhVuc : ContentPage
    {
        public ListLinhVuc()
        {
            InitializeComponent();
        }
    }
}
