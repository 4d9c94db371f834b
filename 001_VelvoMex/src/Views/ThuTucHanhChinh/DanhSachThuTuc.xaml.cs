/*
 * Code-behind for a compiled XAML page whose handler deselects each tapped row of the lstLinhVuc
 * list.
 */
using VelvoMex.Models;
using VelvoMex.Services;
using VelvoMex.ViewModels;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.ThuTucHanhChinh
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DanhSachThuTuc : ContentPage
    {
        public DanhSachThuTuc()
        {
            InitializeComponent();
        }     

        void lstLinhVuc_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Setting SelectedItem to null removes the row's highlight after every tap.
            lstLinhVuc.SelectedItem = null;
        }
    }
}
