/*
 * A list cell whose content is declared in its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Text_KeyboardViewCell : ViewCell
    {
        public Text_KeyboardViewCell ()
        {
            // Builds the XAML-declared view; without it the cell renders empty.
            InitializeComponent ();
        }
    }
}
