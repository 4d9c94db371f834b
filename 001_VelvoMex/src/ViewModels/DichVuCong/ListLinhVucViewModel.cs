/*
 * Loads the list of fields from the API when the page is first opened. Tapping a field opens the
 * procedure list for it, passing the field's MaLinhVuc as the maLV query parameter. The shimmer
 * placeholder is switched on in the constructor and switched off once the load ends, whether or
 * not data came back.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using System;
using System.Collections.Generic;
using Prism.Navigation;
using Xamarin.Forms;
using VelvoMex.Views;

namespace VelvoMex.ViewModels.DichVuCong
{
    public class ListLinhVucViewModel : ViewModelBase
    {
        private List<ListLinhVuc_DVC> _lstLinhVuc;

        public ListLinhVucViewModel(INavigationService navigationService
            , ICommon common
            , IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            // The shimmer stays on so the page shows a loading placeholder until GetData_LinhVuc
            // finishes.
            IsLoadShimmer = true;
        }

        public List<ListLinhVuc_DVC> LstLinhVuc
        {
            get
            {
                return _lstLinhVuc;
            }
            set
            {
                SetProperty(ref _lstLinhVuc, value);
            }
        }

        /// <summary>
        /// Tap Item
        /// </summary>
        public Command ItemTappedCommand
        {
            get => new Command<ListLinhVuc_DVC>(async (item) =>
            {
                // The code goes into the relative URI as a query value, and ListThuTucViewModel
                // reads it back as the "maLV" navigation parameter.
                await NavigationService.NavigateAsync(new Uri("/ListThuTuc?maLV=" + item.MaLinhVuc, UriKind.Relative));
            });
        }



        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Coming back from a later page keeps the list already shown and does not fetch it
            // again.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                return;
            }
            // Get list LinhVuc
            GetData_LinhVuc();
        }

        /// <summary>
        /// GetData_LinhVuc
        /// </summary>
        private async void GetData_LinhVuc()
        {
            // A null result leaves the current list in place, but the shimmer is still turned off
            // below.
            var _lstData = await _connectAPI.GetDSLinhVuc_DVC();

            if(_lstData != null)
            {
                LstLinhVuc = _lstData;
            }

            IsLoadShimmer = false;
        }
    }
}
