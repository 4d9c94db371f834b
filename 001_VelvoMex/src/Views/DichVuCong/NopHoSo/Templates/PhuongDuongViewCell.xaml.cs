/*
 * A ViewCell defined wholly by its XAML; the constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhuongDuongViewCell : ViewCell
    {
        public PhuongDuongViewCell()
        {
            InitializeComponent();
        }
    }
}
