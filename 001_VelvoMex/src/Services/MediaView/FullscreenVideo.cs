using Xamarin.Forms;

namespace VelvoMex.Services.MediaView
{
    // Modal page for a video: shows its address and a close button (no player here).
    public class FullscreenVideo : ContentPage
    {
        public FullscreenVideo(string videoUrl)
        {
            var close = new Button { Text = "Đóng" };
            close.Clicked += async (s, e) => await Navigation.PopModalAsync(false);
            Content = new StackLayout
            {
                Padding = 20,
                VerticalOptions = LayoutOptions.Center,
                Children = { new Label { Text = videoUrl, HorizontalTextAlignment = TextAlignment.Center }, close }
            };
        }
    }
}
