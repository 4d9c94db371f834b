using System;

namespace VelvoMex.Services.ApiConnect
{
    /// <summary>
    /// The setting that points the app's server addresses at another server: when the environment
    /// variable VELVOMEX_SERVER is set (e.g. http://127.0.0.1:5080), an address takes its scheme, host
    /// and port from it and keeps its path; unset, the address stays as written.
    /// </summary>
    public static class ServerAddress
    {
        public static string Of(string url)
        {
            var server = Environment.GetEnvironmentVariable("VELVOMEX_SERVER");
            if (string.IsNullOrEmpty(server)) return url;
            var target = new Uri(server);
            return new UriBuilder(url) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri.ToString();
        }
    }
}
