// Stand-in for Plugin.Media: the stand-in phone hands back the file named in CrossMedia.NextFilePath, or cancels when none is set.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public int CompressionQuality { get; set; } = 100;
    }

    public class StoreVideoOptions : StoreCameraMediaOptions { }

    public class PickMediaOptions
    {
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
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> TakeVideoAsync(StoreVideoOptions options);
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
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Next();
            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Next();
            public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options) => Next();

            static Task<MediaFile> Next()
            {
                var path = NextFilePath;
                NextFilePath = null;
                // The options are ignored: the file is handed back where it already is, while
                // Plugin.Media stores a taken photo or video under the Directory and Name given.
                return Task.FromResult(path == null ? null : new MediaFile(path));
            }
        }
    }
}
