/*
 * Code-behind page where toggling a switch shows or hides the tknc element, keeping its visibility
 * equal to the switch state.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.VPTT.TraCuu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViPhamDaGui : ContentPage
    {
        public ViPhamDaGui()
        {
            InitializeComponent();
        }

        private void TKNC_Toggled(object sender, ToggledEventArgs e)
        {
            // The cast requires that this handler be attached only to a Switch.
            var obj = ((Switch)sender);
            tknc.IsVisible = obj.IsToggled;
        }
    }
}
