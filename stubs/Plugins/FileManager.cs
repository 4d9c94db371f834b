// Stand-in for FileManager.Plugin: downloads a URL over HTTP into VELVOMEX_DOWNLOADS (else a temp folder), reporting progress and status.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FileManager.Plugin.Abstractions;

namespace FileManager.Plugin.Abstractions
{
    /// <summary>
    /// Turns a URL into a download whose file name is the last URL segment unescaped, with invalid
    /// characters removed, or "download" when that is empty; a last segment a%20b.pdf gives a
    /// b.pdf. Starting it raises Created, then Downloading once headers arrive, percentages only
    /// while Content-Length is known, then 100 and Finished. Any exception deletes the partial file
    /// and raises Cancelled if AbortDownloadFile fired the token, else logs and raises Error.
    /// </summary>
    public enum FileStatus { Created, Downloading, Finished, Error, Cancelled }

    public class FileResultStatus : EventArgs
    {
        public FileResultStatus(FileStatus statusCode) { StatusCode = statusCode; }
        public FileStatus StatusCode { get; }
    }

    public class DownloadProgressEventArgs : EventArgs
    {
        public DownloadProgressEventArgs(double percentage) { Percentage = percentage; }
        public double Percentage { get; }
    }

    public interface IDownloadFile
    {
        string FileName { get; }
        string DestinationPathName { get; }
        string MimeType { get; }
        event EventHandler<FileResultStatus> FileDownloadCallback;
        event EventHandler<DownloadProgressEventArgs> FileDownloadProgress;
    }

    public interface IUploadFile { }

    public interface IFileManager
    {
        IDownloadFile CreateFileDownload(string url);
        Task StartDownloadFile(IDownloadFile file);
        void AbortDownloadFile(IDownloadFile file);
    }
}

namespace FileManager.Plugin
{
    public static class CrossFileManager
    {
        public static IFileManager Current { get; } = new HttpFileManager();

        class DownloadFile : IDownloadFile
        {
            public string Url { get; set; }
            public string FileName { get; set; }
            public string DestinationPathName { get; set; }
            public string MimeType { get; set; }
            public CancellationTokenSource Cancel { get; } = new CancellationTokenSource();
            public event EventHandler<FileResultStatus> FileDownloadCallback;
            public event EventHandler<DownloadProgressEventArgs> FileDownloadProgress;
            public void Status(FileStatus s) => FileDownloadCallback?.Invoke(this, new FileResultStatus(s));
            public void Progress(double p) => FileDownloadProgress?.Invoke(this, new DownloadProgressEventArgs(p));
        }

        class HttpFileManager : IFileManager
        {
            static readonly HttpClient Http = new HttpClient();

            public IDownloadFile CreateFileDownload(string url)
            {
                var name = Uri.TryCreate(url, UriKind.Absolute, out var u) ? Uri.UnescapeDataString(u.Segments.Last()).Trim('/') : "";
                var dir = Environment.GetEnvironmentVariable("VELVOMEX_DOWNLOADS");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "velvomex-downloads");
                name = string.IsNullOrEmpty(name) ? "download" : string.Concat(name.Split(Path.GetInvalidFileNameChars()));
                return new DownloadFile { Url = url, FileName = name, DestinationPathName = Path.Combine(dir, name) };
            }

            public async Task StartDownloadFile(IDownloadFile file)
            {
                var f = (DownloadFile)file;
                f.Status(FileStatus.Created);
                try
                {
                    using (var response = await Http.GetAsync(f.Url, HttpCompletionOption.ResponseHeadersRead, f.Cancel.Token))
                    {
                        response.EnsureSuccessStatusCode();
                        f.MimeType = response.Content.Headers.ContentType?.MediaType;
                        f.Status(FileStatus.Downloading);
                        var length = response.Content.Headers.ContentLength;
                        Directory.CreateDirectory(Path.GetDirectoryName(f.DestinationPathName));
                        using (var input = await response.Content.ReadAsStreamAsync())
                        using (var output = File.Create(f.DestinationPathName))
                        {
                            var buffer = new byte[81920];
                            long done = 0;
                            int read;
                            while ((read = await input.ReadAsync(buffer, 0, buffer.Length, f.Cancel.Token)) > 0)
                            {
                                await output.WriteAsync(buffer, 0, read, f.Cancel.Token);
                                done += read;
                                if (length > 0) f.Progress(done * 100.0 / length.Value);
                            }
                        }
                    }
                    f.Progress(100);
                    f.Status(FileStatus.Finished);
                }
                catch (Exception ex)
                {
                    if (File.Exists(f.DestinationPathName)) File.Delete(f.DestinationPathName);
                    if (!f.Cancel.IsCancellationRequested) Console.Error.WriteLine($"[download] {f.Url}: {ex.Message}");
                    f.Status(f.Cancel.IsCancellationRequested ? FileStatus.Cancelled : FileStatus.Error);
                }
            }

            public void AbortDownloadFile(IDownloadFile file) => ((DownloadFile)file).Cancel.Cancel();
        }
    }
}
