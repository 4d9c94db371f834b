/*
 * Code-behind for a second list cell whose layout is declared in its own paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Email_KeyboardViewCell : ViewCell
    {
        public Email_KeyboardViewCell()
        {
            // Creates this cell's view tree from its compiled XAML before the cell is shown.
            InitializeComponent();
        }
    }
}
