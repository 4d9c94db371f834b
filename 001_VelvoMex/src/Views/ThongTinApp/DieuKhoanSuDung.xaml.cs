/*
 * A Xamarin.Forms page with no code-behind logic; its content comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.ThongTinApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DieuKhoanSuDung : ContentPage
    {
        public DieuKhoanSuDung()
        {
            // Builds the page's controls from the XAML.
            InitializeComponent();
        }
    }
}
