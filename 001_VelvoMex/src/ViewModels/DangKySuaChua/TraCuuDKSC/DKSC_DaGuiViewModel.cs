using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Models.VPTT;
using VelvoMex.Services.InfiniteScrolling;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DangKySuaChua.TraCuuDKSC
{
    public class DKSC_DaGuiViewModel : ViewModelBase
    {
        InfiniteScrollCollection<DMThongTinCongTrinhModel> _dsDaGui;
        public InfiniteScrollCollection<DMThongTinCongTrinhModel> DSDaGui
        {
            get => _dsDaGui;
            set => SetProperty(ref _dsDaGui, value);
        }
        DMThongTinCongTrinhModel _dsDaGuiItem;

        SearchAll_imei _search;
        bool _isModalOption;
        public bool IsModalOption
        {
            get => _isModalOption;
            set => SetProperty(ref _isModalOption, value);
        }
        bool _isModalCopy;
        public bool IsModalCopy
        {
            get => _isModalCopy;
            set => SetProperty(ref _isModalCopy, value);
        }
        
        public Command GoCapNhat
        {
            get
            {
                return new Command(() =>
                {
                    if(IsBusy)
                    {
                        return;
                    }    
                    IsBusy = true;
                    _search = new SearchAll_imei
                    {
                        PageNum = 1,
                        PageSize = 10,
                        TinhTrangID = 1,
                        imei = _appSetting.Imei,
                    };
                    GetPhuong();
                    PhuongItem = null;
                    DuongItem = null;
                    TuNgay = DateTime.Now.Date.AddDays(-90);
                    DenNgay = DateTime.Now;
                    GetDsDKSC_DaGui();
                    IsBusy = false;
                });
            }            
        } 

        public Command TimKiemCommand
        {
            get
            {
                return new Command<string>( async (string value) =>
                {
                    if (IsBusy)
                        return;
                    try
                    {
                        IsBusy = true;
                        _search.Keyword = value;
                        GetDsDKSC_DaGui();
                        IsBusy = false;
                    }
                    catch (Exception)
                    {
                        IsPhanTrang = false;
                        IsHaveData = false;
                        IsLoadShimmer = false;
                        IsBusy = false;
                        #if DEBUG
                                System.Diagnostics.Debugger.Break();
                        #endif
                    } 
                });
            }
        }      

        public Command ClickCloseModalCopy
        {
            get
            {
                return new Command(() =>
                {
                    IsModalCopy = false;
                    IsModalOption = false;
                });
            }
        }
        public Command GoOption
        {
            get
            {
                return new Command<DMThongTinCongTrinhModel>((DMThongTinCongTrinhModel obj) =>
                {                 
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    _dsDaGuiItem = obj;
                    IsModalOption = !IsModalOption;
                    IsModalCopy = false;
                    IsBusy = false;
                });
            }
        }
        public Command GoDelete
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    var confirm = await _common.Confirm("Thông báo", "Xác nhận xoá đăng ký sửa chữa này?", "Đồng ý", "Hủy");
                    if (confirm)
                    {
                        _common.ShowLoading("Đang xủ lý...");
                        if (_dsDaGuiItem != null )
                        {
                            var rs = await _connectAPI.ThongTinCongTrinh_Delete(_dsDaGuiItem.CongTrinhID);
                            if( rs > 0)
                            {
                                _common.Toast("Xóa thành công....", 2000, 3);
                                GetDsDKSC_DaGui();
                            }
                            else
                            {
                                _common.Toast("Xóa thất bại....", 2000, 3, Color.Red.ToString());
                            }    
                                
                        }  
                        else
                        {
                            _common.Toast("Xóa thất bại....", 2000, 3, Color.Red.ToString());
                        }    
                        IsModalCopy = false;
                        IsModalOption = false;
                        _common.HideLoading();
                        IsBusy = false;
                    }
                    IsBusy = false;
                });
            }
        }
        public Command GoSua
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    IsModalOption = false;
                    IsModalCopy = false;
                    NavigationParameters param = new NavigationParameters
                    {
                        { "Model", _dsDaGuiItem }
                    };
                    await NavigationService.NavigateAsync(new Uri("/EditTT_DKSC", UriKind.Relative), param);                   
                    IsBusy = false;
                });
            }
        }

        public Command GoChiTiet
        {
            get
            {
                return new Command<DMThongTinCongTrinhModel>(async(DMThongTinCongTrinhModel value) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;                   
                    NavigationParameters param = new NavigationParameters
                        {
                            { "Model", value }
                        };
                    await NavigationService.NavigateAsync(new Uri("/ChiTietDKSC", UriKind.Relative), param);
                    IsBusy = false;
                });
            }
        }
        public DKSC_DaGuiViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            _tuNgay = DateTime.Now.Date.AddDays(-90);
            _denNgay = DateTime.Now.Date;
            _search = new SearchAll_imei
            {
                PageNum = 1,
                PageSize = 10,
                TinhTrangID = 1,
                imei = _appSetting.Imei,
            };
            IsHaveData = true;
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == Prism.Navigation.NavigationMode.Back)
                return;
            GetPhuong();
            GetDsDKSC_DaGui();
        }
        #region Date  
        DateTime? _tuNgay;
        public DateTime? TuNgay
        {
            get => _tuNgay;
            set => SetProperty(ref _tuNgay, value);
        }
        DateTime? _denNgay;
        public DateTime? DenNgay
        {
            get => _denNgay;
            set => SetProperty(ref _denNgay, value);
        }
        public Command DateChange
        {
            get
            {
                return new Command(() =>
                {
                    if (_search != null)
                    {
                        if ((_search.TuNgay?.Date != TuNgay?.Date) || (_search.DenNgay?.Date != DenNgay?.Date))
                        {
                            _search.TuNgay = TuNgay;
                            _search.DenNgay = DenNgay;
                            GetDsDKSC_DaGui();
                        }
                    }
                });
            }
        }
        #endregion

        #region Picker phường + Đương 
        ObservableCollection<ListPhuong> _dmPhuongs;
        public ObservableCollection<ListPhuong> DmPhuongs
        {
            get => _dmPhuongs;
            set => SetProperty(ref _dmPhuongs, value);
        }
        
        ListPhuong _phuongItem;
        public ListPhuong PhuongItem
        {
            get => _phuongItem;
            set
            {
                SetProperty(ref _phuongItem, value);
                if (value == null)
                    return;
                 if(_search != null)
                {
                    _search.PhuongXaID = value.PhuongID;
                    _search.DuongID = default;
                }    
                DuongItem = null;
                PhuongDaChon(value.PhuongID);
            }
        }
        ListDuong _duongItem;
        public ListDuong DuongItem
        {
            get => _duongItem;
            set
            {
                SetProperty(ref _duongItem, value);
                if (value == null)
                    return;
                if (_search != null)
                {
                    _search.DuongID = value.DuongID;
                }
                GetDsDKSC_DaGui();
            }
        }

        ObservableCollection<ListDuong> _dmDuongs;
        public ObservableCollection<ListDuong> DmDuongs
        {
            get => _dmDuongs;
            set => SetProperty(ref _dmDuongs, value);
        }

        #endregion
        #region getAPI
        private async void GetPhuong()
        {
            try
            {
                var rs = await _connectAPI.GetPhuong(_appSetting.DonViID.ToString());
                if (rs != null)
                {
                    DmPhuongs = rs;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
#if DEBUG
                System.Diagnostics.Debugger.Break();
#endif
            }
        }
        private async void PhuongDaChon(int? phuongId)
        {
            try
            {
                var rs = await _connectAPI.GetDuong(phuongId.ToString());
                if (rs != null)
                {
                    GetDsDKSC_DaGui();
                    DmDuongs = rs;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
#if DEBUG
                System.Diagnostics.Debugger.Break();
#endif
            }
        }

        private async void GetDsDKSC_DaGui()
        {
            try
            {
                IsHaveData = true;
                IsLoadShimmer = true;
                _search.PageNum = 1;
                DSDaGui = new InfiniteScrollCollection<DMThongTinCongTrinhModel>
                {
                    OnLoadMore = async () =>
                    {
                        IsLoading = true;
                        _search.PageNum++;
                        var items = await _connectAPI.ThongTinCongTrinh_GetAllByImei(_search);
                        IsPhanTrang = items?.Count >= 10;
                        IsLoading = false;
                        return items;
                    },
                    OnCanLoadMore = () =>
                    {
                        return IsPhanTrang;
                    }
                };
                var ds = DSDaGui;
                var rs = await _connectAPI.ThongTinCongTrinh_GetAllByImei(_search);
                if (ds != DSDaGui)
                    return;
                if (rs != null)
                {
                    DSDaGui.AddRange(rs);
                }
                IsPhanTrang = rs?.Count >= 10;
                IsHaveData = rs?.Count > 0;
                IsLoadShimmer = false;
            }
            catch (Exception ex)
            {
                IsPhanTrang = false;
                IsHaveData = false;
                IsLoadShimmer = false;
                IsLoading = false;
                Crashes.TrackError(ex);
#if DEBUG
                System.Diagnostics.Debugger.Break();
#endif
            }
        }
        #endregion
        public Command ClickShowFile
        {
            get
            {
                return new Command<DMThongTinCongTrinhModel>((DMThongTinCongTrinhModel obj) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    obj.IsShowItemFile = !obj.IsShowItemFile;
                    _dsDaGuiItem = obj;
                    IsBusy = false;
                });
            }
        }
        public Command ClickShowFile_XM
        {
            get
            {
                return new Command<DMThongTinCongTrinhModel>((DMThongTinCongTrinhModel obj) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    obj.IsShowItemFile_XM = !obj.IsShowItemFile_XM;
                    _dsDaGuiItem = obj;
                    IsBusy = false;
                });
            }
        }
        public Command TapTinDinhKiem
        {
            get
            {
                return new Command<Camera_FilePicker>((Camera_FilePicker obj) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    if (obj != null)
                    {
                        var owner = DSDaGui?.FirstOrDefault(x => x.fileDinhKems != null && x.fileDinhKems.Contains(obj)) ?? _dsDaGuiItem;
                        XemMedia(int.Parse(obj.PicID.ToString()), owner.fileDinhKems);
                    }
                    IsBusy = false;
                });
            }
        }

        private async void XemMedia(int pos, List<Camera_FilePicker> camera_FilePicker)
        {
            var param = new NavigationParameters();
            var model = new List<string>();
            foreach (var item in camera_FilePicker)
            {
                model.Add(_connectAPI.Url_Web + "/" + item.UrlIMG.TrimStart('/'));
            }
            param.Add("ImgURL", model);
            param.Add("Pos", pos);
            await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), param);
        }
    }
}
