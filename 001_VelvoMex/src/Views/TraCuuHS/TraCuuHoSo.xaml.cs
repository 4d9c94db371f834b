/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML layout and lets a tap show or
 * hide repeaterView2.
 */
using VelvoMex.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.TraCuuHS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TraCuuHoSo : ContentPage
    {
        public TraCuuHoSo()
        {
            InitializeComponent();
        }

        void ShowContext_Tapped(object sender, EventArgs e)
        {
            // Each tap flips visibility, so two taps restore the original state.
            repeaterView2.IsVisible = !repeaterView2.IsVisible;
        }
    }
}
