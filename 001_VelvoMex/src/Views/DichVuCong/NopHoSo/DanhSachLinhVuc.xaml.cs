/*
 * Code-behind for a XAML page that only loads its compiled layout and has no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DanhSachLinhVuc : ContentPage
    {
        public DanhSachLinhVuc()
        {
            InitializeComponent();
        }
    }
}
