/*
 * Shows queues from which the user can take a ticket number, together with that phone number's
 * history of taken numbers. The phone number arrives as "SoDT" in OnNavigatedTo, and is then used
 * by every history request and every ticket request. InitData loads the queue list and then the
 * history in sequence; RefreshData and a successful ButSoCommand reload both. IsHaveData and
 * IsHaveData_LichSuButSo report whether each list has entries.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.ButSo
{
    public class ButSoViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only from the "SoDT" navigation parameter. It stays null if that key is absent, and
        /// the history request and ticket request then receive null.
        /// </summary>
        private string SoDienThoai;
        private List<HangDoi_Result> hangDois;
        private List<LichSuButSo_Lst_BySoDienThoai_Result> _lichSuButSos;
        private bool _isHaveData_LichSuButSo;
        /// <summary>
        /// Starts at "1" and is switched to "2" after a number is taken successfully.
        /// </summary>
        private string _loaiTimKiem = "1";
        public ButSoViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }

        #region[Properties getset]
        public List<HangDoi_Result> HangDoiList
        {
            get { return hangDois; }
            set { SetProperty(ref hangDois, value); }
        }
        public List<LichSuButSo_Lst_BySoDienThoai_Result> LichSuButSos
        {
            get { return _lichSuButSos; }
            set { SetProperty(ref _lichSuButSos, value); }
        }
        public bool IsHaveData_LichSuButSo
        {
            get { return _isHaveData_LichSuButSo; }
            set { SetProperty(ref _isHaveData_LichSuButSo, value); }
        }
        public string LoaiTimKiem
        {
            get { return _loaiTimKiem; }
            set { SetProperty(ref _loaiTimKiem, value); }
        }
        #endregion

        #region[Events]
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Returning with Back keeps the loaded lists and skips the reload.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
                return;
            if (parameters.ContainsKey("SoDT"))
            {
                this.SoDienThoai = parameters["SoDT"].ToString();
            }
            InitData();
        }
        #endregion

        #region[Commands]
        public Command RefreshData
        {
            get
            {
                return new Command(() =>
                            {
                                InitData();
                            });
            }
        }
        public Command GoHelpLaySo
        {
            get
            {
                return new Command<string>(async (index) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    NavigationParameters nvParam = new NavigationParameters();
                    // The help image is a single fixed path appended to Url_Web, and it is shown
                    // in ViewMedia at position 0.
                    var _imageUrl = _connectAPI.Url_Web + "/HDSD/HDBOOKSO.jpg";
                    List<string> _arrUrl = new List<string>() { _imageUrl };
                    nvParam.Add("ImgURL", _arrUrl);
                    nvParam.Add("Pos", 0);
                    await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), nvParam);
                    IsBusy = false;
                });
            }
        }
        public Command ButSoCommand
        {
            get
            {
                return new Command<HangDoi_Result>(async (item) =>
                {
                    // A null queue item is ignored before the busy flag is set.
                    if (item == null)
                        return;
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    _common.ShowLoading("Đang xử lý");
                    // Sends the queue's Idx and Ten together with the stored phone number. The
                    // overlay is hidden right after the call, before any alert is shown.
                    LaySo_Result laySo_Result = await _connectAPI.LaySoThuTu(item.Idx, item.Ten, SoDienThoai);
                    _common.HideLoading();
                    if (laySo_Result != null)
                    {
                        // The server's own ThongBao message is shown for both success and failure.
                        // Only IsSuccess decides whether the lists are reloaded.
                        _common.Alert("Thông báo", laySo_Result.ThongBao, "Đồng ý");
                        if (laySo_Result.IsSuccess)
                        {
                            LoaiTimKiem = "2";
                            // The reload is awaited in order before IsBusy is cleared, so further
                            // taps stay blocked until the new queue list and history are in place.
                            await InitData_DanhSachHangDoi();
                            await InitData_LichSuButSos_BySoDienThoai();
                        }
                    }
                    else
                    {
                        _common.Alert("Thông báo", "Gửi không thành công. Vui lòng thử lại sau !", "Đồng ý");
                    }

                    IsBusy = false;
                });
            }
        }
        #endregion
        private async void InitData()
        {
            _common.ShowLoading(null);
            // IsLoadingInit is false for the whole sequential load of both lists and becomes true
            // only after the second one finishes.
            IsLoadingInit = false;
            await InitData_DanhSachHangDoi();
            await InitData_LichSuButSos_BySoDienThoai();
            IsLoadingInit = true;
            _common.HideLoading();
        }
        private async Task InitData_DanhSachHangDoi()
        {
            try
            {
                List<HangDoi_Result> _HangDoiList = await _connectAPI.DanhSachHangDoi();
                if (_HangDoiList?.Count > 0)
                {
                    // An empty or null response leaves the previous HangDoiList in place and only
                    // clears IsHaveData.
                    HangDoiList = _HangDoiList;
                    IsHaveData = true;
                }
                else
                {
                    IsHaveData = false;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        private async Task InitData_LichSuButSos_BySoDienThoai()
        {
            try
            {
                List<LichSuButSo_Lst_BySoDienThoai_Result> _lichSuButSos = await _connectAPI.LichSuButSos_BySoDienThoai(SoDienThoai);
                if (_lichSuButSos?.Count > 0)
                {
                    foreach (var item in _lichSuButSos)
                    {
                        // Barcode paths are relative, so Url_Web is prefixed. If Url_Web is "A"
                        // and UrlBarcode is "/b.png", the result is "A/b.png".
                        item.UrlBarcode = _connectAPI.Url_Web + item.UrlBarcode;
                    }
                    LichSuButSos = _lichSuButSos;
                    IsHaveData_LichSuButSo = true;
                }
                else
                {
                    // As with the queues, an empty response keeps the old list and only clears the
                    // flag.
                    IsHaveData_LichSuButSo = false;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
    }
}
