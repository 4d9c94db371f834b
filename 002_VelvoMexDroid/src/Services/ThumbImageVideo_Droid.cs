/*
 * Grabs a still frame from a video at a given time and hands it to Xamarin.Forms as a PNG-backed
 * ImageSource.
 */
using System.Collections.Generic;
using System.IO;
using Android.Graphics;
using Android.Media;
using VelvoMex.Dependencys;
using Xamarin.Forms;

[assembly: Dependency(typeof(VelvoMex.Droid.Services.ThumbImageVideo_Droid))]
namespace VelvoMex.Droid.Services
{
    public class ThumbImageVideo_Droid : IThumbImageVideo
    {
        // url is the server's video address, so the frame is read with MediaMetadataRetriever (ThumbnailUtils takes local files only).
        public ImageSource GenerateThumbImage(string url, long usecond)
        {
            var retriever = new MediaMetadataRetriever();
            retriever.SetDataSource(url, new Dictionary<string, string>());
            // The time is in microseconds; with no option given, the nearest sync frame is
            // returned, not the exact one.
            var bitmap = retriever.GetFrameAtTime(usecond);
            retriever.Release();
            var stream = new MemoryStream();
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
            var bytes = stream.ToArray();
            // Each read gets a fresh stream over the same bytes.
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }
    }
}
