/*
 * Code-behind for a Xamarin.Forms page that builds its XAML layout and clears the list selection
 * after taps.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DonViDoVe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DVDV_List : ContentPage
    {
        public DVDV_List()
        {
            InitializeComponent();
        }

        private void listDVDV_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Resetting SelectedItem to null means a tapped row does not stay selected.
            listDVDV.SelectedItem = null;
        }
    }
}
