// Stand-in for Stormlion.PhotoBrowser: prints the photos it shows to standard output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Stormlion.PhotoBrowser
{
    public class Photo
    {
        public string URL { get; set; }
    }

    public class PhotoBrowser
    {
        public List<Photo> Photos { get; set; }
        public Action<int> ActionButtonPressed { get; set; }
        public bool iOS_ZoomPhotosToFill { get; set; }
        public int Android_ContainerPaddingPx { get; set; }
        /// <summary>
        /// ActionButtonPressed and the platform settings are ignored here.
        /// </summary>
        public void Show() => Console.WriteLine("[photobrowser] show: " + string.Join(", ", (Photos ?? new List<Photo>()).Select(p => p.URL)));
        public static void Close() => Console.WriteLine("[photobrowser] close");
    }
}
