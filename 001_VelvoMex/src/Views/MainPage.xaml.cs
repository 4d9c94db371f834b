using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelvoMex.Models;
using FFImageLoading.Cache;
using VelvoMex.Behaviors;
using Prism.Navigation;
using Plugin.FirebasePushNotification;
using VelvoMex.Services.ModuleServices;
using VelvoMex.Views.Product;
using VelvoMex.Services;
using PanCardView;
using VelvoMex.Views.ContentItemMenu;
using Sharpnado.Presentation.Forms.RenderedViews;
using VelvoMex.Helpers;
using Plugin.Settings;
using VelvoMex.Controls.Popup.Views;
using VelvoMex.Views.Alert;
using VelvoMex.Views.Popup;
using VelvoMex.Services.NotificationServices;

namespace VelvoMex.Views
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Code-behind only builds the XAML tree; tile taps and drag-end reordering bind to
        /// GoPageCommand and DragEndCommand on the BindingContext.
        /// </summary>
        public MainPage()
        {
            // Must run first, since DraggableListView and the other XAML elements exist only after
            // this call.
            InitializeComponent();
        }
    }
}
