// Stand-in for Xamarin.Essentials (device part) on the stand-in phone: app info, cache folder, launcher (prints [open] uri), network (always Internet) and a GPS fix (VELVOMEX_GPS "lat,lng").
using System;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string VersionString => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "1.0";
    }

    public static class FileSystem
    {
        public static string CacheDirectory => System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "velvomex-cache")).FullName;
    }

    public static class Launcher
    {
        /// <summary>
        /// Only prints the uri; Xamarin.Essentials hands it to the system to open.
        /// </summary>
        public static Task OpenAsync(string uri) { Console.WriteLine($"[open] {uri}"); return Task.CompletedTask; }
    }

    public enum NetworkAccess { Unknown = 0, None = 1, Local = 2, ConstrainedInternet = 3, Internet = 4 }

    public static class Connectivity
    {
        /// <summary>
        /// Fixed at Internet; Xamarin.Essentials reports the device's actual access.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public enum GeolocationAccuracy { Default = 0, Lowest = 1, Low = 2, Medium = 3, High = 4, Best = 5 }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout) { DesiredAccuracy = accuracy; Timeout = timeout; }
        public TimeSpan Timeout { get; set; }
        public GeolocationAccuracy DesiredAccuracy { get; set; } = GeolocationAccuracy.Default;
    }

    public class Location
    {
        public Location() { }
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; Timestamp = DateTimeOffset.UtcNow; }
        public DateTimeOffset Timestamp { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Accuracy { get; set; }
    }

    public static class Geolocation
    {
        static Location Fix()
        {
            var p = (Environment.GetEnvironmentVariable("VELVOMEX_GPS") ?? "10.7540,106.6634").Split(',');
            return new Location(double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture)) { Accuracy = 10 };
        }
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Fix());
        /// <summary>
        /// Ignores the request's accuracy and timeout; Xamarin.Essentials queries the device.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(Fix());
    }
}
