/*
 * Runs the tapped item's XemFile command, passing the item's ImageURL. The item is read from the
 * button's CommandParameter as an ArrayImage.
 */
using VelvoMex.Services.MediaView;
using Microsoft.AppCenter.Crashes;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelvoMex.ViewModels.ExtendPage;

namespace VelvoMex.DataTemplates.MediaView
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class FileViewTemplateXAML : StackLayout
    {
        public FileViewTemplateXAML()
        {
            InitializeComponent();
        }

        private void XemFile_Clicked(object sender, EventArgs e)
        {
            // If the parameter is not an ArrayImage, the cast throws. The error goes to App Center
            // Crashes and does not escape the handler.
            try
            {
                var array = (ArrayImage)((Button)sender).CommandParameter;
                if (array != null)
                {
                    array.XemFile.Execute(array.ImageURL);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
