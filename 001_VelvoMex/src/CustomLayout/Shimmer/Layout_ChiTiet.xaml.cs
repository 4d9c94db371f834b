/*
 * Code-behind for a shimmer layout whose visual content is built from its compiled XAML by
 * InitializeComponent.
 */
using VelvoMex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.CustomLayout.Shimmer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Layout_ChiTiet : ShimmerLayout
    {
        public Layout_ChiTiet()
        {
            InitializeComponent();
        }
    }
}
