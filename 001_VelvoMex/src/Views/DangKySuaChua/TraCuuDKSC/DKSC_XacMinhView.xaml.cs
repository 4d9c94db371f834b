/*
 * Code-behind for a Xamarin.Forms page that shows or hides a search panel from a switch, forwards
 * both date pickers' selections to the view model's DateChange command, and re-lays out list cells
 * when attachment labels are tapped. The view model is read from BindingContext in OnAppearing, so
 * date selections before the page first appears do nothing.
 */
using System;
using Xamarin.Forms;
using VelvoMex.Controls;
using VelvoMex.ViewModels.DangKySuaChua.TraCuuDKSC;

namespace VelvoMex.Views.DangKySuaChua.TraCuuDKSC
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DKSC_XacMinhView : ContentPage
    {
        /// <summary>
        /// Refreshed on each appearance; it is null when BindingContext is another type, which the
        /// date handlers guard with ?.
        /// </summary>
        private DKSC_XacMinhViewModel vm;
        public DKSC_XacMinhView()
        {
            InitializeComponent();
        }
        void TKNC_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            Switch s = (Switch)sender;
            tknc.IsVisible = s.IsToggled;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm = this.BindingContext as DKSC_XacMinhViewModel;
            // Removing before adding keeps exactly one handler per picker, although OnAppearing
            // runs every time the page is shown.
            tungayXM.DateSelected -= Tungay_DateSelected;
            tungayXM.DateSelected += Tungay_DateSelected;
            denngayXM.DateSelected -= Denngay_DateSelected;
            denngayXM.DateSelected += Denngay_DateSelected;
        }
        private void Tungay_DateSelected(object sender, DateChangedEventArgs e)
        {
            vm?.DateChange.Execute(null);
        }

        private void Denngay_DateSelected(object sender, DateChangedEventArgs e)
        {
            vm?.DateChange.Execute(null);
        }

        void forceUpdateGrid(System.Object sender, System.EventArgs e)
        {

            // On iOS the label's fifth ancestor is cast to ViewCell and asked to recompute its
            // size; on Android the named StackLayout is laid out again instead.
            if (Device.RuntimePlatform == "iOS")
            {
                ((sender as Label).Parent.Parent.Parent.Parent.Parent as ViewCell).ForceUpdateSize();
            }
            if (Device.RuntimePlatform == "Android")
            {
                ((sender as Label).FindByName("fileDinhKem") as StackLayout).ForceLayout();
            }
        }
        /// <summary>
        /// Same as forceUpdateGrid, except that Android looks up "fileDinhKemXM" rather than
        /// "fileDinhKem".
        /// </summary>
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {

            if (Device.RuntimePlatform == "iOS")
            {
                ((sender as Label).Parent.Parent.Parent.Parent.Parent as ViewCell).ForceUpdateSize();
            }
            if (Device.RuntimePlatform == "Android")
            {
                ((sender as Label).FindByName("fileDinhKemXM") as StackLayout).ForceLayout();
            }
        }
    }
}
