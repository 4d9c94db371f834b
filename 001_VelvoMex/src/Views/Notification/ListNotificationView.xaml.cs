/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.Notification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListNotificationView : ContentPage
    {
        public ListNotificationView()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
