using VelvoMex.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelvoMex.ViewModels;
using VelvoMex.ViewModels.ANTT.TruyNa;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using FFImageLoading;

namespace VelvoMex.Views.ANTT.TruyNa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TruyNa_ChiTiet : ContentPage
    {



        /// <summary>
        /// Neither this constructor nor the XAML sets BindingContext, so every binding stays empty
        /// until the caller assigns one.
        /// </summary>
        public TruyNa_ChiTiet()
        {
            InitializeComponent();
        }



    }
}
