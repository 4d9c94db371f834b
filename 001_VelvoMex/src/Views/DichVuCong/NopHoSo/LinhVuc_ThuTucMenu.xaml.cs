/*
 * A XAML-compiled page with a list whose rows are deselected as soon as they are tapped.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinhVuc_ThuTucMenu : ContentPage
    {
        public LinhVuc_ThuTucMenu()
        {
            InitializeComponent();
        }

        void lstLinhVuc_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing SelectedItem after each tap keeps any row from staying highlighted as
            // selected.
            lstLinhVuc.SelectedItem = null;
        }

    }
}
