/*
 * Code-behind for a page with two date pickers and a switch. Picking a date in either picker runs
 * the bound view model's DateChange command, and the switch shows or hides the tknc element.
 */
using VelvoMex.ViewModels.VPTT.TraCuu;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.VPTT.TraCuu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TraCuuViPham : ContentPage
    {
        private TraCuuViPhamViewModel vm;

        public TraCuuViPham()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Read again on each appearance, so the handlers use whatever view model is bound at
            // that moment.
            vm = BindingContext as TraCuuViPhamViewModel;
            // Removing the handlers before adding them keeps one subscription each, so repeated
            // appearances don't run DateChange several times per pick.
            tungay.DateSelected -= Tungay_DateSelected;
            denngay.DateSelected -= Denngay_DateSelected;
            tungay.DateSelected += Tungay_DateSelected;
            denngay.DateSelected += Denngay_DateSelected;
        }

        private void Tungay_DateSelected(object sender, DateChangedEventArgs e)
        {
            vm.DateChange.Execute(null);
        }

        private void Denngay_DateSelected(object sender, DateChangedEventArgs e)
        {
            vm.DateChange.Execute(null);
        }

        private void TKNC_Toggled(object sender, ToggledEventArgs e)
        {
            Switch s = (Switch)sender;
            // The tknc element's visibility follows the switch state.
            tknc.IsVisible = s.IsToggled;
        }
    }
}
