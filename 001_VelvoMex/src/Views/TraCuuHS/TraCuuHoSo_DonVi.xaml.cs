/*
 * Xamarin.Forms page code-behind whose tap handler shows or hides the XAML element repeaterView2.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.TraCuuHS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TraCuuHoSo_DonVi : ContentPage
    {
        public TraCuuHoSo_DonVi()
        {
            InitializeComponent();
        }

        private void ShowContext_Tapped(object sender, EventArgs e)
        {
            // Each tap flips visibility, so a second tap undoes the first.
            repeaterView2.IsVisible = !repeaterView2.IsVisible;
        }
    }
}
