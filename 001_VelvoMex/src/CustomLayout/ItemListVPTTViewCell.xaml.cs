/*
 * Shows one ListTraCuuViPham record as a list cell. When the ItemVPTTSource bindable property
 * changes, a static callback copies the record's fields into the named XAML elements, formats its
 * dates, picks a status colour and shows or hides each optional row. Two boolean bindable
 * properties, IsNoiDungPhanAnh and IsDelete, turn single elements on or off. Taps and clicks do no
 * work of their own: they pass the bound record, a file URL or the record's ID as a string to
 * ICommand properties that the hosting page binds. The cell keeps no state beyond its bindable
 * properties and the XAML elements that InitializeComponent creates.
 */
using VelvoMex.Models.VPTT;
using System;
using System.Diagnostics;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VelvoMex.CustomLayout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemListVPTTViewCell : ViewCell
    {
        //====================================================
        public static BindableProperty ItemVPTTSourceProperty =
            BindableProperty.Create(nameof(ItemVPTTSource), typeof(ListTraCuuViPham), typeof(ItemListVPTTViewCell), null, BindingMode.OneWay, propertyChanged: ItemVPTTSourcePropertyChanged);

        /// <summary>
        /// The record bound to this cell. Setting it runs ItemVPTTSourcePropertyChanged, which
        /// rebuilds the labels from the new value. Setting null leaves the earlier contents on
        /// screen, because the callback ignores null.
        /// </summary>
        public ListTraCuuViPham ItemVPTTSource
        {
            get { return (ListTraCuuViPham)GetValue(ItemVPTTSourceProperty); }
            set { SetValue(ItemVPTTSourceProperty, value); }
        }

        //====================================================
        public static readonly BindableProperty TappedChiTietProperty =
            BindableProperty.Create(nameof(TappedChiTiet), typeof(ICommand), typeof(ItemListVPTTViewCell), null, BindingMode.TwoWay);

        /// <summary>
        /// Gets the whole bound record when the detail button is clicked. If it is left null, the
        /// click does nothing.
        /// </summary>
        public ICommand TappedChiTiet
        {
            get { return (ICommand)GetValue(TappedChiTietProperty); }
            set { SetValue(TappedChiTietProperty, value); }
        }

        //====================================================
        public static readonly BindableProperty XemTapTinTappedProperty =
           BindableProperty.Create(nameof(XemTapTinTapped), typeof(ICommand), typeof(ItemListVPTTViewCell), null, BindingMode.TwoWay);

        /// <summary>
        /// The three file links share this command. It gets the file URL string, not the record.
        /// </summary>
        public ICommand XemTapTinTapped
        {
            get { return (ICommand)GetValue(XemTapTinTappedProperty); }
            set { SetValue(XemTapTinTappedProperty, value); }
        }

        public static readonly BindableProperty XoaPhanAnhTappedProperty =
            BindableProperty.Create(nameof(XoaPhanAnhTapped), typeof(ICommand), typeof(ItemListVPTTViewCell), null, BindingMode.TwoWay);

        /// <summary>
        /// Btndelete_Clicked passes the record's ViPhamID to this command as a string.
        /// </summary>
        public ICommand XoaPhanAnhTapped
        {
            get { return (ICommand)GetValue(XoaPhanAnhTappedProperty); }
            set { SetValue(XoaPhanAnhTappedProperty, value); }
        }

        //====================================================
        //IsNoiDungPhanAnh
        public static readonly BindableProperty IsNoiDungPhanAnhProperty =
            BindableProperty.Create(nameof(IsNoiDungPhanAnh), typeof(bool), typeof(ItemListVPTTViewCell), false, BindingMode.TwoWay, propertyChanged: IsNoiDungPhanAnhPropertyChanged);

        /// <summary>
        /// Sets lblNoiDungPA's visibility straight from the flag, without looking at its text. The
        /// source callback also reads IsNoiDungPhanAnh, so whichever of the two properties is set
        /// last decides the label's final visibility.
        /// </summary>
        private static void IsNoiDungPhanAnhPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ItemListVPTTViewCell item = (ItemListVPTTViewCell)bindable;
            if (item != null && newValue != null) item.lblNoiDungPA.IsVisible = (bool)newValue;
        }

        public bool IsDelete
        {
            get { return (bool)GetValue(IsDeleteProperty); }
            set { SetValue(IsDeleteProperty, value); }
        }

        //IsDelete
        public static readonly BindableProperty IsDeleteProperty =
            BindableProperty.Create(nameof(IsDelete), typeof(bool), typeof(ItemListVPTTViewCell), false, BindingMode.TwoWay, propertyChanged: IsDeletePropertyChanged);

        /// <summary>
        /// Only this callback changes btndelete. Xamarin.Forms does not call it for the default
        /// false, so the button keeps its XAML visibility until IsDelete changes.
        /// </summary>
        private static void IsDeletePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ItemListVPTTViewCell item = (ItemListVPTTViewCell)bindable;
            if (item != null && newValue != null) item.btndelete.IsVisible = (bool)newValue;
        }

        public bool IsNoiDungPhanAnh
        {
            get { return (bool)GetValue(IsNoiDungPhanAnhProperty); }
            set { SetValue(IsNoiDungPhanAnhProperty, value); }
        }

        //====================================================
        public ItemListVPTTViewCell()
        {
            // Creates the named elements, such as imgURL, lblViTri and frameTinhTrang, that the
            // static callbacks write to. They are null before this call.
            InitializeComponent();
        }

        //====================================================
        private static void ItemVPTTSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // If filling the cell throws, the exception goes to App Center, and execution breaks
            // when a debugger is attached. The cell keeps whatever was set before the failure.
            try
            {
                ItemListVPTTViewCell item = (ItemListVPTTViewCell)bindable;
                if (item != null && newValue != null)
                {
                    ListTraCuuViPham itemvptt = (ListTraCuuViPham)newValue;
                    if (itemvptt != null)
                    {
                        // A URL that contains "mp4" becomes a local placeholder image name; see
                        // ImagevsVideoConverter.
                        item.imgURL.Source = ImagevsVideoConverter(itemvptt.URL1);
                        // When LoaiPA is 3, the location text is cleared as well as hidden, so no
                        // text from an earlier bound record is left behind.
                        if (itemvptt.LoaiPA != 3)
                        {
                            item.lblViTri.Text = itemvptt.ViTri;
                            item.lblViTri.IsVisible = true;
                        }
                        else
                        {
                            item.lblViTri.Text = string.Empty;
                            item.lblViTri.IsVisible = false;
                        }
                        // A missing value and DateTime.MinValue both print as an empty string. Any
                        // other value shows as 24-hour time, then day/month/year.
                        item.lblThoiGian.Text = !itemvptt.ThoiGianPhanAnh.HasValue || itemvptt.ThoiGianPhanAnh == DateTime.MinValue ? "" : itemvptt.ThoiGianPhanAnh?.ToString("HH:mm dd/MM/yyyy");
                        item.lblTinhTrang.Text = itemvptt.TenTinhTrang;
                        item.frameTinhTrang.BackgroundColor = TinhTrangColor(itemvptt.TinhTrangID);
                        item.sp_loaipa.Text = itemvptt.TenLoaiPA;
                        item.lblLoaiVP.Text = itemvptt.TenLoaiViPham;
                        // Each optional row follows the same rule: it shows with its text when the
                        // source field is non-empty and is hidden otherwise. Hiding a row does not
                        // clear its old Text.
                        if (!string.IsNullOrEmpty(itemvptt.SoBB))
                        {
                            string ngaybb = !itemvptt.NgayLapBB.HasValue || itemvptt.NgayLapBB == DateTime.MinValue ? "" : "( " + itemvptt.NgayLapBB?.ToString("HH:mm dd/MM/yyyy") + " )";
                            item.lblSoBB.Text = "Số biên bản: " + itemvptt.SoBB + " " + ngaybb;
                            // The link label gets the same fixed character that every file link in
                            // this cell uses.
                            item.lblfileBB.Text = '\uE226'.ToString();
                            item.lblSoBB.IsVisible = true;
                            item.lblfileBB.IsVisible = true;
                        }
                        else
                        {
                            item.lblSoBB.IsVisible = false;
                            item.lblfileBB.IsVisible = false;
                        }
                        if (!string.IsNullOrEmpty(itemvptt.SoQD))
                        {
                            // Unlike the date next to the record number, this date leaves out the
                            // time of day.
                            string ngayqd = !itemvptt.NgayLapQD.HasValue || itemvptt.NgayLapQD == DateTime.MinValue ? "" : "( " + itemvptt.NgayLapQD?.ToString("dd/MM/yyyy") + " )";
                            item.lblSoQD.Text = "Số quyết định: " + itemvptt.SoQD + " " + ngayqd;
                            item.lblfileQD.Text = '\uE226'.ToString();
                            item.lblSoQD.IsVisible = true;
                            item.lblfileQD.IsVisible = true;
                        }
                        else
                        {
                            item.lblSoQD.IsVisible = false;
                            item.lblfileQD.IsVisible = false;
                        }
                        // The reporter name and the content are joined with " - ". For example,
                        // name "A" and content "B" give "A - B", and a null name gives " - B".
                        if (!string.IsNullOrEmpty(itemvptt.NoiDungBaoCaoSauXL))
                        {
                            item.lblBaoCaoSauXL.Text = itemvptt.TenNguoiBaoCao + " - " + itemvptt.NoiDungBaoCaoSauXL;
                            item.lblBaoCaoSauXL.IsVisible = true;
                        }
                        else item.lblBaoCaoSauXL.IsVisible = false;
                        // This link depends only on URLBaoCaoSauXL, so it can show while the
                        // report text above is hidden.
                        if (!string.IsNullOrEmpty(itemvptt.URLBaoCaoSauXL))
                        {
                            item.lblfileBCSauXL.Text = '\uE226'.ToString();
                            item.lblfileBCSauXL.IsVisible = true;
                        }
                        else item.lblfileBCSauXL.IsVisible = false;
                        // The label needs both non-empty content and IsNoiDungPhanAnh set to true.
                        // The flag's value at the moment the record is bound is the one that
                        // counts.
                        if (!string.IsNullOrEmpty(itemvptt.NoiDungPhanAnh_NguoiDan) && item.IsNoiDungPhanAnh)
                        {
                            item.lblNoiDungPA.Text = itemvptt.NoiDungPhanAnh_NguoiDan;
                            item.lblNoiDungPA.IsVisible = true;
                        }
                        else item.lblNoiDungPA.IsVisible = false;
                        if (!string.IsNullOrEmpty(itemvptt.NoiDungPhanHoi))
                        {
                            item.lblNoiDungPH.Text = itemvptt.NoiDungPhanHoi;
                            item.lblNoiDungPH.IsVisible = true;
                        }
                        else item.lblNoiDungPH.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Debugger.Break();
            }
        }

        /// <summary>
        /// Maps status IDs to colours from the application resources. For example, 2 or 9 give
        /// ColorOrange, and 12 or 22 give ColorGreenNotGreen. Each key must exist in
        /// Application.Current.Resources, or the indexer throws; the caller's catch then reports
        /// the error.
        /// </summary>
        private static Color TinhTrangColor(long? tinhTrangID)
        {
            if (tinhTrangID != null)
            {
                if (tinhTrangID == 1 || tinhTrangID == 6 || tinhTrangID == 7 || tinhTrangID == 14 || tinhTrangID == 18)
                {
                    return (Color)Application.Current.Resources["ColorBlue"];
                }
                else if (tinhTrangID == 2 || tinhTrangID == 9)
                {
                    return (Color)Application.Current.Resources["ColorOrange"];
                }
                else if (tinhTrangID == 3 || tinhTrangID == 4 || tinhTrangID == 5 || tinhTrangID == 10 || tinhTrangID == 15 || tinhTrangID == 19 || tinhTrangID == 21)
                {
                    return (Color)Application.Current.Resources["ColorGreen"];
                }
                else if (tinhTrangID == 12 || tinhTrangID == 22)
                {
                    return (Color)Application.Current.Resources["ColorGreenNotGreen"];
                }
            }
            // Null and any ID not listed above, such as 8 or 11, fall through to ColorRed.
            return (Color)Application.Current.Resources["ColorRed"];
        }

        private static string ImagevsVideoConverter(string url)
        {
            try
            {
                // LastIndexOf finds "mp4" anywhere in the string, not only as the extension.
                // "clip.mp4" gives 5 and returns "VideoClip.png", while "photo.jpg" gives -1 and
                // returns the URL unchanged.
                if (url?.LastIndexOf("mp4") != -1)
                {
                    return "VideoClip.png";
                }
                return url;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Debugger.Break();
                return null;
            }
        }

        private void btnChiTiet_Clicked(object sender, EventArgs e)
        {
            if (TappedChiTiet != null)
            {
                // The command gets the whole bound record, so the page can read any of its fields.
                TappedChiTiet?.Execute(ItemVPTTSource);
            }
        }
        private void lblSoBB_XemTepTin_Tapped(object sender, EventArgs e)
        {
            // Nothing runs when no record is bound or the record has no FileBB. The two handlers
            // below apply the same rule to FileQD and URLBaoCaoSauXL.
            string fileurl = ItemVPTTSource?.FileBB;
            if (XemTapTinTapped != null && !string.IsNullOrEmpty(fileurl))
            {
                XemTapTinTapped?.Execute(fileurl);
            }
        }

        private void lblSoQD_XemTepTin_Tapped(object sender, EventArgs e)
        {
            string fileurl = ItemVPTTSource?.FileQD;
            if (XemTapTinTapped != null && !string.IsNullOrEmpty(fileurl))
            {
                XemTapTinTapped?.Execute(fileurl);
            }
        }

        private void lblBaoCaoSauXL_XemTepTin_Tapped(object sender, EventArgs e)
        {
            string fileurl = ItemVPTTSource?.URLBaoCaoSauXL;
            if (XemTapTinTapped != null && !string.IsNullOrEmpty(fileurl))
            {
                XemTapTinTapped?.Execute(fileurl);
            }
        }

        private void Btndelete_Clicked(object sender, EventArgs e)
        {
            // With no bound record the ID string is null and the command is not run. Otherwise
            // ViPhamID is passed in its ToString form, so 42 arrives as "42".
            string vptid = ItemVPTTSource?.ViPhamID.ToString();
            if (!string.IsNullOrEmpty(vptid))
            {
                XoaPhanAnhTapped?.Execute(vptid);
            }
        }
    }
}
