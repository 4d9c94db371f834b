// Stand-in for Plugin.Media: the stand-in phone hands back the file named in CrossMedia.NextFilePath, or cancels when none is set.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }
    public enum VideoQuality { Low, Medium, High }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CompressionQuality { get; set; } = 100;
        public bool SaveToAlbum { get; set; }
    }

    public class StoreVideoOptions : StoreCameraMediaOptions
    {
        public VideoQuality Quality { get; set; } = VideoQuality.High;
        public TimeSpan DesiredLength { get; set; } = TimeSpan.FromMinutes(10);
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CompressionQuality { get; set; } = 100;
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
        public void Dispose() { }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        bool IsTakeVideoSupported { get; }
        bool IsPickVideoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> TakeVideoAsync(StoreVideoOptions options);
        Task<MediaFile> PickVideoAsync();
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static string NextFilePath { get; set; }
        public static IMedia Current { get; } = new HostMedia();

        class HostMedia : IMedia
        {
            public Task<bool> Initialize() => Task.FromResult(true);
            public bool IsCameraAvailable => true;
            public bool IsTakePhotoSupported => true;
            public bool IsPickPhotoSupported => true;
            public bool IsTakeVideoSupported => true;
            public bool IsPickVideoSupported => true;
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Next();
            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Next();
            public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options) => Next();
            public Task<MediaFile> PickVideoAsync() => Next();

            static Task<MediaFile> Next()
            {
                var path = NextFilePath;
                NextFilePath = null;
                return Task.FromResult(path == null ? null : new MediaFile(path));
            }
        }
    }
}
