/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.VPTT.BaoCaoViPham {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PhanAnhHoSo : ContentPage {
		
		public PhanAnhHoSo() {
			// Builds the XAML-defined controls; named elements stay null until this runs.
			this.InitializeComponent();
		}
	}
}
