/*
 * Sets up and starts a multi-step application form. The constructor seeds an empty submitter
 * record and an empty required-file list. On the first navigation to the page, the handler reads
 * the procedure and field codes from the navigation parameters and picks the user name to submit
 * under. It then fills the submitter either from a passed-in drawing record or from the logged-in
 * settings, and finally calls InitData to load the form fields and file slots.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Services;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DichVuCong.NopHoSo
{
    public partial class DangKyHoSoViewModel : ViewModelBase
    {
        public DangKyHoSoViewModel(
            INavigationService navigationService,
            ICommon common,
            IAppSettings _appSetting) : base(navigationService, common, _appSetting)
        {
            // Must be non-null before OnNavigatedTo, because the logged-in branch writes HoTen and
            // SoDT straight into it.
            ThongTinNguoiNop = new DVC_ThongTinNguoiNop();
            // The LstFile setter also points LstFile_Temp at this collection, so both start as the
            // same empty list.
            LstFile = new ObservableCollection<DVC_DMFile>();
        }

        private string _maLinhVuc;
        private string _tenLinhVuc;
        private string _maThuTuc;
        private string _tenThuTuc;
        private string _userName;
        private long? donViThietKeID;
        private List<Grouping<string, DVC_GetLstFields>> _lstFields;
        private int _heightListFile;
        private string _moTaNgan;
        private bool _isBanVe;
        private ObservableCollection<DVC_DMFile> _lstFile;
        private bool _checkDone_Step1;
        private bool _checkDone_Step2;
        private bool _checkDone_Step3;
        private DVC_ThongTinNguoiNop _thongTinNguoiNop;
        private string _gioiThieu;

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Runs only on a new navigation, so coming back to the page does not reload the form
            // or wipe entered data.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // These locals hide the fields of the same name and are copied into the fields
                // further down.
                string _tenThuTuc = (string)parameters["TenThuTuc"];
                string _maThuTuc = (string)parameters["MaThuTuc"];
                _tenLinhVuc = (string)parameters["TenLinhVuc"];
                _maLinhVuc = (string)parameters["MaLinhVuc"];

                if (parameters.ContainsKey("DonViThietKeID"))
                {
                    // The parameter must be boxed as a long; unboxing any other numeric type
                    // throws.
                    donViThietKeID = (long)parameters["DonViThietKeID"];
                }

                // When no ChuDauTu is passed, the user's stored phone number is used as the
                // submitting user name.
                _userName = parameters.ContainsKey("ChuDauTu") ? parameters["ChuDauTu"].ToString() : _appSetting.SoDienThoai;

                Title = _tenThuTuc;
                this._tenThuTuc = _tenThuTuc;
                this._maThuTuc = _maThuTuc;

                //TH bản vẽ
                if (parameters.ContainsKey("ThongTinHoSo_DoThi"))
                {
                    var result = (DVC_ThongTinNguoiNop)parameters["ThongTinHoSo_DoThi"];

                    // A record marked IsHoSo opens on step 2 and any other opens on step 1; in
                    // both cases step 1 counts as done.
                    StepActive = result.IsHoSo ? "2" : "1";
                    CheckDone_Step1 = true;
                    ThongTinNguoiNop = result;

                    // Passing IsHoSo as isThongTin makes InitData copy the record's sheet, plot,
                    // house number and street into the matching fields.
                    InitData(_maThuTuc, result.IsHoSo);
                }
                else
                {
                    if (_appSetting.IsLogin)
                    {
                        ThongTinNguoiNop.HoTen = _appSetting.HoTen;
                        ThongTinNguoiNop.SoDT = _appSetting.SoDienThoai;
                    }
                    InitData(_maThuTuc, false);
                }
            }
        }
    }
}
