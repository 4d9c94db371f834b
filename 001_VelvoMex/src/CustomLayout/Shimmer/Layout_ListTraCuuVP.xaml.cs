/*
 * Code-behind of another shimmer placeholder; its XAML is compiled, and InitializeComponent builds
 * the layout.
 */
using VelvoMex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.CustomLayout.Shimmer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Layout_ListTraCuuVP : ShimmerLayout
    {
        public Layout_ListTraCuuVP()
        {
            InitializeComponent();
        }
    }
}
