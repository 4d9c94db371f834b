/*
 * Code-behind for a content view with compiled XAML; its constructor only builds the view from
 * that markup.
 */
using VelvoMex.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua.NopDKSC {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKSC_StepBarView : ContentView {
        public DKSC_StepBarView() {
            InitializeComponent();
        }
    }
}
