// Stand-in for Xamarin.Forms' Android platform (Forms.Init): platform services, device info, ticker, system resources, stored Application.Properties.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Handset
{
    /// <summary>
    /// Supplies Xamarin.Forms with services that run on a desktop: main-thread work and timers go
    /// onto Phone.Loop, storage and Application.Properties live in files under Phone.DataDir, and
    /// screen size, theme and named sizes are fixed values.
    /// </summary>
    sealed class PlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        /// <summary>
        /// Always false, so Forms never marshals a call; on Android it is true when called off the
        /// UI thread.
        /// </summary>
        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => Phone.Loop.Enqueue(action);
        public Ticker CreateTicker() => new InstantTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22, NamedSize.Title => 24,
            NamedSize.Subtitle => 16, NamedSize.Caption => 12, NamedSize.Header => 14, _ => 14
        };
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new Storage(Path.Combine(Phone.DataDir, "store"));
        /// <summary>
        /// Only prints the address, where Android would start an activity to open it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"[open] {uri}");
        public void StartTimer(TimeSpan interval, Func<bool> callback) => Phone.Loop.StartTimer(interval, callback);
        public void QuitApplication() { Console.WriteLine("[quit]"); Phone.Quit = true; }
        /// <summary>
        /// Every view measures 100 by 20 whatever its content or constraints, unlike Android, which
        /// measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
    }

    sealed class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    // Animations finish at once: every tick moves time on by 100 s.
    sealed class InstantTicker : Ticker
    {
        Timer timer;
        protected override void EnableTimer() => timer = new Timer(_ => Phone.Loop.Enqueue(() => SendSignals(100000), false), null, 0, 16);
        protected override void DisableTimer() { timer?.Dispose(); timer = null; }
    }

    sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var d = new ResourceDictionary();
            foreach (var key in new[] { Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.BodyStyleKey,
                Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey, Device.Styles.CaptionStyleKey })
                d[key] = new Style(typeof(Label));
            return d;
        }
    }

    // Application.Properties in properties.json in the phone's data folder: key -> [type, invariant text].
    sealed class PropertiesFile : IDeserializer
    {
        static string File => Path.Combine(Phone.DataDir, "properties.json");
        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> d = new Dictionary<string, object>();
            if (System.IO.File.Exists(File))
                foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string[]>>(System.IO.File.ReadAllText(File)))
                    d[kv.Key] = Convert.ChangeType(kv.Value[1], Type.GetType(kv.Value[0]), CultureInfo.InvariantCulture);
            return Task.FromResult(d);
        }
        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Phone.DataDir);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(properties.Where(kv => kv.Value != null).ToDictionary(kv => kv.Key,
                kv => new[] { kv.Value.GetType().FullName, Convert.ToString(kv.Value, CultureInfo.InvariantCulture) })));
            return Task.CompletedTask;
        }
    }

    sealed class Storage : IIsolatedStorageFile
    {
        readonly string root;
        public Storage(string root) => this.root = root;
        string P(string path) => Path.Combine(root, path);
        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(P(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(System.IO.File.Exists(P(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)System.IO.File.GetLastWriteTimeUtc(P(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(P(path)));
            return Task.FromResult<Stream>(new FileStream(P(path), mode, access, share));
        }
    }
}
