/*
 * Loads the catalogue of procedures, groups it by field code, and orders both the groups and the
 * procedures within each group by their stored order values. It loads only on fresh navigation, so
 * going back keeps the current list. One command opens the procedure list for a field by passing
 * its ID. Another opens the registration page for a procedure, and it prefills the submitter's
 * name and phone number when the user is logged in.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Linq;

namespace VelvoMex.ViewModels.DichVuCong.NopHoSo
{
    public class LinhVuc_ThuTucMenuViewModel : ViewModelBase
    {
        public LinhVuc_ThuTucMenuViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }
        List<DVC_ThuTuc_LinhVucGroup> _danhSachThuTuc;
        public List<DVC_ThuTuc_LinhVucGroup> DanhSachThuTuc
        {
            get { return _danhSachThuTuc; }
            set { SetProperty(ref _danhSachThuTuc, value); }
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Back navigation skips reloading, which keeps the earlier list.
            if (parameters.GetNavigationMode() == Prism.Navigation.NavigationMode.New)
            {
                InitData("");
            }
        }
        public ICommand GoListThuTuc
        {
            get => new Command<DVC_ThuTuc_LinhVucGroup>(async (item) =>
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    NavigationParameters navigationParams = new NavigationParameters();
                    // The ID is passed as a string, not as its numeric type.
                    navigationParams.Add("LinhVucID", item.LinhVucID.ToString());
                    await NavigationService.NavigateAsync(new Uri("/ThuTucMenu", UriKind.Relative), navigationParams);
                    IsBusy = false;
                }
            });
        }

        public ICommand GoDKHoSo
        {
            get => new Command<DVC_ThuTuc>(async (item) =>
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    NavigationParameters navigationParams = new NavigationParameters();
                    navigationParams.Add("MaLinhVuc", item.MaLinhVuc);
                    navigationParams.Add("TenLinhVuc", item.TenLinhVuc);
                    navigationParams.Add("MaThuTuc", item.MaThuTuc);
                    navigationParams.Add("TenThuTuc", item.TenThuTuc);
                    // Anonymous users get no ThongTinHoSo_DoThi parameter at all. Logged-in users
                    // get their stored name and phone number, with IsHoSo set to false.
                    if (_appSetting.IsLogin)
                    {
                        var thongTinHoSo = new DVC_ThongTinNguoiNop();
                        thongTinHoSo.HoTen = _appSetting.HoTen;
                        thongTinHoSo.SoDT = _appSetting.SoDienThoai;
                        thongTinHoSo.IsHoSo = false;
                        navigationParams.Add("ThongTinHoSo_DoThi", thongTinHoSo);
                    }
                    await NavigationService.NavigateAsync(new Uri("/DangKyHoSo", UriKind.Relative), navigationParams);
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// keySearch is passed straight to the API, and the only caller here sends an empty string.
        /// A null result leaves the previous list in place.
        /// </summary>
        private async void InitData(string keySearch)
        {
            IsLoadingInit = true;
            IsHaveData = true;
            var rs = await _connectAPI.App_DM_ThuTuc_LstDVC(keySearch);
            if (rs != null)
            {
                // Each group takes its ID, upper-cased name and order from its first item. For
                // example, two items with code A (field order 2) and one with code B (field order
                // 1) give two groups, with B listed first.
                var grp = rs.GroupBy(p => p.MaLinhVuc, (key, itemGroup) =>
                     new DVC_ThuTuc_LinhVucGroup
                     {
                         MaLinhVuc = key,
                         LinhVucID = itemGroup.FirstOrDefault().LinhVucID,
                         TenLinhVuc = itemGroup.FirstOrDefault().TenLinhVuc.ToUpper(),
                         ThuTu_LinhVuc = itemGroup.FirstOrDefault().ThuTu_LinhVuc,
                         ThuTucLst = itemGroup.OrderBy(x => x.ThuTu_ThuTuc).ToList()
                     });
                DanhSachThuTuc = grp?.OrderBy(x => x.ThuTu_LinhVuc).ToList();
            }
            // False when the list is null or empty, which drives the empty-state display.
            IsHaveData = _danhSachThuTuc?.Count > 0;
            IsLoadingInit = false;
        }
    }
}
