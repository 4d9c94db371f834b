/*
 * Code-behind for a page where a switch shows or hides an extra search panel, and both date
 * pickers run the view model's DateChange command. The view model is read from BindingContext in
 * OnAppearing, so the date handlers depend on that having run.
 */
using VelvoMex.ViewModels.DangKySuaChua.TraCuuDKSC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua.TraCuuDKSC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKSC_DaGuiView : ContentPage
    {
        private DKSC_DaGuiViewModel vm;

        public DKSC_DaGuiView()
        {
            InitializeComponent();
        }
         void TKNC_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            var switchCore = (Switch)sender;
            tknc.IsVisible = switchCore.IsToggled;
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The as-cast gives null if BindingContext is another type, and the date handlers
            // would then throw.
            vm = (BindingContext as DKSC_DaGuiViewModel);

            // Removing before adding keeps repeated appearances from attaching the handler twice
            // and running the command more than once.
            tungayDG.DateSelected -= Tungay_DateSelected;
            tungayDG.DateSelected += Tungay_DateSelected;
            denngayDG.DateSelected -= Denngay_DateSelected;
            denngayDG.DateSelected += Denngay_DateSelected;

        }
        void Tungay_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            vm.DateChange.Execute(null);
        }

        void Denngay_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            vm.DateChange.Execute(null);
        }

        void forceUpdateGrid(System.Object sender, System.EventArgs e)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                // The cast depends on the label sitting exactly five parents below its ViewCell.
                var view_cell = (sender as Label).Parent.Parent.Parent.Parent.Parent as ViewCell;
                view_cell.ForceUpdateSize();
            }
            if (Device.RuntimePlatform == "Android")
            {
                // Finds the named StackLayout in the label's name scope and lays it out again.
                var fileDinhKem = (sender as Label).FindByName("fileDinhKem") as StackLayout;
                fileDinhKem.ForceLayout();
            }
        }
    }
}
