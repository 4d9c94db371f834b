/*
 * Content view whose layout and controls come entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKHS_ThongTinView : ContentView
    {
        public DKHS_ThongTinView()
        {
            InitializeComponent();
        }
    }
}
