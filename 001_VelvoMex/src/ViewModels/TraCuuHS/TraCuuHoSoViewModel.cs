/*
 * Looks up one dossier by its receipt number and exposes the result for binding. A number comes
 * either from a "code" navigation parameter or from the TimKiemHoSo command. Both store it in
 * SoBienNhan and call TraCuuHoSo. TraCuuHoSo clears the previous result, queries _connectAPI with
 * the upper-cased number, and then sets either IsHaveData or KoTimThay. Before the model is
 * published, GetTrangThai replaces its raw status code with display text. BarcodeCommand only
 * opens the BarCodeView page.
 */
using Prism.Common;
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;

namespace VelvoMex.ViewModels.TraCuuHS
{
    public class TraCuuHoSoViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the last dossier found; it is set to null at the start of every lookup so a stale
        /// result is not shown while the next one loads.
        /// </summary>
        private HoSo_Model _tcHoSo;
        public HoSo_Model TCHoSo
        {
            get { return _tcHoSo; }
            set { SetProperty(ref _tcHoSo, value); }
        }

        /// <summary>
        /// The property keeps the text as typed; TraCuuHoSo upper-cases it only for the API call,
        /// so "ab12" is sent as "AB12".
        /// </summary>
        private string _soBienNhan;
        public string SoBienNhan
        {
            get
            {
                return _soBienNhan;
            }
            set
            {
                SetProperty(ref _soBienNhan, value);
            }
        }

        public TraCuuHoSoViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {

        }

        /// <summary>
        /// Becomes true only when a lookup finishes with a null response or an empty recordNo; it
        /// is reset to false when each lookup starts.
        /// </summary>
        private bool _koTimThay;
        public bool KoTimThay
        {
            get
            {
                return _koTimThay;
            }
            set
            {
                SetProperty(ref _koTimThay, value);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // This runs on every navigation into the page, forward or back, whenever a "code"
            // parameter is present.
            if (parameters.ContainsKey("code"))
            {
                SoBienNhan = parameters["code"].ToString();
                TraCuuHoSo();
            }
        }

        public ICommand TimKiemHoSo
        {
            get
            {
                return new Command<string>((text) =>
                {
                    // Empty or whitespace text starts no lookup and leaves SoBienNhan unchanged.
                    if (IsBusy) return;
                    IsBusy = true;

                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        SoBienNhan = text;

                        TraCuuHoSo();
                    }

                    IsBusy = false;
                });
            }
        }

        public ICommand BarcodeCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) return;
                    IsBusy = true;

                    // Opens the scanner page modally and with animation, passing no parameters;
                    // IsBusy stays set until this navigation call completes.
                    await NavigationService.NavigateAsync("BarCodeView", null, true, true);

                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Callers do not wait on this async void method. An exception only clears IsLoading, which
        /// leaves both IsHaveData and KoTimThay false, so neither result state is shown.
        /// </summary>
        private async void TraCuuHoSo()
        {
            try
            {
                IsLoadingInit = false;
                IsLoading = true;

                TCHoSo = null;
                IsHaveData = false;
                KoTimThay = false;

                var data = await _connectAPI.TraCuuHoSo(SoBienNhan.ToUpper());

                if (data != null)
                {
                    // A response whose recordNo is empty counts as not found, the same as a null
                    // response.
                    if (!string.IsNullOrEmpty(data.recordNo))
                    {
                        // The raw status code is overwritten in place, so after this point
                        // TCHoSo.status holds display text, not the code.
                        data.status = GetTrangThai(data.status);

                        TCHoSo = data;

                        IsHaveData = true;
                    }
                    else
                    {
                        KoTimThay = true;
                    }
                }
                else
                {
                    KoTimThay = true;
                }

                IsLoading = false;
            }
            catch (Exception)
            {
                IsLoading = false;
            }
        }

        private string GetTrangThai(string loai)
        {
            // Null or empty stays null. Any code not listed falls to default and shows the same
            // text as "SUBMITED", so "DRAFT" gives "Đang xử lý".
            if (string.IsNullOrEmpty(loai)) return null;
            switch (loai)
            {
                case "CREATED":
                    return "Vừa tiếp nhận trực tuyến";
                case "VERIFIED":
                    return "Đã tiếp nhận hồ sơ";
                case "SUBMITED":
                    return "Đang xử lý";
                case "REJECTED":
                    return "Từ chối tiếp nhận hồ sơ";
                case "COMPLETED":
                    return "Hoàn thành hồ sơ";
                case "PUBLISHED":
                    return "Đã trả kết quả cho công dân";
                case "NEED_INPUT_DATA":
                    return "Cần bổ sung hồ sơ";
                case "COMPLETED_INPUT_DATA":
                    return "Đã bổ sung hồ sơ";
                case "ERROR":
                    return "Lỗi xử lý gói tin";
                case "CANCEL":
                    return "Hủy hồ sơ";
                default:
                    return "Đang xử lý";
            }
        }
    }
}
