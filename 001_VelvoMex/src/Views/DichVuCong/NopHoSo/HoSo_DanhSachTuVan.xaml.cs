/*
 * A Xamarin.Forms page built from compiled XAML, whose list drops its selection after each tap.
 */
using VelvoMex.Models;
using VelvoMex.Services;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoSo_DanhSachTuVan : ContentPage
    {

        public HoSo_DanhSachTuVan()
        {
            InitializeComponent();
        }

        void listHoSo_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection removes the row highlight, so the tapped item does not stay
            // marked as selected.
            listHoSo.SelectedItem = null;
        }
    }
}
