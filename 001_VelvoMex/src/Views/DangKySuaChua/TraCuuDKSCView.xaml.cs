/*
 * Code-behind for a compiled XAML tabbed page; its constructor only loads the declared layout.
 */
using VelvoMex.Controls;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TraCuuDKSCView : TabbedPageCustom
	{
		public TraCuuDKSCView()
		{
			// Builds the tabs and controls declared in XAML.
			InitializeComponent ();
        }
	}
}
