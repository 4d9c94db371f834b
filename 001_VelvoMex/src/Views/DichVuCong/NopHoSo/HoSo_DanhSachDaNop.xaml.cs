/*
 * Page code-behind that builds its XAML layout and, when a row of listHoSo is tapped, immediately
 * clears that list's selection.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CarouselView.FormsPlugin.Abstractions;

using VelvoMex.ViewModels;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoSo_DanhSachDaNop : ContentPage
    {
        public HoSo_DanhSachDaNop()
        {
            InitializeComponent();
        }

        void listHoSo_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // Resetting SelectedItem right after each tap keeps the tapped row from staying
            // highlighted as selected.
            this.listHoSo.SelectedItem = null;
        }
    }
}
