/*
 * Loads the home screen for submitting and looking up reports. The constructor picks title texts
 * and the search visibility from _connectAPI.QuanID. On forward navigation, two unawaited tasks
 * start side by side. One loads the report categories and gives each an icon by its MaLoai code.
 * The other obtains a push token and a device identifier if they are not yet stored in settings,
 * then registers the pair through the API. Tapping a category passes its ID, name, page and group
 * to the LoaiViPham page. The other function tiles navigate to a relative path supplied by the
 * view.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models.VPTT;
using Microsoft.AppCenter.Crashes;
using Prism.Common;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using Xamarin.Forms;
using VelvoMex.Dependencys;

namespace VelvoMex.ViewModels.VPTT
{
    public class ViPhamHomeViewModel : ViewModelBase
    {
        public ViPhamHomeViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            // Remains true until GetDMLoaiVP finishes or fails. Both paths reset it.
            IsLoadShimmer = true;
            // The search entry is hidden when QuanID is "774" (the view inverts it). QuanID "769" gets shorter titles;
            // other values append the TenQuan resource to the search title.
            _isShowTraCuu = _connectAPI.QuanID == "774" ? true : false;
            TitlePADaGui = _connectAPI.QuanID == "769" ? "Xem phản ánh đã gửi." : "Xem các phản ánh đã gửi. Bạn có thể gửi tiếp phản ánh nếu chưa hài lòng.";
            TitlePATraCuu = _connectAPI.QuanID == "769" ? "Tra cứu phản ánh đã được xử lý." :
                            "Tra cứu phản ánh đã được xử lý trong địa bàn " + Application.Current.Resources["TenQuan"]?.ToString();
        }

        private bool _isShowTraCuu;
        public bool IsShowTraCuu
        {
            get => _isShowTraCuu;
            set => SetProperty(ref _isShowTraCuu, value);
        }

        private string _titlePADaGui;
        public string TitlePADaGui
        {
            get => _titlePADaGui;
            set => SetProperty(ref _titlePADaGui, value);
        }


        private string _titlePATraCuu;
        public string TitlePATraCuu
        {
            get => _titlePATraCuu;
            set => SetProperty(ref _titlePATraCuu, value);
        }

        private List<DMLoaiPA> _danhSachChucNang;
        public List<DMLoaiPA> DanhSachChucNang
        {
            get => _danhSachChucNang;
            set => SetProperty(ref _danhSachChucNang, value);
        }

        /// <summary>
        /// The tapped category arrives as the command parameter. Its numeric ID is passed as a
        /// string, and UrlPage_XF and LoaiPAGroup go along so the next page knows which form and
        /// group to use.
        /// </summary>
        public ICommand ItemTappedCommand
        {
            get
            {
                return new Command<DMLoaiPA>(async (obj) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    NavigationParameters param = new NavigationParameters();
                    param.Add("LoaiPA", obj.ID.ToString());
                    param.Add("Title", obj.TenLoai);
                    param.Add("Page", obj.UrlPage_XF);
                    param.Add("PAGroup", obj.LoaiPAGroup);
                    await NavigationService.NavigateAsync(new Uri("/LoaiViPham", UriKind.Relative), param);
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// The target path comes from the tile's CommandParameter, so each tile picks its own
        /// destination without a separate command.
        /// </summary>
        public ICommand GoChucNangCommand
        {
            get
            {
                return new Command<string>(async (url) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    await NavigationService.NavigateAsync(new Uri(url, UriKind.Relative));
                    IsBusy = false;
                });
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Returning from a child page keeps the loaded list. It does not reload categories or
            // repeat the token registration.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                return;
            }

            // Neither call is awaited, so the category load and the token registration run
            // concurrently and this method returns at once.
            GetDMLoaiVP();
            GetToken_Imei();
        }

        /// <summary>
        /// Lấy danh sách chức năng
        /// </summary>
        private async void GetDMLoaiVP()
        {
            try
            {
                // A null result leaves DanhSachChucNang unchanged but still hides the shimmer, so
                // the screen shows an empty list.
                var danhsach = await _connectAPI.GetDMLoaiPA();
                if (danhsach != null)
                {
                    foreach (var item in danhsach)
                    {
                        // Codes not listed fall to the same icon as "PAHS". Icons are set on the
                        // items before the list is assigned, so the view sees them on its first
                        // render.
                        switch (item.MaLoai)
                        {
                            case "VPTT":
                                item.Image = "PostPhanAnh.png";
                                break;
                            case "HTDT":
                                item.Image = "cityscape.png";
                                break;
                            case "PAHS":
                                item.Image = "file.png";
                                break;
                            case "ANTT":
                                item.Image = "ic_siren.png";
                                break;
                            case "PADT":
                                item.Image = "Myquandothi.png";
                                break;
                            case "PADT1":
                                item.Image = "Hosohanhchinh.png";
                                break;
                            case "PACA":
                                item.Image = "ANTT.png";
                                break;
                            default:
                                item.Image = "file.png";
                                break;
                        }
                    }
                    DanhSachChucNang = danhsach;
                }
                IsLoadShimmer = false;
            }
            catch (Exception e)
            {
                IsLoadShimmer = false;
                Crashes.TrackError(e);
                Debugger.Break();
            }
        }

        private async void GetToken_Imei()
        {
            try
            {
                // The token and the identifier are fetched only when the stored value is empty, so
                // later visits reuse them. The InsertToken call still runs on every forward
                // navigation once both are present.
                if (String.IsNullOrEmpty(_appSetting.Token))
                {
                    _appSetting.Token = await DependencyService.Get<IGetToken>().Get_Token(_connectAPI.senderID);
                }

                if (String.IsNullOrEmpty(_appSetting.Imei))
                {
                    _appSetting.Imei = await DependencyService.Get<IDevice>().GetIdentifier();
                }

                if (!String.IsNullOrEmpty(_appSetting.Token) && !String.IsNullOrEmpty(_appSetting.Imei))
                {
                    await _connectAPI.InsertToken(_appSetting.Imei, _appSetting.Token);
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                Debugger.Break();
            }
        }
    }
}
