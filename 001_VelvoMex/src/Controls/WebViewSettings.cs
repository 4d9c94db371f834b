/*
 * A WebView subclass with no added members; it behaves as WebView.
 */
using Xamarin.Forms;

namespace VelvoMex.Controls
{
    public class WebViewSettings : WebView
    {
        public WebViewSettings()
        {
        }
    }
}
