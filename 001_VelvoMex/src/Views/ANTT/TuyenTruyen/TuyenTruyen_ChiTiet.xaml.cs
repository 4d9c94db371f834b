/*
 * Code-behind for a XAML-compiled page whose constructor only builds the layout defined in its
 * markup.
 */
using VelvoMex.ViewModels;
using VelvoMex.ViewModels.ANTT.TuyenTruyen;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.ANTT.TuyenTruyen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TuyenTruyen_ChiTiet : ContentPage
    {
        public TuyenTruyen_ChiTiet()
        {
            // Named XAML elements stay null until this call, so code that uses them must come
            // after it.
            InitializeComponent();

        }
    }
}
