/*
 * Xamarin.Forms page code-behind whose content comes from build-time-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.Notification
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingNotificationView : ContentPage
	{
		public SettingNotificationView()
		{
			// Must run first so named XAML elements exist.
			InitializeComponent();
		}
	}
}
