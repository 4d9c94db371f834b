using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VelvoMex.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Color : ResourceDictionary
    {
		/// <summary>
		/// In VelvoMex.Styles, Color means this dictionary, not Xamarin.Forms.Color.
		/// </summary>
		public Color ()
		{
			// Without this call the dictionary holds no colors.
			InitializeComponent ();
		}
	}
}
