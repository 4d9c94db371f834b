/*
 * Shows the procedures of one field, chosen by the maLV navigation parameter. Tapping a procedure
 * opens its link in the shared WebView_All page. The list is fetched only on a forward navigation
 * that carries maLV, and going back keeps what is already loaded. The shimmer set in the
 * constructor is cleared when the fetch ends.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Views;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DichVuCong
{
    public class ListThuTucViewModel : ViewModelBase
    {
        #region
        private List<ListThuTuc_DVC> _lstThuTuc;
        #endregion

        public ListThuTucViewModel(INavigationService navigationService
            , ICommon common
            , IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            // The shimmer stays on until GetData_LinhVuc finishes, so the page shows a placeholder
            // while the request runs.
            IsLoadShimmer = true;
        }

        public List<ListThuTuc_DVC> LstThuTuc
        {
            get
            {
                return _lstThuTuc;
            }
            set
            {
                SetProperty(ref _lstThuTuc, value);
            }
        }

        /// <summary>
        /// Tap Item
        /// </summary>
        public Command ItemTappedCommand
        {
            // Each read of the property builds a new Command. A tap hands the item's LinkThuTuc
            // and a fixed page title to WebView_All as navigation parameters.
            get => new Command<ListThuTuc_DVC>(async (item) =>
            {
                NavigationParameters param = new NavigationParameters
                {
                    { "LinkUrl", item.LinkThuTuc },
                    { "Title", "Dịch vụ công"  }
                };
                await NavigationService.NavigateAsync(new Uri("/WebView_All", UriKind.Relative), param);
            });
        }



        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                return;
            }

            // Without maLV no fetch starts, so IsLoadShimmer stays true and the placeholder
            // remains.
            if (parameters.ContainsKey("maLV"))
            {
                // Get list ThuTuc
                GetData_LinhVuc(parameters["maLV"].ToString());
            }
        }

        /// <summary>
        /// GetData_LinhVuc
        /// </summary>
        private async void GetData_LinhVuc(string malv)
        {
            // Despite the method's name, this requests the procedures for the given field code. A
            // null result keeps the current list.
            var _lstData = await _connectAPI.GetDSThuTuc_DVC(malv);

            if (_lstData != null)
            {
                LstThuTuc = _lstData;
            }

            IsLoadShimmer = false;
        }
    }
}
