/*
 * Collects feedback made of a name, a phone number and the content, and sends it through the API.
 * GoSave checks the three fields in order and stops at the first failure with a red toast. It then
 * joins name and phone into one sender string and posts it, with the content, through GuiGopY. A
 * positive result shows a thank-you alert naming _connectAPI.TenQuan and goes back. Any other
 * result shows a failure alert and stays on the page.
 */
using System;
using System.Windows.Input;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using Prism.Navigation;
using VelvoMex.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.ThongTinApp
{
    public class GopYViewModel : ViewModelBase
    {
        public GopYViewModel(Prism.Navigation.INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }
        
        /// <summary>
        /// These properties raise no change notification: the view writes them and GoSave reads
        /// them. Setting them from code does not update the page.
        /// </summary>
        public string HoTen { get; set; }
        public string SoDT { get; set; }
        public string NoiDung { get; set; }

        public ICommand GoSave
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    // Each failed check must reset IsBusy itself before returning, or the command
                    // would stay locked for the rest of the page's life.
                    if (string.IsNullOrEmpty(HoTen))
                    {
                        _common.Toast("Chưa nhập họ tên", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }
                    if (!_common.IsPhoneNumber(SoDT))
                    {
                        _common.Toast("Chưa nhập số điện thoại hoặc không đúng", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(NoiDung))
                    {
                        _common.Toast("Chưa nhập nội dung góp ý", 2000, 3, "#FF0000");
                        IsBusy = false;
                        return;
                    }

                    _common.ShowLoading();
                    // Example: HoTen "X" and SoDT "0123456789" give "X - 0123456789".
                    var thongTinNguoiGui = HoTen + " - " + SoDT;
                    
                    var res = await _connectAPI.GuiGopY(thongTinNguoiGui, NoiDung);
                    // Only a value above zero counts as success; zero or a negative value both
                    // lead to the failure alert.
                    if (res > 0)
                    {
                        _common.HideLoading();
                        _common.Alert("Thông báo", $"Cám ơn Ông(Bà) đã đóng góp ý kiến cho { _connectAPI.TenQuan}");
                        await NavigationService.GoBackAsync(null, false, true);
                    }
                    else
                    {
                        _common.HideLoading();
                        _common.Alert("Thông báo", "Gửi không thành công. Vui lòng thử lại sau !");
                    }
                    
                    IsBusy = false;
                });
            }
        }
        
    }
}
