/*
 * Code-behind for a page that connects its controls to a DKSC_HenXacMinhViewModel taken from the
 * BindingContext. A switch shows or hides an extra search panel. Either date picker runs the view
 * model's DateChange command. Tapping a label makes the page redo its layout: on iOS the enclosing
 * ViewCell, on Android a named StackLayout.
 */
using VelvoMex.ViewModels.DangKySuaChua.TraCuuDKSC;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua.TraCuuDKSC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKSC_HenXacMinhView : ContentPage
    {
        DKSC_HenXacMinhViewModel vm;
        public DKSC_HenXacMinhView()
        {
            InitializeComponent();
        }


        void TKNC_Toggled(object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            Switch b = (Switch)sender;
            // The tknc panel is visible exactly while the switch is on.
            tknc.IsVisible = b.IsToggled;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // If the BindingContext is not this view model type, vm is null and the date handlers
            // will throw.
            vm = this.BindingContext as DKSC_HenXacMinhViewModel;
            // Removing the handler before adding it means repeated appearances never run
            // DateChange twice for one selection.
            tungayHXM.DateSelected -= Tungay_DateSelected;
            tungayHXM.DateSelected += Tungay_DateSelected;
            denngayHXM.DateSelected -= Denngay_DateSelected;
            denngayHXM.DateSelected += Denngay_DateSelected;
        }

        private void Tungay_DateSelected(object sender, DateChangedEventArgs e)
        {
            vm.DateChange.Execute(null);
        }

        private void Denngay_DateSelected(object sender, DateChangedEventArgs e)
        {
            vm.DateChange.Execute(null);
        }

        private void forceUpdateGrid(object sender, EventArgs e)
        {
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
        /// Same as forceUpdateGrid, except that on Android it lays out fileDinhKemXM.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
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
