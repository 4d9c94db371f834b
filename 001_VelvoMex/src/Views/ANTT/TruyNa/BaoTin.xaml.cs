/*
 * Xamarin.Forms page code-behind that only loads its XAML-declared layout.
 */
using Xamarin.Forms;

namespace VelvoMex.Views.ANTT.TruyNa {
public partial class BaoTin : ContentPage {
	public BaoTin() {
		// Builds the XAML-declared controls; named elements are null before this runs.
		InitializeComponent();
	}
}
}
