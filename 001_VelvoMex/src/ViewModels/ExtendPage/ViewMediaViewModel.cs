/*
 * Backs a media viewer that is filled from a list of file URLs passed under "ImgURL", with a start
 * index under "Pos". On a new navigation it builds one ArrayImage per non-null URL on a background
 * task and adds each item to ArrImage on the main thread. Each item carries a file type code from
 * GetLoaiFile, a thumbnail from GetVideoThumb for .mp4 files, and XemFileCommand for opening the
 * file. Setting Pos keeps the title in step with the visible item. Errors are sent to App Center
 * Crashes and the loading indicator is hidden.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Dependencys;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.ExtendPage
{
    public class ViewMediaViewModel : ViewModelBase
    {
        /// <summary>
        /// These are the navigation parameter keys. ThanhPhanHSModalViewModel uses ListFileStrParam
        /// to send a List&lt;string&gt; and PositionsParam to send an int.
        /// </summary>
        public const string ListFileStrParam = "ImgURL";
        public const string SubUrlFileParam = "SubURL";
        public const string PositionsParam = "Pos";
        private ObservableCollection<ArrayImage> _arrImage;
        public ObservableCollection<ArrayImage> ArrImage { get => _arrImage; set => SetProperty(ref _arrImage, value); }
        /// <summary>
        /// Holds the length of the incoming list, null entries included, and is used as the title's
        /// denominator.
        /// </summary>
        int count = 0;
        int _pos;
        public ViewMediaViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            ArrImage = new ObservableCollection<ArrayImage>();
        }
        /// <summary>
        /// The title is 1-based: Pos 0 with count 3 gives "Đính kèm 1/3", and Pos 2 gives "Đính kèm
        /// 3/3". PositionsParam equals "Pos", so the change notification carries the property's own
        /// name.
        /// </summary>
        public int Pos { get => _pos; set { SetProperty(ref _pos, value, PositionsParam); Title = string.Format("Đính kèm {0}/{1}", (_pos + 1), count); } }
        public Command ThoatCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    await NavigationService.GoBackAsync(null, false);
                    IsBusy = false;
                });
            }
        }
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // The list is built only on a new navigation, so coming back to this page does not
                // add the items a second time.
                if (parameters.GetNavigationMode() == NavigationMode.New)
                {
                    if (parameters.ContainsKey(ListFileStrParam))
                    {
                        _common.ShowLoading();
                        string str = string.Empty;
                        object obj = parameters[ListFileStrParam];
                        // The parameter must be a List<string>. Any other type throws here, and
                        // the catch below hides the loading indicator.
                        var objcam = (List<string>)obj;
                        // The loop runs off the UI thread because thumbnail generation may be
                        // slow. ArrImage is bound to the view, so each Add is posted to the main
                        // thread.
                        await Task.Run(() =>
                        {
                            for (var i = 0; i < objcam.Count(); i++)
                            {
                                if (objcam[i] != null)
                                {
                                    // ID is the 1-based index in the incoming list, so skipped
                                    // null entries leave gaps in the IDs. Trim('\'') removes
                                    // single quotes around the URL before the URL is used.
                                    var Arraimage = new ArrayImage()
                                    {
                                        ID = i + 1,
                                        ImageURL = objcam[i].Trim('\''),
                                        LoaiFile = GetLoaiFile(objcam[i].Trim('\'')),
                                        VideoThumb = GetVideoThumb(objcam[i].Trim('\'')),
                                        XemFile = XemFileCommand
                                    };
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        ArrImage.Add(Arraimage);
                                    });
                                }

                            }
                        });
                        count = objcam.Count();
                        // The start position must be a boxed int; the unboxing cast throws for any
                        // other type.
                        Pos = (int)parameters[PositionsParam];
                        _common.HideLoading();
                    }
                }
            }
            catch (Exception ex)
            {
                _common.HideLoading();
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        private string GetLoaiFile(string url)
        {
            try
            {
                Uri _uri = new Uri(url);
                var ext = Path.GetExtension(_uri.OriginalString);
                var type = "";
                switch (ext.ToLower())
                {
                    case ".jpg":
                    case ".jpeg":
                    case ".png":
                        type = "1";//image
                        break;
                    case ".mp4":
                        type = "2";//video
                        break;
                    default:
                        type = "3";
                        break;
                }
                return type;
            }
            catch (Exception ex)
            {
                Debugger.Break();
                return "";
            }
        }
        /// <summary>
        /// Asks the platform's IThumbImageVideo implementation for a thumbnail only when the
        /// extension is exactly ".mp4". It returns null for other files and for URLs that cannot be
        /// parsed.
        /// </summary>
        private ImageSource GetVideoThumb(string url)
        {
            try
            {
                Uri _uri = new Uri(url);
                if (Path.GetExtension(_uri.OriginalString) == ".mp4")
                {
                    return DependencyService.Get<IThumbImageVideo>().GenerateThumbImage(url.ToString(), 1);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Debugger.Break();
                return null;
            }
        }
        public Command XemFileCommand
        {
            get
            {
                // The command parameter is the file URL. An empty or null URL shows an error toast
                // instead of opening a file.
                return new Command<string>((url) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    if (!string.IsNullOrEmpty(url))
                    {
                        _common.OpenFileDocument(url, "ModalSlide", true);
                    }
                    else
                    {
                        _common.Toast("Đường dẫn file Không tồn tại!", 2000, Toast.ToastColor.Error);
                    }
                    IsBusy = false;
                });
            }
        }
    }
    /// <summary>
    /// Row item bound by the viewer. LoaiFile holds the GetLoaiFile code, VideoThumb is null for
    /// files that are not .mp4, and XemFile is run with the URL.
    /// </summary>
    public class ArrayImage
    {
        public int ID { get; set; }
        public string ImageURL { get; set; }
        public ImageSource VideoThumb { get; set; }
        public string LoaiFile { get; set; }
        public ICommand XemFile { get; set; }
    }

}
