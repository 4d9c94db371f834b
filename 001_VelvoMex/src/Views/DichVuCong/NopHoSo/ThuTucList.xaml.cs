/*
 * Code-behind for a page showing the lstThuTuc list, which clears the list's selection after every
 * tap.
 */
using VelvoMex.Models;
using VelvoMex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThuTucList : ContentPage
    {
        public ThuTucList()
        {
            InitializeComponent();
        }

        void lstThuTuc_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Resetting SelectedItem right after the tap leaves no row shown as selected.
            lstThuTuc.SelectedItem = null;
        }
    }
}
