/*
 * A list cell whose layout comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Telephone_KeyboardViewCell : ViewCell
    {
        public Telephone_KeyboardViewCell ()
        {
            // Creates the XAML-defined content; without it the cell shows nothing.
            InitializeComponent ();
        }
    }
}
