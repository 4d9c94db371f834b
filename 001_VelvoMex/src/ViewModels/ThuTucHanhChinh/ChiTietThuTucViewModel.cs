/*
 * Shows the details of one procedure, fetched by the ThuTucID passed on first navigation, and
 * manages its attached files. DownloadFile either previews a file whose path CheckDocument
 * accepts, or starts or aborts a download stored on the item's FileDownload. That download's
 * callbacks update the item's IsLoading, IsLoadComplete and ProccessCurrent, and raise a local
 * notification or a snackbar depending on App.IsBackground. XemTapTin opens a completed download
 * in Modal_ViewMedia or in the platform document viewer. LoaiTimKiem is a plain string selection
 * set by ChonLoaiCommand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Dependencys;
using VelvoMex.Models;
using FileManager.Plugin;
using FileManager.Plugin.Abstractions;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using PushNotifyLocal.Plugin;
using PushNotifyLocal.Plugin.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace VelvoMex.ViewModels.ThuTucHanhChinh
{
    public class ChiTietThuTucViewModel : ViewModelBase
    {
        private DM_ThuTuc_Detail_Result _dm_ThuTuc;
        private bool _isHaveFiles;

        /// <summary>
        /// Starts at "1". ChonLoaiCommand overwrites it with whatever string the view passes as the
        /// command parameter.
        /// </summary>
        private string _loaiTimKiem = "1";

        public ChiTietThuTucViewModel(INavigationService navigationService, ICommon common,
            IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }

        public DM_ThuTuc_Detail_Result DM_ThuTuc
        {
            get => _dm_ThuTuc;
            set => SetProperty(ref _dm_ThuTuc, value);
        }

        public string LoaiTimKiem
        {
            get => _loaiTimKiem;
            set => SetProperty(ref _loaiTimKiem, value);
        }

        public bool IsHaveFiles
        {
            get => _isHaveFiles;
            set => SetProperty(ref _isHaveFiles, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Data loads only on a New navigation, so returning to this page with Back keeps the
            // loaded detail and the download state of each file. The cast throws if ThuTucID is
            // missing or is not an int.
            if (parameters.GetNavigationMode() == Prism.Navigation.NavigationMode.New)
            {
                var id = (int) parameters["ThuTucID"];
                InitData(id);
            }
        }

        public ICommand XemTapTin
        {
            get
            {
                return new Command<DVC_DMFile>(async (item) =>
                {
                    // A file can be opened only after its own download has finished. FileDownload
                    // must exist, no download may be running for it, and the Finished callback
                    // must have set IsLoadComplete.
                    if (item.FileDownload == null || item.IsLoading || !item.IsLoadComplete)
                    {
                        _common.Toast("Đường dẫn file Không tồn tại!", 2000, 2);
                        return;
                    }

                    var path = item.FileDownload.DestinationPathName;
                    var extension = item.FileDownload.MimeType;

                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    var navigationParams = new NavigationParameters();
                    // CheckDocument chooses the route. True sends a one-element path list with
                    // position 0 to Modal_ViewMedia; false hands the local path to the platform
                    // IDocumentViewer.
                    if (_common.CheckDocument(path))
                    {
                        var listpath = new List<string> {path};
                        navigationParams.Add("ImgURL", listpath);
                        navigationParams.Add("Pos", 0);
                        await NavigationService.NavigateAsync(new Uri("/Modal_ViewMedia", UriKind.Relative),
                            navigationParams);
                    }
                    else
                    {
                        DependencyService.Get<IDocumentViewer>().ShowDocumentFile(path);
                    }

                    IsBusy = false;
                });
            }
        }

        public ICommand DownloadFile
        {
            get
            {
                return new Command<DVC_DMFile>(async (item) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    // Template_Trong is the remote source. For paths CheckDocument rejects, it
                    // becomes the argument to CreateFileDownload.
                    var path = item.Template_Trong;
                    if (string.IsNullOrEmpty(path))
                    {
                        _common.Toast("Đường dẫn file Không tồn tại!", 2000, 2);
                        IsBusy = false;
                        return;
                    }

                    // This is the same preview route as XemTapTin, but it uses the remote path
                    // directly, with no download.
                    if (_common.CheckDocument(path))
                    {
                        var listpath = new List<string> {path};
                        var navigationParams = new NavigationParameters();
                        navigationParams.Add("ImgURL", listpath);
                        navigationParams.Add("Pos", 0);
                        await NavigationService.NavigateAsync(new Uri("/Modal_ViewMedia", UriKind.Relative),
                            navigationParams);
                    }
                    else
                    {
                        var files = DM_ThuTuc.Files;
                        // The callbacks below capture this index and write state and progress
                        // through files[index] for as long as the download runs.
                        var index = files.IndexOf(item);

                        // A new download object replaces the old one only when a download starts,
                        // so the abort branch receives the running object.
                        if (!files[index].IsLoading)
                        {
                            // Error and Cancelled set FileDownload to null, so a retry after
                            // either one gets a new download object with its own handlers.
                            item.FileDownload = CrossFileManager.Current.CreateFileDownload(path);
                            item.FileDownload.FileDownloadCallback += (eve, obj) =>
                            {
                                // Callbacks whose payload is not a FileResultStatus are ignored.
                                var status = obj as FileResultStatus;
                                if (status != null)
                                {
                                    switch (status.StatusCode)
                                    {
                                        // Downloading and Created both mark the item as loading,
                                        // so the next tap on it takes the abort branch instead of
                                        // starting again.
                                        case FileStatus.Downloading:
                                        case FileStatus.Created:
                                            files[index].IsLoading = true;
                                            break;
                                        case FileStatus.Error:
                                            // App.IsBackground picks the channel: a system
                                            // notification when the app is in the background, an
                                            // in-app snackbar otherwise.
                                            if (App.IsBackground)
                                            {
                                                CrossLocalNotifications.Current.PushNotify(
                                                    "Tải không thành công thành công", (eve as IDownloadFile).FileName,
                                                    null, false);
                                            }
                                            else
                                            {
                                                CrossLocalNotifications.Current.PushSnackbar(
                                                    "Tải không thành công thành công", (eve as IDownloadFile).FileName,
                                                    null, null, false);
                                            }

                                            files[index].IsLoading = false;
                                            // Clearing FileDownload makes XemTapTin refuse this
                                            // file, and lets the next DownloadFile tap create a
                                            // new download.
                                            item.FileDownload = null;
                                            break;
                                        case FileStatus.Cancelled:
                                            files[index].IsLoading = false;
                                            item.FileDownload = null;
                                            break;
                                        case FileStatus.Finished:
                                            // IsLoadComplete set together with IsLoading cleared
                                            // is the state XemTapTin requires before it opens the
                                            // file.
                                            files[index].IsLoadComplete = true;
                                            files[index].IsLoading = false;
                                            if (App.IsBackground)
                                            {
                                                CrossLocalNotifications.Current.PushNotify(
                                                    "Tải thành công", (eve as IDownloadFile).FileName,
                                                    null, 
                                                    result =>
                                                    {
                                                        // The result is handled on the main thread before
                                                        // the viewer is shown. Only ActionTapped opens the
                                                        // file at DestinationPathName; other actions do
                                                        // nothing.
                                                        Device.BeginInvokeOnMainThread(() =>
                                                        {
                                                            if (result.Action == NotificationAction.ActionTapped)
                                                            {
                                                                DependencyService.Get<IDocumentViewer>()
                                                                    .ShowDocumentFile((eve as IDownloadFile)
                                                                        .DestinationPathName);
                                                            }
                                                        });
                                                    });   
                                            }
                                            else
                                            {
                                                CrossLocalNotifications.Current.PushSnackbar(
                                                    "Tải thành công", (eve as IDownloadFile).FileName,
                                                    null, result =>
                                                    {
                                                        Device.BeginInvokeOnMainThread(() =>
                                                        {
                                                            if (result.Action == NotificationAction.ActionTapped)
                                                            {
                                                                DependencyService.Get<IDocumentViewer>()
                                                                    .ShowDocumentFile((eve as IDownloadFile)
                                                                        .DestinationPathName);
                                                            }
                                                        });
                                                    });     
                                            }
                                            break;
                                    }
                                }
                            };
                            item.FileDownload.FileDownloadProgress += (eve, obj) =>
                            {
                                var pro = obj.Percentage;
                                // A zero value is skipped, so ProccessCurrent keeps its previous
                                // value. A fractional value is truncated by the int cast, for
                                // example 42.9 becomes 42.
                                if (pro > 0)
                                {
                                    files[index].ProccessCurrent = (int) pro;
                                }
                            };

                            // Both handlers are attached before the start call.
                            CrossFileManager.Current.StartDownloadFile(item.FileDownload);
                        }
                        else
                        {
                            // This branch runs on a tap made while IsLoading is set. If the plugin
                            // then reports Cancelled, the handler above resets IsLoading and
                            // clears FileDownload.
                            CrossFileManager.Current.AbortDownloadFile(item.FileDownload);
                        }
                    }

                    // IsBusy is released as soon as the download is started or aborted, not when
                    // it finishes, so other files can be tapped while it runs.
                    IsBusy = false;
                });
            }
        }

        public ICommand ChonLoaiCommand
        {
            get
            {
                return new Command<string>((loai) => { LoaiTimKiem = loai; });
            }
        }

        #region Method

        /// <summary>
        /// Started from OnNavigatedTo without being awaited, and the loading indicator stays up
        /// until the request returns. A result sets Title from TenThuTuc; null sets a fixed
        /// fallback title and IsHaveData false.
        /// </summary>
        private async void InitData(int thuTucID)
        {
            _common.ShowLoading();
            var res = await _connectAPI.DM_ThuTuc_Detail(thuTucID);
            if (res != null)
            {
                Title = res.TenThuTuc;
                DM_ThuTuc = res;

                // Files?.Count > 0 is false when Files is null, so IsHaveFiles stays false for a
                // missing or empty list.
                if (res.Files?.Count > 0)
                {
                    IsHaveFiles = true;
                }

                IsHaveData = true;
            }
            else
            {
                Title = "Chi tiết";
                IsHaveData = false;
            }

            _common.HideLoading();
        }

        /// <summary>
        /// Hides the loading indicator on teardown, which covers the page being destroyed while
        /// InitData is still waiting.
        /// </summary>
        public override void Destroy()
        {
            _common.HideLoading();
            base.Destroy();
        }

        #endregion
    }
}
