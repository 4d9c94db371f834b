/*
 * Picks how each media item is drawn from its LoaiFile: "1" gives the image template and "2" the
 * video template. Anything else gives the file template, including a null item or a null LoaiFile.
 */
using VelvoMex.ViewModels.ExtendPage;
using Microsoft.AppCenter.Crashes;
using System;
using System.Diagnostics;
using Xamarin.Forms;

namespace VelvoMex.DataTemplates.MediaView
{
    public class MediaViewTemplate : DataTemplateSelector
    {
        readonly DataTemplate ImageViewTemplate;
        readonly DataTemplate VideoViewTemplate;
        readonly DataTemplate FileViewTemplate;

        /// <summary>
        /// The three templates are built once, here, and reused for every item, so selecting a
        /// template only returns a shared instance.
        /// </summary>
        public MediaViewTemplate()
        {
            ImageViewTemplate = new DataTemplate(typeof(ImageViewTemplateXAML));
            VideoViewTemplate = new DataTemplate(typeof(VideoViewTemplateXAML));
            FileViewTemplate = new DataTemplate(typeof(FileViewTemplateXAML));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // An item that is not an ArrayImage throws on the cast. The error is tracked and the
            // file template is returned.
            try
            {
                var model = (ArrayImage)item;
                switch (model?.LoaiFile)
                {
                    case "1":
                        return ImageViewTemplate;
                    case "2":
                        return VideoViewTemplate;
                    default:
                        return FileViewTemplate;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
                return FileViewTemplate;
            }
        }
    }
}
