/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using VelvoMex.ViewModels.CuTri;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.CuTri
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChiTietCuTri : ContentPage
	{
		public ChiTietCuTri ()
		{
			// Builds the XAML-declared controls; named elements are null until this runs.
			InitializeComponent ();
		}
	}
}
