/*
 * Code-behind for a page whose layout is defined in compiled XAML, adding no logic of its own.
 */
using VelvoMex.ViewModels.VPTT.TraCuu;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.VPTT.TraCuu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChiTietPhanAnh : ContentPage
    {
        public ChiTietPhanAnh()
        {
            // Builds the controls declared in the markup; without this call the page shows
            // nothing.
            InitializeComponent();
        }
    }
}
