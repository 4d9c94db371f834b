/*
 * Code-behind for a content view whose XAML markup is compiled at build time and loaded when it is
 * constructed.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class DKHS_StepBarView : ContentView
	{
		public DKHS_StepBarView ()
		{
			// Builds the elements declared in the paired XAML. Without this call, the view has no
			// content.
			InitializeComponent ();
		}
	}
}
