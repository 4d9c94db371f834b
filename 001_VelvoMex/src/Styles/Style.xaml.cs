/*
 * Code-behind for a build-time-compiled XAML resource dictionary.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Style : ResourceDictionary
    {
        public Style()
        {
            // Without this call, the dictionary stays empty.
            InitializeComponent();

        }
    }
}
