/*
 * Code-behind for a XAML-compiled Xamarin.Forms page whose constructor only loads the controls
 * declared in its markup.
 */
using VelvoMex.ViewModels.VPTT.BaoCaoViPham;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.VPTT.BaoCaoViPham
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViPhamTratTu : ContentPage
    {
        public ViPhamTratTu()
        {
            // Builds the XAML-declared elements, so any code using named controls must come after
            // this call.
            InitializeComponent();
        }
    }
}
