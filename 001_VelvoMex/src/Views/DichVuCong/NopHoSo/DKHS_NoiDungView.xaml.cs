/*
 * Code-behind for a Xamarin.Forms view that loads its XAML and has a tap handler that clears a
 * ListView's selection.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKHS_NoiDungView : ContentView
    {
        public DKHS_NoiDungView()
        {
            InitializeComponent();
        }
        // Remove highlight
        private void fields_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ListView listView = sender as ListView;
            // A sender that is not a ListView casts to null and is ignored.
            if (listView != null)
                listView.SelectedItem = null;
        }
    }
}
