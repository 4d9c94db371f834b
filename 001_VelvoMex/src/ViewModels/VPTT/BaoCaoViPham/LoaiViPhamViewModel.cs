/*
 * Loads the violation categories for the report type passed in "LoaiPA", gives each one an icon
 * chosen from its ID, and exposes them as a bindable list. Tapping a category navigates to the
 * relative page URL received in "Page" and forwards the category ID, name, report type, current
 * title and "PAGroup" value. OnNavigatedTo sets _urlPage and _paGroup, and ItemTappedCommand reads
 * them later. Nothing loads unless OnNavigatedTo receives "LoaiPA".
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models.VPTT;
using VelvoMex.Views;
using Microsoft.AppCenter.Crashes;

namespace VelvoMex.ViewModels.VPTT.BaoCaoViPham
{
    public class LoaiViPhamViewModel : ViewModelBase
    {
        private string _paGroup;
        private string _urlPage;
        private ObservableCollection<ListLoaiViPham> _dmLoaiViPham;
        
        public LoaiViPhamViewModel(INavigationService navigationService, ICommon common, IAppSettings appSettings) : base(
            navigationService,
            common,
            appSettings)
        {
            // The shimmer placeholder stays on until GetLoaiViPham finishes, whether it succeeds
            // or fails.
            IsLoadShimmer = true;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Without "LoaiPA" the method returns early, so the list is never requested, the
            // shimmer stays on, and Title, _urlPage and _paGroup keep their previous values.
            if (!parameters.ContainsKey("LoaiPA")) return;
            
            // GetLoaiViPham is async void, so the request starts here and the following
            // assignments run while it is still pending.
            GetLoaiViPham(parameters["LoaiPA"]?.ToString());
            // When QuanID equals "769" the title is fixed text, otherwise it comes from the
            // "Title" parameter.
            Title = _connectAPI.QuanID == "769" ? "NỘI DUNG PHẢN ÁNH" : parameters["Title"]?.ToString();
            _urlPage        = parameters["Page"]?.ToString();
            _paGroup        = parameters["PAGroup"]?.ToString();
        }

        public ObservableCollection<ListLoaiViPham> DmLoaiViPham
        {
            get => _dmLoaiViPham;
            set => SetProperty(ref _dmLoaiViPham, value);
        }
        
        /// <summary>
        /// Each read builds a new Command, and IsBusy blocks a second tap while navigation is
        /// running. IsBusy is reset after navigation completes or after an exception is logged.
        /// </summary>
        public Command ItemTappedCommand
        {
            get
            {
                return new Command<ListLoaiViPham>(async obj =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    
                    try
                    {
                        var navigationParams = new NavigationParameters
                        {
                            { "LoaiVP", obj.LoaiViPhamID },
                            {"TenVP", obj.TenLoaiViPham },
                            { "LoaiPA", obj.LoaiPA },
                            { "Title", Title },
                            {"PAGroup", _paGroup}
                        };

                        // _urlPage is the "Page" value from OnNavigatedTo, used as a relative URI.
                        // If it is null, the Uri constructor throws, and the catch block below
                        // handles it.
                        await NavigationService.NavigateAsync(new Uri(_urlPage, UriKind.Relative),
                            navigationParams);
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                        Debugger.Break();
                    }

                    IsBusy = false;
                });
            }
        }

        private async void GetLoaiViPham(string loaipv)
        {
            try
            {
                var data = await _connectAPI.GetLoaiViPham(loaipv);

                // A null or empty result leaves DmLoaiViPham unchanged and only turns off the
                // shimmer.
                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // The icon is derived from the numeric ID as text, e.g. ID 2 becomes "2"
                        // and maps to "Road.png".
                        item.Icon = CheckIcon(item.LoaiViPhamID.ToString());
                    }

                    DmLoaiViPham = data;
                }

                IsLoadShimmer = false;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                IsLoadShimmer = false;
                Debugger.Break();
            }
        }

        /// <summary>
        /// With isCheck false, a category ID string maps to an icon: "1" gives Trash, "2" gives
        /// Road, "3" gives Build, and anything else gives Trash. With isCheck true, it toggles
        /// between the normal and white variants of an icon name, e.g. "Build.png" becomes
        /// "Build_White.png", and unknown names give "Trash_White.png".
        /// </summary>
        private string CheckIcon(string param, bool isCheck = false)
        {
            string element = string.Empty;

            try
            {
                if (isCheck)
                {
                    switch (param)
                    {
                        case "Road.png":
                            element = "Road_White.png";
                            break;
                        case "Trash.png":
                            element = "Trash_White.png";
                            break;
                        case "Build.png":
                            element = "Build_White.png";
                            break;
                        case "Road_White.png":
                            element = "Road.png";
                            break;
                        case "Trash_White.png":
                            element = "Trash.png";
                            break;
                        case "Build_White.png":
                            element = "Build.png";
                            break;
                        default:
                            element = "Trash_White.png";
                            break;
                    }
                    
                    return element;
                }
                
                switch (param)
                {
                    case "1":
                        element = "Trash.png";
                        break;
                    case "2":
                        element = "Road.png";
                        break;
                    case "3":
                        element = "Build.png";
                        break;
                    default:
                        element = "Trash.png";
                        break;
                }

                return element;
            }
            catch (Exception)
            {
                // Returns null instead of a file name if anything throws.
                return null;
            }
        }
    }
}
