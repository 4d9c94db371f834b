/*
 * Page code-behind that only loads its XAML-defined content.
 */
using Xamarin.Forms;

namespace VelvoMex.Views.ANTT.TruyNa
{
    public partial class TruyNa_List : ContentPage
    {
        public TruyNa_List()
        {
            InitializeComponent();
        }
    }
}
