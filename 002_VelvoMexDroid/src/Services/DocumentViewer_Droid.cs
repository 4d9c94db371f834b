/*
 * Opens documents in an external app by sending a view intent through a chooser, for either a file
 * in the app's internal files folder or a remote URL. Both methods derive the MIME type from the
 * extension. If no app can handle the intent, they show a toast instead, and they report any
 * exception to App Center before breaking into an attached debugger.
 */
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Support.V4.Content;
using Android.Webkit;
using Android.Widget;
using VelvoMex.Commons;
using VelvoMex.Dependencys;
using Java.IO;
using Microsoft.AppCenter.Crashes;
using System;
using System.Diagnostics;
using System.IO;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(VelvoMex.Droid.Services.DocumentViewer_Droid))]
namespace VelvoMex.Droid.Services
{
    public class DocumentViewer_Droid : IDocumentViewer
    {
        /// <summary>
        /// filepath is relative to the app's FilesDir and is combined with it to build the full
        /// path.
        /// </summary>
        public void ShowDocumentFile(string filepath)
        {
            try
            {
                // FileProvider resolves this authority to the provider that the app registers
                // under its own package name.
                var authority = Forms.Context.ApplicationContext.PackageName+ ".fileprovider";
                // The path is lowercased so the extension lookup matches. For example,
                // "Report.PDF" gives "pdf", which maps to "application/pdf", while an unknown
                // extension yields null and falls back to the wildcard type.
                var MimeMapping = Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(Android.Webkit.MimeTypeMap.GetFileExtensionFromUrl(filepath.ToLower()));
                if(MimeMapping == null) MimeMapping = "*/*";
                Android.Net.Uri uri;
                Intent intent = new Intent(Intent.ActionView);
                var file = new Java.IO.File(System.IO.Path.Combine(Forms.Context.FilesDir.Path, filepath));
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    uri = FileProvider.GetUriForFile(Forms.Context.ApplicationContext, authority, file);
                }
                else
                {
                    uri = Android.Net.Uri.FromFile(file);
                }
                intent.SetDataAndType(uri, MimeMapping);
                // Grants the receiving app access to the content URI, which it could not open
                // otherwise.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
                // NewTask is needed because the start comes from an application context rather
                // than an activity, and NoHistory keeps the viewer off the back stack.
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.NoHistory);

                PackageManager manager = Forms.Context.ApplicationContext.PackageManager;
                // A null result means no installed app can handle this type, so the chooser is
                // skipped.
                if (intent.ResolveActivity(manager) != null)
                {
                    Forms.Context.StartActivity(Intent.CreateChooser(intent, "Chọn ứng dụng"));
                }
                else
                {
                    Toast.MakeText(Forms.Context, "Không tìm thấy ứng dụng mở file !", ToastLength.Long).Show();
                }
            }catch(Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        public void ShowOnlineFile(string url)
        {
            try
            {
                
                string extension = System.IO.Path.GetExtension(url);
                string mimeType = null;

                if (!string.IsNullOrWhiteSpace(extension))
                {
                    // GetExtension returns a value such as ".pdf", and trimming gives "pdf". With
                    // no extension the MIME type stays null and the intent carries no type.
                    extension = extension.Trim(new char[] { '.', ' ' });
                    mimeType = Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
                }

                Android.Net.Uri uri = Android.Net.Uri.Parse(url);
                Intent intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(uri, mimeType);
                // SetFlags replaces any existing flags rather than adding to them.
                intent.SetFlags(ActivityFlags.NewDocument | ActivityFlags.NewTask);

                PackageManager manager = Forms.Context.ApplicationContext.PackageManager;
                if (intent.ResolveActivity(manager) != null)
                {
                    Forms.Context.StartActivity(Intent.CreateChooser(intent, "Chọn ứng dụng"));
                }
                else
                {
                    Toast.MakeText(Forms.Context, "Không tìm thấy ứng dụng mở file !", ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
    }
}
