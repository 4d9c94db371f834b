/*
 * Code-behind for a Xamarin.Forms page built from compiled XAML markup.
 */
using VelvoMex.ViewModels.CuTri;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.CuTri
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YKienCuTri : ContentPage
    {
        public YKienCuTri()
        {
            // Creates the XAML-declared controls; named elements are usable only afterward.
            InitializeComponent();
        }
    }
}
