/*
 * Plays a video full screen. The tap parameter becomes the URL, and a FullscreenVideo page built
 * from it is pushed modally with no animation.
 */
using VelvoMex.Services.MediaView;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.DataTemplates.MediaView
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoViewTemplateXAML : Grid
    {
        public VideoViewTemplateXAML()
        {
            InitializeComponent();
        }

        private void VideoPlay_Tapped(object sender, EventArgs e)
        {
            // A null parameter gives a null URL, which is passed on to FullscreenVideo as it is.
            var videourl = ((TappedEventArgs)e).Parameter?.ToString();
            var fullscreenvideo = new FullscreenVideo(videourl);
            this.Navigation.PushModalAsync(fullscreenvideo, false);
        }
    }
}
