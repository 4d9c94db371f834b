/*
 * Code-behind for a list cell whose layout is declared in its paired XAML and compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Default_KeyboardViewCell : ViewCell
    {
        public Default_KeyboardViewCell()
        {
            // Builds the cell's content from that XAML, so it must run in the constructor.
            InitializeComponent();
        }
    }
}
