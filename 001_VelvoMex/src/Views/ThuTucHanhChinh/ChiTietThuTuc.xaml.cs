/*
 * Code-behind for a Xamarin.Forms page whose content is declared in build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.ThuTucHanhChinh
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChiTietThuTuc : ContentPage
	{
		public ChiTietThuTuc()
		{
			InitializeComponent();
		}
	}
}
