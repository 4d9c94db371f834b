using System.Net;
using Xamarin.Forms;

namespace VelvoMex.Services.MediaView
{
    // Modal full-screen player for a video: the address plays in a web view's HTML5 video element, with a close button.
    public class FullscreenVideo : ContentPage
    {
        public FullscreenVideo(string videoUrl)
        {
            BackgroundColor = Color.Black;
            var close = new Button { Text = "Đóng" };
            close.Clicked += async (s, e) => await Navigation.PopModalAsync(false);
            var player = new WebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = new HtmlWebViewSource
                {
                    Html = "<html><body style=\"margin:0;background:#000\"><video src=\"" + WebUtility.HtmlEncode(videoUrl)
                        + "\" controls autoplay playsinline style=\"width:100%;height:100%\"></video></body></html>"
                }
            };
            Content = new StackLayout { Children = { player, close } };
        }
    }
}
