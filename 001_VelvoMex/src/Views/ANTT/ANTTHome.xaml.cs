/*
 * Code-behind for a Xamarin.Forms page that only loads its XAML-defined layout.
 */
using Xamarin.Forms;

namespace VelvoMex.Views.ANTT
{
    public partial class ANTTHome : ContentPage
    {
        public ANTTHome()
        {
            InitializeComponent();
        }
    }
}
