// Stand-in for Microsoft.AppCenter and Microsoft.AppCenter.Crashes: writes starts and tracked errors to standard error.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Prints started service names and tracked errors to standard error, sending nothing.
    /// </summary>
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) =>
            Console.Error.WriteLine("[appcenter] start: " + string.Join(", ", services.Select(s => s.Name)));
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            Console.Error.WriteLine("[crashes] " + exception + (properties == null ? "" : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value))));
    }
}
