/*
 * Defines a Xamarin.Forms ContentPage whose content comes from its XAML, compiled at build time;
 * the code-behind only builds that content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelvoMex.Models;
using FFImageLoading.Cache;
using Prism.Navigation;
using Plugin.FirebasePushNotification;
using VelvoMex.Services;
using PanCardView;
using Sharpnado.Presentation.Forms.RenderedViews;
using Plugin.Settings;

namespace VelvoMex.Views
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            // Named XAML elements stay null until this call, so any constructor code that touches
            // them must come after it.
            InitializeComponent();
        }
    }
}
