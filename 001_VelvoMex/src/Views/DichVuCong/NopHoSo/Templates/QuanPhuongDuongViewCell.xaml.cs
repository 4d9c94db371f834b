/*
 * A list cell whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QuanPhuongDuongViewCell : ViewCell
	{

		public QuanPhuongDuongViewCell()
		{
			// Loads the views declared in the XAML; without this call the cell shows nothing.
			InitializeComponent();
		}
	}
}
