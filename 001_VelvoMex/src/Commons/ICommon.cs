/*
 * Declares the app-wide helper contract that screens use for user feedback (loading indicator,
 * alerts, confirm dialogs, toasts), for taking or picking photos and videos and turning media into
 * Base64 or bytes, for permission, internet and location checks, and for string and file checks
 * such as number, phone, email, document type and file size. Only signatures are fixed here, so
 * the behaviour comes from whichever implementation is registered.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using VelvoMex.Services;
using Xamarin.Essentials;

namespace VelvoMex.Commons
{
    public interface ICommon
    {
        void ShowLoading(string message = null);
        void HideLoading();
        Task<MediaFile> TakePhoto();
        Task<MediaFile> PickPhoto();
        Task<MediaFile> TakeVideo();
        void Alert(string title, string message, string cancelText);
        void Alert(string title, string message);
        Task<bool> CheckPermissions(Permission permission, string thongbao);
        /// <summary>
        /// The five Toast overloads differ only in how the look is chosen: an int position with an
        /// optional color string, nothing at all, or one of three enums.
        /// </summary>
        void Toast(string message, int time, int viTri, string color = null);
        void Toast(string message);
        void Toast(string message, int time, Toast.ToastColor color);
        void Toast(string message, int time, ToastMessageType type);
        void Toast(string message, int time, ToastType type);
        object GetValObjDy(object obj, string propertyName);
        void OpenFileDocument(string tenfile, string fileid, string url, string loai, bool isLinkOnline);
        void OpenFileDocument(string url, string loai, bool isLinkOnline);
        Task<string> MediaFile2Base64(MediaFile mediaFile);
        byte[] MediaFile2ByteArray(MediaFile mediaFile);
        Task<string> URLToBase64(string url);
        string DateTimeToString(DateTime? ngay);
        string ImageToBase64(string path);
        Task<bool> Confirm(string title, string message, string okText, string cancelText);
        /// <summary>
        /// Unlike the two Alert overloads, this one can be awaited, and cancelText has a default.
        /// </summary>
        Task AlertAsync(string title, string message, string cancelText = "Đóng");
        bool IsNumber(string number);
        bool IsPhoneNumber(string number);
        bool IsValidEmail(string email);
        bool TypeDocument(string file);
        bool CheckDocument(string file);
        string RemoveUnicode(string text);
        List<string> SplitStringToListFile(string strFile, string[] arrSplit, string urlSub);
        Task<IList<MediaFileResult>> PickMultiPhotosAsync();
        bool CheckFileSize(byte[] byteCount);
        Task<bool> CheckInternet();
        Task<Location> GetLocation();
    }
}
