/*
 * Content page whose constructor only builds the controls declared in its XAML.
 */
using Xamarin.Forms;

namespace VelvoMex.Views.TinTuc
{
    public partial class TinTuc_ListView : ContentPage
    {
        public TinTuc_ListView()
        {
            InitializeComponent();
        }
    }
}
