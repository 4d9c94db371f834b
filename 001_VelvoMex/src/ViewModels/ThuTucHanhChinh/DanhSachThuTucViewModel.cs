/*
 * Lists procedures for one PhanLoai, grouped by TenLinhVuc and searchable by keyword. On a New
 * navigation it reads PhanLoai from the parameters, or keeps 1, and loads with an empty keyword.
 * TimKiemCommand reloads using the typed keyword. GoChiTietThuTuc passes the tapped item's
 * ThuTucID under the key that ChiTietThuTuc reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.ThuTucHanhChinh
{
    public class DanhSachThuTucViewModel : ViewModelBase
    {
        private List<Grouping<string, DVC_ThuTuc>> _danhSachThuTuc;
        /// <summary>
        /// This default is used when the navigation carries no PhanLoai. Otherwise it is replaced,
        /// and the new value is reused by later searches.
        /// </summary>
        private int PhanLoai = 1;

        public DanhSachThuTucViewModel(INavigationService navigationService,
            ICommon common,
            IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
        }

        public List<Grouping<string, DVC_ThuTuc>> DanhSachThuTuc
        {
            get => _danhSachThuTuc;
            set => SetProperty(ref _danhSachThuTuc, value);
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Back navigation keeps the current list and any search results.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                if (parameters.ContainsKey("PhanLoai"))
                {
                    PhanLoai = (int) parameters["PhanLoai"];
                }

                _common.ShowLoading();
                await InitData("");
                _common.HideLoading();
            }
        }

        public ICommand GoChiTietThuTuc
        {
            get
            {
                return new Command<DVC_ThuTuc>(async (item) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    var parameters = new NavigationParameters();
                    parameters.Add("ThuTucID", item.ThuTucID);
                    await NavigationService.NavigateAsync(new Uri("/ChiTietThuTuc", UriKind.Relative), parameters);
                    IsBusy = false;
                });
            }
        }

        public ICommand TimKiemCommand
        {
            get
            {
                return new Command<string>(async (value) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;

                    // A search in progress is marked with IsLoadingInit, not the full-screen
                    // loading indicator.
                    IsLoadingInit = true;
                    await InitData(value);
                    IsLoadingInit = false;
                    IsBusy = false;
                });
            }
        }

        #region Method

        private async Task InitData(string keySearch)
        {
            var res = await _connectAPI.DM_ThuTuc_LstByPhanLoai(PhanLoai, keySearch);

            if (res != null)
            {
                // Example: fields "b" (ThuTu_LinhVuc 2) and "a" (ThuTu_LinhVuc 1) give groups
                // keyed "B" and "A", each sorted by ThuTu_ThuTuc. The final sort on each group's
                // first ThuTu_LinhVuc puts "A" first, and the stable alphabetical order only
                // breaks ties.
                var thuTuc = res.OrderBy(result => result.TenLinhVuc).GroupBy(result => result.TenLinhVuc)
                    .Select(resultGroup =>
                        new Grouping<string, DVC_ThuTuc>(resultGroup.Key.ToUpper(), resultGroup.OrderBy(x=> x.ThuTu_ThuTuc).ToList()));

                DanhSachThuTuc = thuTuc?.OrderBy(x => x.FirstOrDefault()?.ThuTu_LinhVuc).ToList();
            }

            // A null result leaves the previous list in place, and IsHaveData reflects that list;
            // an empty result gives false.
            IsHaveData = _danhSachThuTuc?.Count > 0;
        }

        #endregion
    }
}
