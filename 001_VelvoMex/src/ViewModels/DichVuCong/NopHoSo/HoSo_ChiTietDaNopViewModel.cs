/*
 * Loads and shows the details of one submitted record, looked up by ID. On first navigation the
 * "HoSoID" parameter goes to InitData. InitData fetches the record, formats its creation date and
 * replaces each Combobox field's stored JSON with its plain Value before binding the result.
 * OpenFile splits a file string into URLs based on the web address and opens the media viewer at
 * the first one.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Microsoft.AppCenter.Crashes;
using Prism;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DichVuCong.NopHoSo
{
    class HoSo_ChiTietDaNopViewModel : ViewModelBase
    {
        #region insiner
        DVC_HoSoDaNop_Detail_Result _hoSoDaNop;
        #endregion

        #region Constructor
        public HoSo_ChiTietDaNopViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings)
            : base(navigationService, common, appSettings)
        {
        }
        #endregion

        #region Binding
        public DVC_HoSoDaNop_Detail_Result HoSoDaNop
        {
            get => _hoSoDaNop;
            set => SetProperty(ref _hoSoDaNop, value);
        }
        #endregion

        #region INavigatedAware

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // The ID comes from the list screen's GoChiTiet command.
                string hoSoID = (string)parameters["HoSoID"];
                InitData(hoSoID);
            }
        }
        #endregion

        #region Command
        public ICommand OpenFile => new Command<string>(async (urlFile) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            if (!string.IsNullOrEmpty(urlFile))
            {
                string urlWeb = _connectAPI.Url_Web;
                // The web base address from _connectAPI is passed in to build the media URLs from
                // the file string.
                List<string> urlMedias = _common.SplitStringToListFile(urlFile, null, urlWeb);
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("ImgURL", urlMedias);
                // The viewer opens at the first file, index 0.
                parameters.Add("Pos", 0);
                await NavigationService.NavigateAsync("ViewMedia", parameters);
            }
            IsBusy = false;
        });
        #endregion

        #region Method
        private async void InitData(string hoSoID)
        {
            // IsHaveData is set true first so the empty state stays hidden while loading; its
            // final value is set after the call.
            IsLoadingInit = true;
            IsHaveData = true;
            DVC_HoSoDaNop_Detail_Result result = null;
            try
            {
                result = await _connectAPI.DVC_HoSoDaNop_Detail(hoSoID);
                if (result != null)
                {
                    result.NgayTaoStr = _common.DateTimeToString(result.NgayTao);
                    if (result.Fields != null)
                    {
                        foreach (var item in result.Fields)
                        {
                            if (item.Type == "Combobox" && !string.IsNullOrEmpty(item.GiaTri))
                            {
                                // A Combobox field stores JSON for DVC_FieldCombobox_Param, and
                                // its Value replaces that JSON, or null if deserialization yields
                                // null. Invalid JSON throws, which reaches the catch and leaves
                                // HoSoDaNop unset.
                                DVC_FieldCombobox_Param dataCbo = Newtonsoft.Json.JsonConvert.DeserializeObject<DVC_FieldCombobox_Param>(item.GiaTri);
                                item.GiaTri = dataCbo?.Value;
                            }
                        }
                    }
                    HoSoDaNop = result;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // Clearing result makes the empty state show after any failure, including one that
                // happens after the fetch itself succeeded.
                result = null;
            }
            IsHaveData = result != null ? true : false;
            IsLoadingInit = false;
        }
        #endregion
    }
}
