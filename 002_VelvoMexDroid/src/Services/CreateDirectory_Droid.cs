using System.IO;
using VelvoMex.Dependencys;
using Environment = Android.OS.Environment;

[assembly: Xamarin.Forms.Dependency(typeof(VelvoMex.Droid.Services.CreateDirectory_Droid))]
namespace VelvoMex.Droid.Services
{
    public class CreateDirectory_Droid : ICreateDirectory
    {
        // Under the app's files (where DocumentViewer_Droid opens files) and the app's own Pictures folder; created if missing.
        public string DirectoryPath(string directoryName) => Directory.CreateDirectory(Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, directoryName)).FullName;

        public string PictureDirectoryPath(string pictureDirectoryPath) => Directory.CreateDirectory(Path.Combine(Android.App.Application.Context.GetExternalFilesDir(Environment.DirectoryPictures).AbsolutePath, pictureDirectoryPath)).FullName;
    }
}
