/*
 * Code-behind for a Xamarin.Forms page that only builds its compiled XAML layout.
 */
using PanCardView;
using PanCardView.EventArgs;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DonViDoVe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DVDV_DangKyThanhCong : ContentPage
    {
        public DVDV_DangKyThanhCong()
        {
            // Creates the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
