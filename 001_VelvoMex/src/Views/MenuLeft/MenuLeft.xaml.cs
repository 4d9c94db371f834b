/*
 * Master-detail page whose layout is compiled from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.MenuLeft
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuLeft : MasterDetailPage
    {
        public MenuLeft()
        {
            // Builds that layout, so named elements are null before this call.
            InitializeComponent();
        }
    }
}
