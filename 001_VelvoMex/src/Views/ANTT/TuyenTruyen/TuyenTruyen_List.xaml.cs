/*
 * Page code-behind that only loads its XAML-defined content.
 */
using Xamarin.Forms;

namespace VelvoMex.Views.ANTT.TuyenTruyen
{
    public partial class TuyenTruyen_List : ContentPage
    {
        public TuyenTruyen_List()
        {
            InitializeComponent();
        }
    }
}
