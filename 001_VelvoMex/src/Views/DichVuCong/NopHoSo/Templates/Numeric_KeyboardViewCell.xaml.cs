/*
 * A list cell whose layout lives in compiled XAML, with no behavior added in code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Numeric_KeyboardViewCell : ViewCell
    {
        public Numeric_KeyboardViewCell()
        {
            InitializeComponent();
        }
    }
}
