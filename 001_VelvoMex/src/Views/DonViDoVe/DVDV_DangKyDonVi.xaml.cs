/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its build-time compiled XAML; it
 * adds no behavior of its own.
 */
using VelvoMex.Converters;
using VelvoMex.Models;
using Prism.Services;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelvoMex.CustomLayout;

namespace VelvoMex.Views.DonViDoVe
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DVDV_DangKyDonVi : ContentPage
    {
        public DVDV_DangKyDonVi()
        {
            // Builds the controls declared in the XAML; named elements stay null until this call.
            InitializeComponent();

        }
  
    }
}
