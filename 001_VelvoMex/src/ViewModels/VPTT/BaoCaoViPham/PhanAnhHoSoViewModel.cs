/*
 * Builds a complaint report from the category chosen on the previous page, a text description, and
 * up to three media slots that hold a photo or a video. Each slot is a CameraModel with a 1-based
 * PicID. An empty slot shows "camera.png", and AddPic appends a new empty slot only when the last
 * slot gets filled. A tap on a slot opens an action sheet that leads to capture, album pick or
 * video recording, then to upload, which stores the server path in UrlIMG. A filled slot instead
 * offers view or delete. Submitting copies the slot paths and text into the shared Baocao object,
 * posts it, sends push notifications to the returned tokens, and navigates to the sent list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Dependencys;
using VelvoMex.Models.VPTT;
using Microsoft.AppCenter.Crashes;

namespace VelvoMex.ViewModels.VPTT.BaoCaoViPham
{
    public class PhanAnhHoSoViewModel : ViewModelBase
    {
        private string _tenLoaiViPham;
        private string _noiDung;
        private ObservableCollection<CameraModel> _danhSachMedia;
        /// <summary>
        /// A single report object collects fields from navigation in OnNavigatedTo and from the
        /// form in PostDataToServer, and the same instance is reused if the user submits again.
        /// </summary>
        private BaoCaoViPhamModel Baocao = new BaoCaoViPhamModel();
        /// <summary>
        /// Target path for the compressed video. It is replaced at the start of every recording and
        /// read by both CompressVideo and UploadFile.
        /// </summary>
        private string _destFile = string.Empty;  

        public PhanAnhHoSoViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(
            navigationService,
            common,
            appSettings)
        {
            DanhSachMedia = new ObservableCollection<CameraModel>();
            // AddPic(0) raises the ID to 1. With zero slots, 1 equals Count + 1, so the first
            // empty slot with PicID 1 is added.
            AddPic(0);
        }

        #region Properties
        public string TenLoaiViPham
        {
            get => _tenLoaiViPham;
            set => SetProperty(ref _tenLoaiViPham, value);
        }
        
        public string NoiDung
        {
            get => _noiDung;
            set => SetProperty(ref _noiDung, value);
        }
        #endregion    
        
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            
            // On back navigation the report fields are left as they are, so coming back to this
            // page does not overwrite them.
            if (parameters.GetNavigationMode() == NavigationMode.Back) return;
            
            if (parameters.ContainsKey("LoaiVP"))
            {
                // These keys match the parameters sent by LoaiViPhamViewModel.ItemTappedCommand.
                // Only "LoaiVP" is checked before they are read.
                Baocao.LoaiPA        = parameters["LoaiPA"].ToString();
                Baocao.LoaiViPhamID   = parameters["LoaiVP"].ToString();
                Baocao.TenLoaiViPham  = parameters["TenVP"].ToString();
                Title                 = _connectAPI.QuanID == "769" ? "NỘI DUNG PHẢN ÁNH" : parameters["Title"].ToString();
                TenLoaiViPham         = Baocao.TenLoaiViPham;
            }
        }

        public ObservableCollection<CameraModel> DanhSachMedia
        {
            get => _danhSachMedia;
            set => SetProperty(ref _danhSachMedia, value);
        }

        public Command XemTapTin
        {
            get {
                return new Command<string>(async tep =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    
                    var navigationParams = new NavigationParameters();
                    var lsturl = new List<string>(); 
                    
                    if (!string.IsNullOrEmpty(tep))
                    {
                        var listurl = tep.Split('@');
                        
                        foreach (var item in listurl)
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                lsturl.Add(_connectAPI.Url_Web + item);
                            } 
                        }    
                    }
        
                    navigationParams.Add("ImgURL", lsturl);
                    navigationParams.Add("Loai", "Link");
                    navigationParams.Add("Pos", 0);
                    
                    await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), navigationParams);
                    IsBusy = false;
                });                
            }
        }
        
        public Command MediaSelect
        {
            get
            {
                return new Command<CameraModel>(ItemMedia =>
                {
                    // Taps are ignored while the slot is uploading.
                    if(ItemMedia.IsUpload) return;
                    
                    // Any image other than "camera.png" means the slot is filled. This includes
                    // "VideoClip.png", which videos set, so filled slots get View and Delete
                    // instead of capture options.
                    if (ItemMedia.IMGShow != "camera.png")
                    {
                        OptionCamera(ItemMedia.PicID);
                        return;
                    }
                       
                    Cam(ItemMedia.PicID);
                });
            }
        }
        
        private async void OptionCamera(int picid)
        {
            // DisplayActionSheet returns the text of the pressed button, so the cases match the
            // button labels, and cancel returns "Hủy".
            var command = await Application.Current.MainPage.DisplayActionSheet(
                "Chọn chức năng", "Hủy", null, new []{"Xem", "Xóa"});
                    
            switch (command)
            {
                case "Xem":
                    XemMedia(picid);
                    break;
                case "Xóa":
                    XoaMedia(picid);
                    break;
                case "Hủy":
                    break;
            }
        }

        private async void Cam(int picid)
        {
            var command = await Application.Current.MainPage.DisplayActionSheet(
                "Chọn chức năng", "Hủy", null, new []{"Chụp hình", "Quay phim", "Album"});
                    
            switch (command)
            {
                case "Chụp hình":
                    TakePhoto(picid);
                    break;
                case "Quay phim":
                    TakeVideo(picid);
                    break;
                case "Album":
                    PhotoAlbum(picid);
                    break;
                case "Hủy":
                    break;
            }
        }
        
        //Chức năng Chụp hình
        private async void TakePhoto(int picid)
        {
            try
            {
                // A null result, as when the user cancels, leaves the slots unchanged.
                var camRes = await _common.TakePhoto();
                
                if (camRes != null)
                {
                    // Add the next empty slot before uploading into this one; AddPic does nothing
                    // once three slots exist, or when this is not the last slot (a retry).
                    AddPic(picid);
                    
                    foreach(var item in DanhSachMedia)
                    {
                        if (item.PicID == picid)
                        {
                            item.IsUpload = true;

                            // Only the slot whose PicID matches is uploaded; if the upload returns
                            // empty, the slot is unlocked and stays empty.
                            var url = await _connectAPI.UploadFile(camRes.Path);
                            if (!string.IsNullOrEmpty(url))
                            {
                                //Set lại ảnh
                                item.IMGShow = _connectAPI.Url_Web + url.Substring(1, url.Length - 1);
                                item.UrlIMG  = url.Substring(1, url.Length - 1);
                            }
                            item.IsUpload = false;

                        }
                    }                  
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        
        //Chức năng upload Hình trong Album
        private async void PhotoAlbum(int picid)
        {
            try
            {
                // Same flow as TakePhoto, except the file comes from the photo picker.
                var camRes = await _common.PickPhoto();

                if (camRes != null)
                {
                    AddPic(picid);
                    
                    foreach (var item in DanhSachMedia)
                    {
                        if (item.PicID == picid)
                        {
                            item.IsUpload = true;
                            
                            var url = await _connectAPI.UploadFile(camRes.Path);

                            if (!string.IsNullOrEmpty(url))
                            {
                                //Set lại ảnh
                                item.IMGShow = _connectAPI.Url_Web + url.Substring(1, url.Length - 1);
                                item.UrlIMG  = url.Substring(1, url.Length - 1);
                            }
                            item.IsUpload = false;
                        }
                    }  
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        
        //Chức năng Quay phim
        private async void TakeVideo(int picid)
        {
            try
            {
                // The path is created before recording starts, and compression writes its output
                // to this path.
                _destFile = CreateDirectoryHelper.CreateNewVideoPath();
                var videoRes = await _common.TakeVideo();
                
                if (videoRes != null)
                {
                    AddPic(picid);
                    
                    foreach (var item in DanhSachMedia)
                    {
                        if (item.PicID == picid)
                        {
                            item.IsUpload = true;
                            await Task.Delay(500);
                            // If compression returns false, nothing is uploaded, so the slot is
                            // unlocked and stays empty.
                            var status = await DependencyService.Get<IMobileFeature>().CompressVideo(videoRes.Path, _destFile);
                            
                            if (status)
                            {
                                //Up video
                                var url = await _connectAPI.UploadFile(_destFile, "Video", true);
                                if (!string.IsNullOrEmpty(url))
                                {
                                    //Set lại ảnh
                                    item.IMGShow = "VideoClip.png";
                                    // Both the first and the last character are dropped, so
                                    // "[v/a.mp4]" becomes "v/a.mp4". Photos drop only the first
                                    // character.
                                    item.UrlIMG  = url.Substring(1, url.Length - 2);
                                }   
                            }
                            item.IsUpload = false;
                        }
                    }    
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        
        //Chức năng xem Hình
        private async void XemMedia(int picid)
        {
            if (IsBusy) return;
            IsBusy = true;
            
            var navigationParams = new NavigationParameters();
            var lsturl = new List<string>(); 

            // Only slots with an uploaded path are listed, so empty placeholders are left out of
            // the viewer.
            if (DanhSachMedia != null)
            {
                foreach (var item in DanhSachMedia)
                {
                    if (string.IsNullOrEmpty(item.UrlIMG)) continue;
                    
                    lsturl.Add(_connectAPI.Url_Web + item.UrlIMG);
                }   
            }

            navigationParams.Add("ImgURL", lsturl);
            navigationParams.Add("Loai", "Link");
            // Converts the 1-based PicID into a 0-based start index in lsturl, e.g. PicID 2 gives
            // position 1.
            navigationParams.Add("Pos", picid - 1);
            
            await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), navigationParams);
            IsBusy = false;
        }

        /// <summary>
        /// Removes the slot with the given PicID and renumbers the remaining slots 1, 2, … by
        /// position. The full-list branch is taken only while three slots exist and the last one is
        /// filled. It deletes the slot and appends a new empty slot, so a free slot remains. For
        /// example, with filled slots 1, 2 and 3, deleting 2 removes index 1. AddPic(2) then tries
        /// ID 3, which equals the new Count 2 + 1, so a placeholder is added. The slots end up
        /// numbered 1, 2 and 3 again.
        /// </summary>
        private void XoaMedia(int picid)
        {
            var i = 0;
            while (i < DanhSachMedia?.Count)
            {
                if (DanhSachMedia.Count == 3 
                    && !string.IsNullOrEmpty(DanhSachMedia.LastOrDefault().UrlIMG))
                {
                    if (DanhSachMedia[i].PicID == picid)
                    {
                        DanhSachMedia.RemoveAt(i);
                        AddPic(DanhSachMedia.Count);
                    }   
                }
                else
                {
                    if (DanhSachMedia[i].PicID == picid)
                    {
                        DanhSachMedia.RemoveAt(i);
                    }   
                }
                
                // Renumbering runs on every pass, so PicID always matches position + 1 after a
                // deletion.
                DanhSachMedia[i].PicID = i + 1;

                i++;
            }
        }
        
        //Method để Add ảnh vào
        private void AddPic(int picid)
        {
            // picid is the ID of the slot just filled, and the increment makes it the ID of the
            // next slot.
            picid++;
            
            // Hard cap of three media slots; only the last slot gets a new one after it.
            if(DanhSachMedia.Count == 3 || picid != DanhSachMedia.Count + 1) return;
            
            DanhSachMedia.Add(new CameraModel()
            {
                PicID   = picid,
                IMGShow = "camera.png",
            });
        }

        public Command GuiTinCommand
        {
            get {return new Command(() => { PostDataToServer(); });}
        }

        private async void PostDataToServer()
        {
            try
            {
                if (IsBusy) return;
                IsBusy = true;
                
                // Copies the stored paths of up to three slots into URL1 to URL3. A trailing empty
                // placeholder contributes an empty value.
                if (DanhSachMedia.Count == 1)
                {
                    Baocao.URL1 = DanhSachMedia[0].UrlIMG;
                }
                else if (DanhSachMedia.Count == 2)
                {
                    Baocao.URL1 = DanhSachMedia[0].UrlIMG;
                    Baocao.URL2 = DanhSachMedia[1].UrlIMG;
                }
                else
                {
                    Baocao.URL1 = DanhSachMedia[0].UrlIMG;
                    Baocao.URL2 = DanhSachMedia[1].UrlIMG;
                    Baocao.URL3 = DanhSachMedia[2].UrlIMG;
                }

                Baocao.NoiDungPhanAnh = NoiDung;
                Baocao.Imei           = await DependencyService.Get<IDevice>().GetIdentifier();

                if(Baocao.LoaiViPhamID != null && Baocao.TenLoaiViPham != null)
                {
                    // Trim(',') removes only leading and trailing commas, so ",3,5," becomes
                    // "3,5".
                    Baocao.LoaiViPhamID   = Baocao.LoaiViPhamID.Trim(',');
                    Baocao.TenLoaiViPham  = Baocao.TenLoaiViPham.Trim(',');   
                }
                
                // The first slot must hold uploaded media, then a category ID is required. In
                // either failing case an alert is shown and execution falls through to reset
                // IsBusy.
                if(string.IsNullOrEmpty(Baocao.URL1) || Baocao.URL1 == "")
                    _common.Alert("Thông Báo", "Vui lòng thực hiện ít nhất 1 hình hoặc video", "Đóng");
                else if(string.IsNullOrEmpty(Baocao.LoaiViPhamID) || Baocao.LoaiViPhamID == "")
                    _common.Alert("Thông Báo", "Vui lòng chọn hành vi vi phạm", "Đóng");
                else
                {
                    _common.ShowLoading("Đang xử lý");

                    var data = await _connectAPI.PostViPham(Baocao);

                    if (data != null)
                    {
                        // Push tokens come from every returned row that has a non-empty token. The
                        // first row supplies the ViPhamID sent with the notification and the
                        // ThongBao message shown to the user.
                        var ListTokenID = data.Where(x => !string.IsNullOrEmpty(x.Token)).Select(x => x.Token).ToList();
                        
                        await _connectAPI.PushNotifiAsync(ListTokenID, "Phản ánh hồ sơ", 
                            "Có một phản ánh từ người dân về hồ sơ trễ hẹn", data[0].ViPhamID.ToString(), "PAHS");
                        
                        _common.HideLoading(); 
                            
                        _common.Alert("Thông Báo",data[0].ThongBao, "Đóng");

                        //Thực hiện chuyển trnag sang danh sách đã gửi

                        await NavigationService.NavigateAsync("../../ViPhamDaGui");
                    }
                    else _common.HideLoading();
                }
                    
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // A failure anywhere hides the loading indicator and releases IsBusy so the user
                // can try again.
                _common.HideLoading();
                Crashes.TrackError(ex);
                IsBusy = false;
                Debugger.Break();
            }
        }
    }
}
