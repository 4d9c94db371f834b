/*
 * Xamarin.Forms page with no code-behind logic; its layout comes from the paired XAML, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.TinTuc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterTinTucView : ContentPage
    {
        public FilterTinTucView()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
