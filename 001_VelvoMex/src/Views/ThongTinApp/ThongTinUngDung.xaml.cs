/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
using VelvoMex.ViewModels.ThongTinApp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.ThongTinApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThongTinUngDung : ContentPage
    {
        public ThongTinUngDung()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
