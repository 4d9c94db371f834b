/*
 * Lets the user rate a design unit with a two-way choice and submit it. The unit details and a
 * relative back path arrive as navigation parameters. ChonDanhGia toggles the selected option.
 * DanhGiaCommand turns it into a bool and hands it to PostDataToService, which calls the API and,
 * on success, leaves using that back path. GoBack uses the same path, which defaults to "../" when
 * none was given.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DichVuCong.NopHoSo
{
    public class DanhGiaDonViDoVeViewModel : ViewModelBase
    {
        #region insiner
        DVC_ChuDauTu_DVTK_Detail_Result _dVC_ChuDauTu_DVTK;
        /// <summary>
        /// Callers in this document pass either "../" or "../../../", so leaving returns to
        /// whichever screen opened the rating flow.
        /// </summary>
        string goBack = "../";
        string _danhGia;
        #endregion
        #region contructor
        public DanhGiaDonViDoVeViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings)
            : base(navigationService, common, appSettings)
        {
            DVC_ChuDauTu_DVTK = new DVC_ChuDauTu_DVTK_Detail_Result();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                if (parameters.ContainsKey("ChuDauTu_DVTK"))
                {
                    DVC_ChuDauTu_DVTK = (DVC_ChuDauTu_DVTK_Detail_Result)parameters["ChuDauTu_DVTK"];
                    // The registration date is formatted into its display string once, on arrival.
                    DVC_ChuDauTu_DVTK.NgayDangKyDVStr = _common.DateTimeToString(DVC_ChuDauTu_DVTK.NgayDangKyDV);
                    // "GoBack" is read only inside the "ChuDauTu_DVTK" branch; both callers here
                    // send the two parameters together.
                    goBack = parameters["GoBack"].ToString();
                }
            }
        }
        #endregion

        #region Binding
        public DVC_ChuDauTu_DVTK_Detail_Result DVC_ChuDauTu_DVTK
        {
            get => _dVC_ChuDauTu_DVTK;
            set => SetProperty(ref _dVC_ChuDauTu_DVTK, value);
        }

        public string DanhGia
        {
            get => _danhGia;
            set => SetProperty(ref _danhGia, value);
        }
        #endregion

        #region Command
        /// <summary>
        /// Quay lại
        /// </summary>
        public ICommand GoBack => new Command(async () =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            await NavigationService.NavigateAsync(goBack);
            IsBusy = false;
        });
        /// <summary>
        /// Chọn đánh giá
        /// </summary>
        public ICommand ChonDanhGia => new Command<string>((item) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Tapping the selected option again clears it. For example, with DanhGia "1", tapping
            // "1" sets null, while tapping "0" selects "0".
            DanhGia = item == DanhGia ? null : item;

            IsBusy = false;
        });
        /// <summary>
        /// Đánh giá
        /// </summary>
        public ICommand DanhGiaCommand => new Command(() =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            if (DanhGia != null)
            {
                // Only "1" maps to true; any other selected string, such as "0", sends false.
                bool danhGia = DanhGia == "1" ? true : false;
                PostDataToService(danhGia);
            }
            else
            {
                _common.Alert("Thông báo", "Bạn chưa chọn đánh giá", "Tắt");
            }
            IsBusy = false;
        });
        #endregion

        #region Private Methods
        private async void PostDataToService(bool danhGia)
        {
            _common.ShowLoading();
            // Sends the design unit ID, the investor, the record ID and the choice. DonViThietKeID
            // is nullable and read with .Value, so it throws if it is null.
            bool? result = await _connectAPI.DVC_DanhGiaDonViTK_ByChuDauTu(_dVC_ChuDauTu_DVTK.DonViThietKeID.Value, _dVC_ChuDauTu_DVTK.ChuDauTu ,_dVC_ChuDauTu_DVTK.HoSoID, danhGia);
            // A null result takes the same path as false: the loading indicator is hidden and a
            // retry alert is shown.
            if (result.HasValue && result == true)
            {
                _common.HideLoading();
                await _common.AlertAsync("Thông báo", "Bạn đã đánh giá thành công", "Đóng");
                // Navigation happens only after the user closes the success alert, using the
                // stored back path.
                await NavigationService.NavigateAsync(goBack);
            }
            else
            {
                _common.HideLoading();
                _common.Alert("Thông báo", "Gửi không thành công. Vui lòng thử lại sau !", "Tắt");
            }
        }
        #endregion
    }
}
