// Stand-in for the Android app's device services (002_VelvoMexDroid's DependencyService implementations) and the phone's camera and push inbox.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.FirebasePushNotification;
using Plugin.Media;
using Plugin.Settings;
using Prism;
using Prism.Ioc;
using VelvoMex.Dependencys;
using Xamarin.Forms;

namespace Handset
{
    public sealed class DeviceServices : IDevice, IGetToken, IMessageToast, IDocumentViewer, ISettingPrompt,
        IFireBaseSubscribe, IThumbImageVideo, IMobileFeature, IPlatformInitializer
    {
        // Starts the phone with its data next to the settings file, with the camera and push commands.
        public static void Start()
        {
            Phone.Start(Path.GetDirectoryName(Path.GetFullPath(CrossSettings.SettingsFile)));
            PushNotifyLocal.Plugin.CrossLocalNotifications.Shown.Clear();
            Phone.Commands["photo"] = ("photo PATH   the next photo/video taken or picked is that file (no PATH: the next one is cancelled)", Photo);
            Phone.Commands["notify"] = ("notify k=v.. tap a push notification carrying that data (e.g. notify key=VPTT ID=12)", Notify);
            CrossFirebasePushNotification.Current.ClearHandlers(); // pushes reach only the app started next
        }

        // Prism's platform initializer: registers the device services with DependencyService.
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            var s = this;
            DependencyService.RegisterSingleton<IDevice>(s);
            DependencyService.RegisterSingleton<IGetToken>(s);
            DependencyService.RegisterSingleton<IMessageToast>(s);
            DependencyService.RegisterSingleton<IDocumentViewer>(s);
            DependencyService.RegisterSingleton<ISettingPrompt>(s);
            DependencyService.RegisterSingleton<IFireBaseSubscribe>(s);
            DependencyService.RegisterSingleton<IThumbImageVideo>(s);
            DependencyService.RegisterSingleton<IMobileFeature>(s);
        }

        static string Photo(string path)
        {
            if (path.Length > 0 && !File.Exists(path)) return $"(no file {path})";
            CrossMedia.NextFilePath = path.Length > 0 ? Path.GetFullPath(path) : null;
            return path.Length > 0 ? $"(camera/gallery will hand back {CrossMedia.NextFilePath})" : "(the next camera/gallery pick is cancelled)";
        }

        static string Notify(string data)
        {
            CrossFirebasePushNotification.Current.RaiseNotificationOpened(data.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => (object)(p.Length > 1 ? p[1] : "")));
            return null;
        }

        static string Kept(string name, Func<string> make)
        {
            var file = Path.Combine(Phone.DataDir, name);
            if (!File.Exists(file)) File.WriteAllText(file, make());
            return File.ReadAllText(file).Trim();
        }

        public Task<string> GetIdentifier() => Task.FromResult(Kept("device-id.txt", () => Guid.NewGuid().ToString("N").Substring(0, 16)));
        /// <summary>
        /// Unlike GetToken_Droid, which returns the Firebase plugin's current token, this makes a
        /// random token once and keeps it in the data folder.
        /// </summary>
        public Task<string> Get_Token(string senderID) => Task.FromResult(Kept("push-token.txt", () => "tok-" + Guid.NewGuid().ToString("N")));
        /// <summary>
        /// Only the message is printed; duration, gravity, style and colour are ignored, unlike
        /// MessageToast_Droid.
        /// </summary>
        public void ShowToast(string message, int duration, int gravity, string style, string backgroundcolor) => Console.WriteLine($"[toast] {message}");
        public void ShowDocumentFile(string filepath) => Console.WriteLine($"[open document] {filepath}");
        public void ShowOnlineFile(string url) => Console.WriteLine($"[open document] {url}");
        /// <summary>
        /// Prints every time, while SettingPrompt_Droid shows nothing when GPS is already on.
        /// </summary>
        public void Location() => Console.WriteLine("[settings] the phone asks to turn on location");

        public Task Subscribe(string topic)
        {
            CrossFirebasePushNotification.Current.Subscribe(topic);
            return Task.CompletedTask;
        }

        public ImageSource GenerateThumbImage(string url, long usecond)
        {
            var file = Path.Combine(Directory.CreateDirectory(Path.Combine(Phone.DataDir, "files", "thumbs")).FullName, Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(url))) + ".png");
            // Every URL gets the same fixed image, where ThumbImageVideo_Droid reads a real frame.
            if (!File.Exists(file)) File.WriteAllBytes(file, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
            return ImageSource.FromFile(file);
        }

        /// <summary>
        /// The file is copied unchanged, whereas MobileFeature_Droid re-encodes it.
        /// </summary>
        public Task<bool> CompressVideo(string inputPath, string outputPath)
        {
            if (!File.Exists(inputPath)) return Task.FromResult(false);
            File.Copy(inputPath, outputPath, true);
            return Task.FromResult(true);
        }
    }
}
