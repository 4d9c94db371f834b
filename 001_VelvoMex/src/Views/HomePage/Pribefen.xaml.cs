using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.HomePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Pribefen : ContentPage
    {
        public Pribefen()
        {
            // Builds the banner and tiles from Pribefen.xaml; BindingContext isn't set here.
            InitializeComponent();
        }
    }
}
