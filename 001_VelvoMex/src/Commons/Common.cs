/*
 * Gathers the app's shared UI helpers: a busy flag on whatever page is on screen, alerts and
 * confirms, toasts, camera and gallery capture, turning media into bytes or Base64, text checks
 * and accent stripping, and network and location queries. UI work is sent to the main thread with
 * Device.BeginInvokeOnMainThread, and alerts go through Application.Current.MainPage. The camera
 * methods initialize CrossMedia before each use and then call CheckPermissions. CheckPermissions
 * shows an alert and returns false when the permission stays refused. PickMultiPhotosAsync builds
 * on PickPhoto and MediaFile2ByteArray, and the file-type checks share Ext.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using VelvoMex.Dependencys;
using VelvoMex.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace VelvoMex.Commons
{
    public class Common : ICommon
    {
        /// <summary>
        /// Walks down container pages to the one on screen: a master-detail page recurses into
        /// Detail, navigation and tabbed pages into CurrentPage, and any other page comes back as
        /// is. For a MasterDetailPage whose Detail is a NavigationPage, the result is the top page
        /// of that stack, and a null page gives null.
        /// </summary>
        static Page CurrentPage(Page p) => p is MasterDetailPage m ? CurrentPage(m.Detail) : p is NavigationPage n ? CurrentPage(n.CurrentPage) : p is TabbedPage t ? CurrentPage(t.CurrentPage) : p;

        static void SetBusy(bool busy) => Device.BeginInvokeOnMainThread(() =>
        {
            var main = Application.Current?.MainPage;
            // The last entry of ModalStack is the newest modal, so the flag lands on the modal the
            // user sees. With no modals the ?? falls back to MainPage, and with no MainPage the
            // page is null and nothing is set.
            var page = CurrentPage(main?.Navigation.ModalStack.LastOrDefault() ?? main);
            if (page != null) page.IsBusy = busy;
        });

        public void ShowLoading(string message = null) => SetBusy(true);

        public void HideLoading() => SetBusy(false);

        public async Task<MediaFile> TakePhoto()
        {
            await CrossMedia.Current.Initialize();
            if (!await CheckPermissions(Permission.Camera, "Máy ảnh")) return null;
            // The file goes into a VelvoMex directory, named IMG_ plus local time to the second in
            // yyyyMMdd_HHmmss form, at compression quality 75.
            return await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Directory = "VelvoMex", Name = $"IMG_{DateTime.Now:yyyyMMdd_HHmmss}.jpg", CompressionQuality = 75 });
        }

        public async Task<MediaFile> PickPhoto()
        {
            await CrossMedia.Current.Initialize();
            // Picked images are recompressed to quality 75, like camera photos.
            return await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { CompressionQuality = 75 });
        }

        public async Task<MediaFile> TakeVideo()
        {
            await CrossMedia.Current.Initialize();
            if (!await CheckPermissions(Permission.Camera, "Máy ảnh")) return null;
            // Videos use the same second-precision naming with a VID_ prefix, and no compression
            // option is set.
            return await CrossMedia.Current.TakeVideoAsync(new StoreVideoOptions { Directory = "VelvoMex", Name = $"VID_{DateTime.Now:yyyyMMdd_HHmmss}.mp4" });
        }

        /// <summary>
        /// Returns at most one item: null when nothing was picked, otherwise a one-element list
        /// holding the path and the file's bytes.
        /// </summary>
        public async Task<IList<MediaFileResult>> PickMultiPhotosAsync()
        {
            var file = await PickPhoto();
            return file == null ? null : new List<MediaFileResult> { new MediaFileResult { Path = file.Path, DataArray = MediaFile2ByteArray(file) } };
        }

        public void Alert(string title, string message) => Alert(title, message, "Đóng");

        /// <summary>
        /// Queues the alert and returns before it is dismissed; use AlertAsync to wait for it.
        /// </summary>
        public void Alert(string title, string message, string cancelText) => Device.BeginInvokeOnMainThread(async () => await AlertAsync(title, message, cancelText));

        /// <summary>
        /// MainPage is dereferenced without a null check, so this needs a main page to be set.
        /// </summary>
        public Task AlertAsync(string title, string message, string cancelText = "Đóng") => Application.Current.MainPage.DisplayAlert(title, message, cancelText);

        /// <summary>
        /// Completes with true when okText is tapped and false for cancelText.
        /// </summary>
        public Task<bool> Confirm(string title, string message, string okText, string cancelText) => Application.Current.MainPage.DisplayAlert(title, message, okText, cancelText);

        /// <summary>
        /// Every overload ends in the four-argument form with position 3; this one passes time 2000
        /// and no colour.
        /// </summary>
        public void Toast(string message) => Toast(message, 2000, 3);

        /// <summary>
        /// The ToastColor overload passes red #FF0000, ToastType passes #FA8231, and
        /// ToastMessageType passes no colour.
        /// </summary>
        public void Toast(string message, int time, Toast.ToastColor color) => Toast(message, time, 3, "#FF0000");

        public void Toast(string message, int time, ToastMessageType type) => Toast(message, time, 3);

        public void Toast(string message, int time, ToastType type) => Toast(message, time, 3, "#FA8231");

        public void Toast(string message, int time, int viTri, string color = null)
        {
            var toast = DependencyService.Get<IMessageToast>();
            // When no IMessageToast is registered, the text only goes to debug output, so a
            // missing platform implementation does not throw.
            if (toast != null) Device.BeginInvokeOnMainThread(() => toast.ShowToast(message, time, viTri, null, color));
            else Debug.WriteLine("Toast: " + message);
        }

        public async Task<bool> CheckPermissions(Permission permission, string thongbao)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status != PermissionStatus.Granted)
                (await CrossPermissions.Current.RequestPermissionsAsync(permission)).TryGetValue(permission, out status);
            if (status == PermissionStatus.Granted) return true;
            await AlertAsync("Thông báo", $"Vui lòng cấp quyền {thongbao} cho ứng dụng để sử dụng chức năng này.");
            return false;
        }

        /// <summary>
        /// Reads a public instance property by name through reflection and gives null when obj is
        /// null or the property does not exist.
        /// </summary>
        public object GetValObjDy(object obj, string propertyName) => obj?.GetType().GetProperty(propertyName)?.GetValue(obj);

        /// <summary>
        /// Only url, loai and isLinkOnline are forwarded to the three-argument form.
        /// </summary>
        public void OpenFileDocument(string tenfile, string fileid, string url, string loai, bool isLinkOnline) => OpenFileDocument(url, loai, isLinkOnline);

        public void OpenFileDocument(string url, string loai, bool isLinkOnline)
        {
            var viewer = DependencyService.Get<IDocumentViewer>();
            if (viewer == null) Debug.WriteLine("OpenFileDocument: " + url);
            else if (isLinkOnline) viewer.ShowOnlineFile(url);
            else viewer.ShowDocumentFile(url);
        }

        /// <summary>
        /// The bytes are read synchronously, then returned inside an already-finished task.
        /// </summary>
        public Task<string> MediaFile2Base64(MediaFile mediaFile) => Task.FromResult(Convert.ToBase64String(MediaFile2ByteArray(mediaFile)));

        public byte[] MediaFile2ByteArray(MediaFile mediaFile)
        {
            // Copies the whole media stream into memory, and both streams are disposed on return.
            using (var stream = mediaFile.GetStream())
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        public async Task<string> URLToBase64(string url)
        {
            using (var client = new HttpClient())
                return Convert.ToBase64String(await client.GetByteArrayAsync(url));
        }

        public string ImageToBase64(string path) => Convert.ToBase64String(File.ReadAllBytes(path));

        /// <summary>
        /// Time comes before the day, and the / and : come from the current culture's separators;
        /// null gives an empty string.
        /// </summary>
        public string DateTimeToString(DateTime? ngay) => ngay?.ToString("HH:mm dd/MM/yyyy") ?? "";

        /// <summary>
        /// char.IsDigit accepts any Unicode decimal digit, not only 0-9; null or empty is not a
        /// number.
        /// </summary>
        public bool IsNumber(string number) => !string.IsNullOrEmpty(number) && number.All(char.IsDigit);

        /// <summary>
        /// A leading 0 followed by 9 or 10 digits, so 10 or 11 characters in all; a number written
        /// with a leading + fails.
        /// </summary>
        public bool IsPhoneNumber(string number) => Regex.IsMatch(number ?? "", @"^0\d{9,10}$");

        public bool IsValidEmail(string email) => Regex.IsMatch(email ?? "", @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// Drops any query string before taking the extension, then lowercases it, so file.PDF?x=1
        /// gives .pdf and null gives an empty string.
        /// </summary>
        static string Ext(string file) => Path.GetExtension((file ?? "").Split('?')[0]).ToLower();

        public bool TypeDocument(string file) => new[] { ".pdf", ".doc", ".docx", ".xls", ".xlsx" }.Contains(Ext(file));

        /// <summary>
        /// True for image and .mp4 extensions, not for documents.
        /// </summary>
        public bool CheckDocument(string file) => new[] { ".jpg", ".jpeg", ".png", ".mp4" }.Contains(Ext(file));

        /// <summary>
        /// 10 * 1024 * 1024 is 10,485,760 bytes; a file of exactly that size passes, and null
        /// fails.
        /// </summary>
        public bool CheckFileSize(byte[] byteCount) => byteCount != null && byteCount.Length <= 10 * 1024 * 1024;

        public string RemoveUnicode(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            // đ and Đ have no decomposition, so they are mapped by hand first. FormD then splits
            // other accented letters into a base letter plus combining marks, the marks are
            // dropped and FormC recomposes the rest, so Đường becomes Duong. Null or empty text is
            // returned unchanged.
            var chars = text.Replace('đ', 'd').Replace('Đ', 'D').Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(chars.ToArray()).Normalize(NormalizationForm.FormC);
        }

        public List<string> SplitStringToListFile(string strFile, string[] arrSplit, string urlSub) =>
            (strFile ?? "").Split(arrSplit ?? new[] { "@", "☺" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim()).Where(x => x != "")
                .Select(x => x.StartsWith("http") ? x : urlSub + x).ToList();

        /// <summary>
        /// Only reads the reported access level; it does not contact any server.
        /// </summary>
        public Task<bool> CheckInternet() => Task.FromResult(Connectivity.NetworkAccess == NetworkAccess.Internet);

        public async Task<Location> GetLocation()
        {
            try
            {
                // Waits up to 10 seconds for a medium-accuracy fix and falls back to the last
                // cached position when that is null. Any exception, such as refused permission or
                // location being turned off, is logged and gives null.
                return await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)))
                    ?? await Geolocation.GetLastKnownLocationAsync();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
                return null;
            }
        }
    }
}
