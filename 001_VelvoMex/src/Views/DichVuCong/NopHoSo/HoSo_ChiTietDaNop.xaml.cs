/*
 * Xamarin.Forms page code-behind whose XAML is compiled at build time; construction only loads
 * that markup.
 */
using VelvoMex.ViewModels.DichVuCong.NopHoSo;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoSo_ChiTietDaNop : ContentPage
    {
        public HoSo_ChiTietDaNop()
        {
            // Named controls from the XAML stay null until this generated call runs.
            InitializeComponent();
        }
    }
}
