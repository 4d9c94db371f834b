/*
 * Shows a searchable list of fields and lets the user pick one, as a modal opened from the
 * submitted-records list. The list arrives as the "ListLinhVuc" parameter; if it is null or empty,
 * InitData fetches it from the API instead. Loaded items are kept in a second, unfiltered list
 * that TimKiemCommand filters with a case-insensitive substring match, while the bound property
 * shows the current result. Choosing an item closes the modal and returns it as "ItemLinhVuc";
 * closing returns nothing.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.DichVuCong.NopHoSo
{
    public class DanhSachLinhVucViewModel : ViewModelBase
    {
        #region Insiner
        List<DM_LinhVuc_Lst_Result> _DM_LinhVuc_Lst_Results;
        /// <summary>
        /// Full unfiltered list that every search reads from. It stays null until a load returns
        /// data.
        /// </summary>
        List<DM_LinhVuc_Lst_Result> DM_LinhVuc_Lst_Results_Temp;
        #endregion
        #region Constructor
        public DanhSachLinhVucViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings)
            : base(navigationService, common, appSettings)
        {
        }
        #endregion

        #region Binding
        public List<DM_LinhVuc_Lst_Result> DM_LinhVuc_Lst_Results
        {
            get => _DM_LinhVuc_Lst_Results;
            set
            {
                SetProperty(ref _DM_LinhVuc_Lst_Results, value);
            }
        }
        #endregion

        #region INavigatedAware

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("ListLinhVuc"))
            {
                // The as cast gives null for a missing or wrong-typed value, which InitData treats
                // as no data and answers with an API fetch.
                List<DM_LinhVuc_Lst_Result> list = parameters["ListLinhVuc"] as List<DM_LinhVuc_Lst_Result>;
                InitData(list);
            }
        }
        #endregion

        #region Command
        public ICommand CloseModal => new Command(async () =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // Closes the modal without parameters, so the calling screen keeps its current field
            // filter.
            await NavigationService.GoBackAsync(null, true, true);
            IsBusy = false;
        });

        public ICommand SelectLanhDao => new Command<DM_LinhVuc_Lst_Result>(async (item) =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            if (item == null)
            {
                IsBusy = false;
                return;
            }
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("ItemLinhVuc", item);
            // The calling list screen reads "ItemLinhVuc" in its OnNavigatedTo, when the
            // navigation mode is Back.
            await NavigationService.GoBackAsync(parameters, true, true);
            IsBusy = false;
        });

        public ICommand TimKiemCommand => new Command<string>((value) =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                // Before any data has loaded, a search only shows the empty state.
                if (DM_LinhVuc_Lst_Results_Temp == null)
                {
                    IsHaveData = false;
                    IsBusy = false;
                    return;
                }
                if (!string.IsNullOrEmpty(value))
                {
                    // Both the keyword and each TenLinhVuc go through RemoveUnicode and ToLower
                    // before Contains, so the match ignores letter case.
                    string keyword = _common.RemoveUnicode(value.ToLower());
                    List<DM_LinhVuc_Lst_Result> data = DM_LinhVuc_Lst_Results_Temp.Where(x => _common.RemoveUnicode(x.TenLinhVuc).ToLower().Contains(keyword)).ToList();
                    if (data != null && data.Count() > 0)
                    {
                        DM_LinhVuc_Lst_Results = data;
                    }
                    else
                    {
                        DM_LinhVuc_Lst_Results = new List<DM_LinhVuc_Lst_Result>();
                    }
                }
                else
                {
                    // An empty keyword restores the full list itself, not a copy.
                    DM_LinhVuc_Lst_Results = DM_LinhVuc_Lst_Results_Temp;
                }
                IsHaveData = DM_LinhVuc_Lst_Results?.Count > 0 ? true : false;
                IsLoading = false;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsHaveData = false;
                IsBusy = false;
                Crashes.TrackError(ex);
            }
        });
        #endregion

        #region Private Method
        private void InitData(List<DM_LinhVuc_Lst_Result> data)
        {
            try
            {
                IsLoading = true;
                // GetData returns null for a null or empty input, so null here means nothing
                // usable was passed in.
                DM_LinhVuc_Lst_Results = GetData(data);
                if (DM_LinhVuc_Lst_Results != null)
                {
                    DM_LinhVuc_Lst_Results_Temp = DM_LinhVuc_Lst_Results;
                    IsLoading = false;
                    IsHaveData = true;
                }
                else
                {
                    // Starts the fetch without awaiting it; IsLoading stays true until that fetch
                    // finishes or fails.
                    InitListLanhDao();
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                IsHaveData = false;
                IsLoading = false;
            }
        }
        private async void InitListLanhDao()
        {
            try
            {
                var result = await _connectAPI.DM_LinhVuc_Lst();
                DM_LinhVuc_Lst_Results = GetData(result);
                DM_LinhVuc_Lst_Results_Temp = DM_LinhVuc_Lst_Results;
                // An empty or null API result leaves both lists null and shows the empty state.
                IsHaveData = DM_LinhVuc_Lst_Results?.Count > 0 ? true : false;
                IsLoading = false;

            }
            catch (Exception ex)
            {
                IsHaveData = false;
                IsLoading = false;
                Crashes.TrackError(ex);
            }
        }
        private List<DM_LinhVuc_Lst_Result> GetData(List<DM_LinhVuc_Lst_Result> data)
        {
            // A non-empty input is copied into a new list, so the bound property never holds the
            // caller's list instance.
            if (data?.Count > 0)
            {
                List<DM_LinhVuc_Lst_Result> list = new List<DM_LinhVuc_Lst_Result>();
                list.AddRange(data);
                return list;
            }
            return null;
        }
        #endregion
    }
}
