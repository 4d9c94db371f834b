/*
 * Code-behind for a XAML-defined content view; its constructor only loads the compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.CustomLayout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KhongCoKetQuaView : ContentView
    {
        public KhongCoKetQuaView()
        {
            InitializeComponent();
        }
    }
}
