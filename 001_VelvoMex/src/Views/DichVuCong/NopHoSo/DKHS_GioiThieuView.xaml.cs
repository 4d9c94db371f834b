/*
 * Code-behind for a XAML-compiled Xamarin.Forms ContentView; all of its content and behavior comes
 * from the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;
using VelvoMex.Models;
using Xamarin.Essentials;

using Plugin.Settings.Abstractions;
using Prism.Navigation;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Security;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKHS_GioiThieuView : ContentView
    {
        public DKHS_GioiThieuView()
        {
            // Builds the compiled XAML tree; any code that touches named controls must run after
            // this call.
            InitializeComponent();
        }
    }
}
