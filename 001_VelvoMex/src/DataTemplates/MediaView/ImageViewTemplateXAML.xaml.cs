/*
 * Opens a tapped image full screen. The tap's parameter is turned into a URL string and given to a
 * PhotoBrowser that holds just that one photo.
 */
using VelvoMex.Services.MediaView;
using Microsoft.AppCenter.Crashes;
using Stormlion.PhotoBrowser;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.DataTemplates.MediaView
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageViewTemplateXAML : StackLayout
    {
        public ImageViewTemplateXAML()
        {
            InitializeComponent();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var parameter = ((TappedEventArgs)e).Parameter;
            new PhotoBrowser()
            {
                Photos = new List<Photo>()
                {
                    new Photo(){ URL = parameter.ToString(), },
                },
                ActionButtonPressed = (index) =>
                {
                    PhotoBrowser.Close();
                },
                iOS_ZoomPhotosToFill = false,
                Android_ContainerPaddingPx = 20
            }.Show();
        }
    }
}
