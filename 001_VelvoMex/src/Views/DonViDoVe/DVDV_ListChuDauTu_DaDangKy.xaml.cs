/*
 * Xamarin.Forms page code-behind that loads its XAML layout and clears the list's selection after
 * each tap.
 */
using VelvoMex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DonViDoVe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DVDV_ListChuDauTu_DaDangKy : ContentPage
    {
        public DVDV_ListChuDauTu_DaDangKy()
        {
            InitializeComponent();
        }

        private void listChuDauTu_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Setting SelectedItem to null removes the selected-row highlight, so no row stays
            // selected after a tap.
            listChuDauTu.SelectedItem = null;
        }
    }
}
