/*
 * Lets the user send a report about a wanted person and then returns to the previous page.
 * OnNavigatedTo seeds the report model from the tapped list item and pre-fills the editable text.
 * BaoCaoCommand later copies that text and the device Imei into the model, checks that a contact
 * number was entered, and posts the model through _connectAPI.BaoTinPost. IsBusy keeps a second
 * tap from sending the report again while a post is still running.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.ANTT.TruyNa
{
    public class BaoTinViewModel : ViewModelBase
    {
        public BaoTinViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            // The model is created here so that OnNavigatedTo can write into it before the user
            // edits anything.
            NoiDungBC = new BaoTin_Model();
        }
        BaoTin_Model _noidungBC;
        public BaoTin_Model NoiDungBC
        {
            get => _noidungBC;
            set => SetProperty(ref _noidungBC, value);
        }
        string _noidung;
        /// <summary>
        /// The bound text is kept apart from NoiDungBC.NoiDung and is only copied across when the
        /// report is sent.
        /// </summary>
        public string NoiDung
        {
            get => _noidung;
            set => SetProperty(ref _noidung, value);
        }

        public ICommand BaoCaoCommand => new Command(async () =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                // Copying at send time means the latest edits to the text are the ones posted.
                NoiDungBC.NoiDung = NoiDung;
                NoiDungBC.Imei = _appSetting.Imei;

                // This check sits inside the try block, so it has to clear IsBusy itself before
                // returning, or the command would stay locked.
                if (String.IsNullOrEmpty(NoiDungBC.SoDienThoaiNguoiBaoCao))
                {
                    _common.Toast("Vui lòng nhập thông tin liên lạc", 2000, 3, "#FF0000");
                    _common.HideLoading();
                    IsBusy = false;
                    return;
                }

                _common.ShowLoading("Đang xử lý");
                var response = await _connectAPI.BaoTinPost(NoiDungBC);
                // Any non-null response counts as success, and the message shown comes from its
                // first element.
                if (response != null)
                {
                    await _common.AlertAsync(null, response[0].ThongBao, "Đóng");
                    await NavigationService.GoBackAsync(null, false, true);
                }
                else
                {
                    _common.Toast("Gửi không thành công. Vui lòng gửi lại sau !", 2000, 3, "FF0000");
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and then swallowed, so execution falls through to the
                // reset below and the loading indicator and IsBusy are cleared on every path.
                Crashes.TrackError(ex);
            }

            _common.HideLoading();
            IsBusy = false;
        });

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("TruyNaItem"))
            {
                // The value must be a TruyNaToiPham_Lst_Result. Any other type throws
                // InvalidCastException here, and nothing in this method catches it.
                var data = (TruyNaToiPham_Lst_Result)parameters["TruyNaItem"];

                NoiDungBC.CongAnID = data.Id.ToString();
                NoiDungBC.TrangThai = "1";
                // The person's name, birth date and registered residence are written into the
                // prompt, and the user then appends their own information after the colon.
                NoiDung = $"Đối tượng {data.TenToiPham}, Ngày sinh {data.NgaySinh}, Hộ khẩu {data.NoiDKHoKhauTT}. Thông tin liên quan đến đối tượng trên: ";
            }
        }
    }
}
