/*
 * Xamarin.Forms content page with its view built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VelvoMex.Views.HomePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VelroVel_Old : ContentPage
    {
		public VelroVel_Old ()
		{
			// Builds the XAML-declared controls; they are unset before this call.
			InitializeComponent ();
		}
	}
}
