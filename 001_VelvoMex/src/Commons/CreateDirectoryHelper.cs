/*
 * Returns a cache-directory path for a new .mp4 named by local time down to milliseconds.
 */
using System;
using System.IO;
using Xamarin.Essentials;

namespace VelvoMex.Commons
{
    public static class CreateDirectoryHelper
    {
        public static string CreateNewVideoPath() => Path.Combine(FileSystem.CacheDirectory, $"VID_{DateTime.Now:yyyyMMdd_HHmmssfff}.mp4");
    }
}
