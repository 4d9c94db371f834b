/*
 * Photo slot where only IMGShow and IsUpload notify bindings; PicID and UrlIMG change silently.
 */
namespace VelvoMex.Models.VPTT
{
    public class CameraModel : ObservableProperty
    {
        public int PicID { get; set; }
        public string UrlIMG { get; set; }

        string _imgShow;
        bool _isUpload;
        public string IMGShow { get => _imgShow; set => SetProperty(ref _imgShow, value); }
        public bool IsUpload { get => _isUpload; set => SetProperty(ref _isUpload, value); }
    }
}
