/*
 * Modal that lists the DVC_DMFile entries passed under "LstFile". Selecting an entry opens its
 * Template_Trong file through _common, using TenFile plus the URL's extension as the name, and
 * then clears the selection so the same entry can be tapped again. XemTapTin opens a URL either in
 * ViewMedia or through _common, depending on CheckDocument. ThoatCommand closes the modal.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.ViewModels.ExtendPage;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.Modal
{
    public class ThanhPhanHSModalViewModel : ViewModelBase
    {
        #region PropertyBindings
        private ObservableCollection<DVC_DMFile> _lstDMFile;
        public ObservableCollection<DVC_DMFile> LstDMFile
        {
            get { return _lstDMFile; }
            set { SetProperty(ref _lstDMFile, value); }
        }
        private DVC_DMFile _selectedDMFile;
        #endregion
        public ThanhPhanHSModalViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {

        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("LstFile"))
            {
                var objFile = parameters["LstFile"];
                // The parameter must be an ObservableCollection<DVC_DMFile>; any other type throws
                // on this cast.
                LstDMFile = (ObservableCollection<DVC_DMFile>)objFile;
            }
        }
        public DVC_DMFile SelectedDMFile
        {
            get { return _selectedDMFile; }
            set
            {
                // Null clears the selection without opening anything.
                SetProperty(ref _selectedDMFile, value);
                if (value != null)
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    // OnSelectItem ends by setting SelectedDMFile to null. That goes back through
                    // this setter, where the null value only clears the selection.
                    OnSelectItem(_selectedDMFile);
                    IsBusy = false;
                }
            }
        }
        private void OnSelectItem(DVC_DMFile item)
        {
            NavigationParameters paramss = new NavigationParameters();
            if (item != null)
            {
                string duongdan = item.Template_Trong;
                if (!string.IsNullOrEmpty(duongdan))
                {
                    Uri _uri = new Uri(duongdan);
                    var dinhdang = Path.GetExtension(_uri.AbsoluteUri);
                    string tenfile = item.TenFile + dinhdang;
                    _common.OpenFileDocument(tenfile, item.ID.ToString(), duongdan, "ThanhPhanHS", true);

                }
                else
                {
                    _common.Toast("Đường dẫn file Không tồn tại!", 2000, Toast.ToastColor.Error);
                }
                SelectedDMFile = null;
            }

        }
        public ICommand XemTapTin
        {
            get
            {
                return new Command<string>(async (url) =>
                {
                    if (string.IsNullOrEmpty(url))
                    {
                        _common.Toast("Đường dẫn file Không tồn tại!", 2000, Toast.ToastColor.Error);
                    }
                    if (IsBusy) return;
                    IsBusy = true;
                    NavigationParameters param = new NavigationParameters();
                    // When CheckDocument is true, ViewMedia gets a one-item list and position 0,
                    // so its title reads "Đính kèm 1/1". Otherwise _common opens the URL directly.
                    if (_common.CheckDocument(url))
                    {
                        var arrUrl = new System.Collections.Generic.List<string> { url };
                        param.Add(ViewMediaViewModel.ListFileStrParam, arrUrl);
                        param.Add(ViewMediaViewModel.PositionsParam, 0);
                        await NavigationService.NavigateAsync(new Uri("/ViewMedia", UriKind.Relative), param);
                    }
                    else
                    {
                        _common.OpenFileDocument(url, "ThanhPhanHS", true);
                    }
                    IsBusy = false;
                });
            }
        }
        public ICommand ThoatCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    await NavigationService.GoBackAsync(null, true);
                    IsBusy = false;
                });
            }
        }
    }
}
