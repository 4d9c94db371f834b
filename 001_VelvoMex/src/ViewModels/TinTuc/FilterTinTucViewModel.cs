/*
 * A picker page of news categories. It loads the list from DsDanhMuc_TinTuc on each navigation. A
 * tap goes back with the chosen item's value as DonViId, which TinTuc_ListViewModel reads on Back
 * navigation to reload its list. GoBack returns without parameters, so the list page keeps its
 * current list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using Prism.Navigation;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.TinTuc
{
    public class FilterTinTucViewModel : ViewModelBase
    {
        private List<FilterTinTuc> _dsdmTinTuc;

        public FilterTinTucViewModel(INavigationService navigationService,
            ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            // Starts as true so the empty state is not shown before the first load; only a null
            // API result sets it to false.
            IsHaveData = true;
        }

        public List<FilterTinTuc> DsdmTinTuc
        {
            get => _dsdmTinTuc;
            set => SetProperty(ref _dsdmTinTuc, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            GetDMTinTuc();
        }
        
        public ICommand ItemTappedCommand
        {
            get
            {
                return new Command<FilterTinTuc>(async obj =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;

                    var parameters = new NavigationParameters {{"DonViId", obj.value}};
                    await NavigationService.GoBackAsync(parameters);
                    IsBusy = false;
                });
            }
        }

        public ICommand GoBack
        {
            get
            {
                return new Command(async () => { await NavigationService.GoBackAsync(); });
            }
        }

        #region Method

        private async void GetDMTinTuc()
        {
            IsLoading = true;
            var dsDonVi = await _connectAPI.DsDanhMuc_TinTuc();
            if (dsDonVi != null)
            {
                // A null result keeps the previous list and only sets IsHaveData to false. An
                // empty list is assigned as it is, and IsHaveData is left unchanged.
                DsdmTinTuc = dsDonVi;
            }
            else
            {
                IsHaveData = false;
            }

            IsLoading = false;
        }

        #endregion
    }
}
