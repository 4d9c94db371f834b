/*
 * Xamarin.Forms page whose constructor only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VelvoMex.Views.CuTri {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DanhSachYKienCuTri : ContentPage {
        public DanhSachYKienCuTri() {
            // Creates the XAML-declared controls; named elements are null before this.
            InitializeComponent();

        }
    }
}
