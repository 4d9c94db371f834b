/*
 * Code-behind for a XAML-defined scroll view; its constructor only loads the compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.CustomLayout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoaiPAViewCell : ScrollView
    {
        public LoaiPAViewCell()
        {
            InitializeComponent();
        }
    }
}
