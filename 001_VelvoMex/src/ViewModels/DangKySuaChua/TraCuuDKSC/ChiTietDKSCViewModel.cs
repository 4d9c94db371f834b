using System;
using System.Collections.Generic;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Prism.Common;
using Prism.Navigation;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DangKySuaChua.TraCuuDKSC
{
    public class ChiTietDKSCViewModel : ViewModelBase
    {
        string _CongTrinhID;
        string _loaichitiet = "1";
        public string LoaiChiTiet
        {
            get => _loaichitiet;
            set => SetProperty(ref _loaichitiet, value);
        }

        DMThongTinCongTrinhModel _detail;
        public DMThongTinCongTrinhModel Detail
        {
            get => _detail;
            set => SetProperty(ref _detail, value);
        }

        List<DanhSachQuaTrinhModel> _quaTrinhGiaiQuyet;
        public List<DanhSachQuaTrinhModel> quaTrinhGiaiQuyet
        {
            get => _quaTrinhGiaiQuyet;
            set => SetProperty(ref _quaTrinhGiaiQuyet, value);
        }

        public Command ChonLoaiChiTiet
        {
            get
            {
                return new Command<string>((string id) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    LoaiChiTiet = id;
                    IsBusy = false;
                });
            }
        }

        public ChiTietDKSCViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings)
            : base(navigationService, common, appSettings)
        {
            IsHaveData = true;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {

            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("Model"))
            {
                try
                {
                    var model = (DMThongTinCongTrinhModel)parameters["Model"];
                    if (model != null)
                    {
                        _CongTrinhID = model.CongTrinhID.ToString();
                    }
                    InitData();
                }
                catch (Exception)
                {
#if DEBUG
                    System.Diagnostics.Debugger.Break();
#endif
                }
            }
            else if (parameters.ContainsKey("CongTrinhID"))
            {
                _CongTrinhID = parameters["CongTrinhID"].ToString();
                InitData();
            }
        }

        public async void InitData()
        {
            try
            {
                IsLoadingInit = true;
                IsHaveData = true;
                var rs = await _connectAPI.ThongTinCongTrinh_DetailByCongTrinhID(_CongTrinhID);
                if (rs != null)
                {
                    var chiTiet = rs.ChitietCongTrinh;
                    Detail = chiTiet;
                    quaTrinhGiaiQuyet = rs.DanhSachQuaTrinh;
                    IsLoadingInit = false;
                }
                else
                {
                    IsHaveData = false;
                }
            }
            catch (Exception)
            {
                IsHaveData = false;
#if DEBUG
                    System.Diagnostics.Debugger.Break();
#endif
            }
        }

        public Command ClickShowFile
        {
            get
            {
                return new Command(() =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    Detail.IsShowItemFile = !Detail.IsShowItemFile;
                    IsBusy = false;
                });
            }
        }

        public Command ClickShowFile_XM
        {
            get
            {
                return new Command(() =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    Detail.IsShowItemFile_XM = !Detail.IsShowItemFile_XM;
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
                        XemMedia(int.Parse(obj.PicID.ToString()), Detail.fileDinhKems);
                    }
                    IsBusy = false;
                });
            }
        }

        async void XemMedia(int pos, List<Camera_FilePicker> camera_FilePicker)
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
