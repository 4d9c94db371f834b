/*
 * Code-behind for a list cell whose layout comes entirely from its compiled XAML, which the
 * constructor loads.
 */
using VelvoMex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComboboxViewCell : ViewCell
    {
        public ComboboxViewCell()
        {
            InitializeComponent();
        }
    }
}
