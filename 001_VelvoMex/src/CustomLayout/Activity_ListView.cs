using Xamarin.Forms;

namespace VelvoMex.CustomLayout
{
    // Footer shown under a list while the next page loads.
    public class Activity_ListView : ContentView
    {
        public Activity_ListView()
        {
            Content = new ActivityIndicator
            {
                IsRunning = true,
                Color = Color.Green,
                HeightRequest = 30,
                Margin = 5,
                HorizontalOptions = LayoutOptions.Center
            };
        }
    }
}
