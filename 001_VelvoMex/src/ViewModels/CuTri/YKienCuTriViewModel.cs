/*
 * Collects a new submission and posts it. The constructor starts loading the list of fields (linh
 * vuc) into dSLinhVuc. The form binds its text inputs and SelectedLinhVuc to properties, and
 * GuiYKienCuTri checks them in a fixed order before it builds a YKienCuTri object with the device
 * IMEI from settings. After a successful post it shows a confirmation and goes back.
 * RefreshPostYKien lets the form be cleared.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models.VPTT;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.CuTri
{
    public class YKienCuTriViewModel : ViewModelBase
    {
        private List<DSLinhVuc> _dSLinhVuc;
        public List<DSLinhVuc> dSLinhVuc
        {
            get => _dSLinhVuc;
            set => SetProperty(ref _dSLinhVuc, value);
        }
        private DSLinhVuc _selectedLinhVuc;
        private string _tenTinhNong;
        public string TenTinhNong { get => _tenTinhNong; set => SetProperty(ref _tenTinhNong, value); }
        private string _noiDungGui;
        public string NoiDungGui { get => _noiDungGui; set => SetProperty(ref _noiDungGui, value); }
        private string _tenNguoiGui;
        public string TenNguoiGui { get => _tenNguoiGui; set => SetProperty(ref _tenNguoiGui, value); }
        private string _dienThoai;
        public string DienThoai { get => _dienThoai; set => SetProperty(ref _dienThoai, value); }
        private string _email;
        public string Email { get => _email; set => SetProperty(ref _email, value); }
        private string _diaChi;
        public string DiaChi { get => _diaChi; set => SetProperty(ref _diaChi, value); }

        public Command GuiYKienCuTri => new Command(async () =>
        {
            // Name, TenTinhNong and a chosen field must all be non-null before email is checked.
            // An empty string still passes this test, because only null is rejected.
            if (TenNguoiGui != null && TenTinhNong != null && SelectedLinhVuc != null)
            {
                if (Email != null)
                {
                    // The @ must come after at least one character. "a@b" passes, while "@b" gives
                    // 0 and a string with no @ gives -1, and both of those show the error alert.
                    if (Email.IndexOf("@")>0)
                    {
                        YKienCuTri yKienCuTri = new YKienCuTri()
                        {
                            tenNguoiGui = TenNguoiGui,
                            linhVucID = SelectedLinhVuc.id,
                            email = Email,
                            dienThoai = DienThoai,
                            diaChi = DiaChi,
                            tenTinhNong = TenTinhNong,
                            noiDungGui = NoiDungGui,
                            imei = _appSetting.Imei,
                        };
                        var result = await _connectAPI.PostYKienCuTri(yKienCuTri);
                        // When the post returns false, no alert is shown and the page stays open
                        // with its inputs intact.
                        if (result)
                        {
                            await Application.Current.MainPage.DisplayAlert("", "Gửi thành công", "Đóng");
                            await NavigationService.GoBackAsync();
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Email chưa đúng ", null, "Đóng");
                    }
                    
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Email chưa được nhập ", null, "Đóng");
                }
               

            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Thông tin không hợp lệ ", null, "Đóng");
            }
        
            
        });
        public YKienCuTriViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            // GetLinhVuc is async void, so the constructor returns before the field list arrives.
            GetLinhVuc();
        }
        public DSLinhVuc SelectedLinhVuc { get => _selectedLinhVuc; set => SetProperty(ref _selectedLinhVuc, value); }
        /// <summary>
        /// Sets every input, including the field selection, back to null so the form starts empty.
        /// </summary>
        public void RefreshPostYKien()
        {
            TenNguoiGui = null;
            SelectedLinhVuc = null;
            Email = null;
            DienThoai = null;
            TenTinhNong = null;
            DiaChi = null;
            NoiDungGui = null;
        }

        public async void GetLinhVuc()
        {
            var result = await _connectAPI.GetDanhSachLinhVuc();
            // A null or empty result leaves dSLinhVuc unchanged. Otherwise the fields are sorted
            // by tenLinhVuc in descending order.
            if (result?.Count>0)
            {
                dSLinhVuc = result.OrderByDescending(x => x.tenLinhVuc)?.ToList();
            }
        }
    }
}
