/*
 * Code-behind for a Xamarin.Forms page built from compiled XAML markup.
 */
using VelvoMex.ViewModels.ButSo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.ButSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ButSo : ContentPage
    {
        public ButSo()
        {
            // Creates the XAML-declared controls; named elements are usable only afterward.
            InitializeComponent();
        }
    }
}
