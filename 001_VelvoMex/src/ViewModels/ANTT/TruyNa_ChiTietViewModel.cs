/*
 * Shows the detail of one TruyNaToiPham_Lst_Result passed in under "ItemToiPham", and builds the
 * image list the view pages through. OnNavigatedTo stores the item, then fills ArrImage with its
 * HinhDaiDien first and the split HinhAnhToiPham URLs after it. XemTapTin opens a file string in
 * the media modal. BaoTinCommmand forwards the current item to the BaoTin page.
 */
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.ViewModels.ExtendPage;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VelvoMex.ViewModels.ANTT
{
    public class TruyNa_ChiTietViewModel : ViewModelBase
    {
        private TruyNaToiPham_Lst_Result _chitiet;
        private ObservableCollection<ArrayImage> _arrImage;

        private int _pos;

        public TruyNa_ChiTietViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(navigationService, common, appSettings)
        {
            // The collection is created once here and only appended to afterwards, so bindings
            // keep the same instance.
            ArrImage = new ObservableCollection<ArrayImage>();
        }

        public TruyNaToiPham_Lst_Result Chitiet
        {
            get { return _chitiet; }
            set { SetProperty(ref _chitiet, value); }
        }
        public ObservableCollection<ArrayImage> ArrImage
        {
            get { return _arrImage; }
            set { SetProperty(ref _arrImage, value); }
        }
        public int Pos
        {
            get { return _pos; }
            set { SetProperty(ref _pos, value); }
        }
        public ICommand XemTapTin
        {
            get
            {
                return new Command<string>(async (urlFile) =>
                {
                    // An empty file string does nothing. This check comes before IsBusy is set, so
                    // the busy flag is not touched in that case.
                    if (string.IsNullOrEmpty(urlFile))
                        return;
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    NavigationParameters nvParam = new NavigationParameters();
                    string Url_Web = _connectAPI.Url_Web;
                    // SplitStringToListFile turns the stored file string into full URLs based on
                    // Url_Web. The modal receives that list and starts at index 0.
                    var _arrUrl = _common.SplitStringToListFile(urlFile, null, Url_Web);
                    nvParam.Add("ImgURL", _arrUrl);
                    nvParam.Add("Pos", 0);
                    await NavigationService.NavigateAsync(new Uri("/Modal_ViewMedia", UriKind.Relative), nvParam);
                    IsBusy = false;
                });
            }
        }
        public ICommand BaoTinCommmand
        {
            get
            {
                return new Command(async () =>
                {

                    NavigationParameters nvPm = new NavigationParameters();
                    // Passes the item currently held in Chitiet. It is null if no "ItemToiPham"
                    // arrived.
                    nvPm.Add("TruyNaItem", this.Chitiet);
                    await NavigationService.NavigateAsync(new Uri("/BaoTin", UriKind.Relative), nvPm);
                });
            }
        }

        #region[Event navi]
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (parameters.ContainsKey("ItemToiPham"))
                {
                    Chitiet = (TruyNaToiPham_Lst_Result)parameters["ItemToiPham"];
                    Title = Chitiet.TenDonVi;
                    if (Chitiet == null)
                        return;

                    // The main picture always takes ID 0 and is added unchanged, without the
                    // Url_Web prefix applied to the other images below.
                    ArrImage.Add(new ArrayImage() { ID = 0, ImageURL = Chitiet.HinhDaiDien });
                    if (!string.IsNullOrEmpty(Chitiet.HinhAnhToiPham))
                    {
                        var urls = _common.SplitStringToListFile(Chitiet.HinhAnhToiPham, null, _connectAPI.Url_Web);
                        if (urls?.Count > 0)
                            for (int n = 0; n < urls.Count; n++)
                            {
                                // The extra images are numbered after the main one. With two split
                                // URLs, ArrImage ends up as IDs 0, 1 and 2.
                                ArrImage.Add(new ArrayImage() { ID = n + 1, ImageURL = urls[n] });
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        #endregion

    }
}
