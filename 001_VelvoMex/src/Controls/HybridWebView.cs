/*
 * Binding HTML text reloads the page, because each new Html value becomes Source.
 */
using Xamarin.Forms;

namespace VelvoMex.Controls
{
    // WebView that shows the HTML text bound to Html.
    public class HybridWebView : WebView
    {
        public static readonly BindableProperty HtmlProperty = BindableProperty.Create(nameof(Html), typeof(string), typeof(HybridWebView), null,
            propertyChanged: (b, o, n) => ((HybridWebView)b).Source = new HtmlWebViewSource { Html = (string)n });

        public string Html
        {
            get { return (string)GetValue(HtmlProperty); }
            set { SetValue(HtmlProperty, value); }
        }
    }
}
