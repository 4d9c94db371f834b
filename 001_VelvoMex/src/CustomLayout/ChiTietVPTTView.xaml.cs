/*
 * Fills a Xamarin.Forms detail card from a ViPhamDetail and passes taps on it to commands supplied
 * by the page. Setting ItemVPTTSource runs one static handler that writes span texts, picks a
 * status colour, and hides each row, frame or image whose data is missing or whose TinhTrangID
 * rules it out. IsPAHS and IsQuanTam change label visibility and colours on their own. The tap
 * handlers read the current ItemVPTTSource and send a file path to XemTapTinTapped, a slot index
 * and URL to XemMediaTapped, or nothing to QuanTamTapped. Rows hidden by the item handler are
 * never shown again by it, so visibility depends on every value set so far.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using VelvoMex.Models.VPTT;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.CustomLayout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChiTietVPTTView : ContentView
    {
        /// <summary>
        /// Defaults to two-way binding, so a binding on this property can also write the item back
        /// to its source. Each assignment runs ItemVPTTSourcePropertyChanged.
        /// </summary>
        public static BindableProperty ItemVPTTSourceProperty = BindableProperty.Create("ItemVPTTSource", typeof(ViPhamDetail), typeof(ChiTietVPTTView), defaultBindingMode: BindingMode.TwoWay, propertyChanged: ItemVPTTSourcePropertyChanged);
        /// <summary>
        /// The command receives an anonymous object holding the slot index and raw URL of the
        /// tapped image. See imgURL1_Tapped.
        /// </summary>
        public static readonly BindableProperty XemMediaTappedProperty = BindableProperty.Create("XemMediaTapped", typeof(ICommand), typeof(ChiTietVPTTView));
        public static readonly BindableProperty XemTapTinTappedProperty = BindableProperty.Create("XemTapTinTapped", typeof(ICommand), typeof(ChiTietVPTTView));
        public static readonly BindableProperty QuanTamTappedProperty = BindableProperty.Create("QuanTamTapped", typeof(ICommand), typeof(ChiTietVPTTView));
        /// <summary>
        /// Defaults to false. The change handler recolours the follow labels and does not toggle
        /// the value.
        /// </summary>
        public static readonly BindableProperty IsQuanTamProperty = BindableProperty.Create("IsQuanTam", typeof(bool), typeof(ChiTietVPTTView), defaultValue: false, propertyChanged: IsQuanTamPropertyChanged);
        /// <summary>
        /// Defaults to false. Setting it true switches the card to the layout that shows only the
        /// field label, through IsPAHSPropertyChanged.
        /// </summary>
        public static readonly BindableProperty IsPAHSProperty = BindableProperty.Create("IsPAHS", typeof(bool), typeof(ChiTietVPTTView), defaultValue: false, propertyChanged: IsPAHSPropertyChanged);
        public ChiTietVPTTView()
        {
            // Creates the named elements (spans, labels, images) that the static change handlers
            // write to, so those handlers need this to have run first.
            InitializeComponent();
        }
        private static void IsPAHSPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (ChiTietVPTTView)bindable;
            // newValue is a boxed bool here, so the null check only guards a caller that passes
            // null explicitly.
            if (view != null && newValue != null)
            {
                view.lbl_linhvuc.IsVisible = (bool)newValue;
                if ((bool)newValue == true)
                {
                    view.lbl_diachi.IsVisible = false;
                    view.lbl_hanhvi.IsVisible = false;
                    view.lblthongtin.IsVisible = false;
                    view.lbl_linhvuc.IsVisible = true;
                }

            }
        }
        #region BindableProperty
        public bool IsQuanTam
        {
            get { return (bool)GetValue(IsQuanTamProperty); }
            set { SetValue(IsQuanTamProperty, value); }
        }
        public bool IsPAHS
        {
            get { return (bool)GetValue(IsPAHSProperty); }
            set { SetValue(IsPAHSProperty, value); }
        }
        /// <summary>
        /// Runs when one of the three media images is tapped. It is never run if unset or if the
        /// slot's URL is empty.
        /// </summary>
        public ICommand XemMediaTapped
        {
            get { return (ICommand)GetValue(XemMediaTappedProperty); }
            set { SetValue(XemMediaTappedProperty, value); }
        }
        /// <summary>
        /// Shared by the record, post-handling report and decision file taps. Each passes its own
        /// path string as the parameter.
        /// </summary>
        public ICommand XemTapTinTapped
        {
            get { return (ICommand)GetValue(XemTapTinTappedProperty); }
            set { SetValue(XemTapTinTappedProperty, value); }
        }
        /// <summary>
        /// Runs with a null parameter. The view does not change IsQuanTam itself, so the page must
        /// update the bound value for the colour to change.
        /// </summary>
        public ICommand QuanTamTapped
        {
            get { return (ICommand)GetValue(QuanTamTappedProperty); }
            set { SetValue(QuanTamTappedProperty, value); }
        }
        public ViPhamDetail ItemVPTTSource
        {
            get { return (ViPhamDetail)GetValue(ItemVPTTSourceProperty); }
            set { SetValue(ItemVPTTSourceProperty, value); }
        }

        /// <summary>
        /// Fills the card top to bottom. It sets the type-specific fields, then the content and the
        /// whole handling section, then the three images, then the status text, colour and time.
        /// Earlier spans are not cleared, so a field skipped for a new item keeps any text from a
        /// previous one.
        /// </summary>
        private static void ItemVPTTSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Any exception, for example a missing colour resource key, is reported to App Center
            // and stops the rest of the fill. Fields after the failing step keep their old values.
            try
            {
                var view = (ChiTietVPTTView)bindable;
                if (view != null && newValue != null)
                {
                    var viewModel = (ViPhamDetail)newValue;
                    if (viewModel != null)
                    {
                        // An tin loại phản ánh: 3
                        if (viewModel.LoaiPA != 3)
                        {
                            // These three spans are filled only when LoaiPA is not 3. For 3, the
                            // type name goes to span_linhvuc instead, the label that IsPAHS makes
                            // visible.
                            view.spanViTri.Text = viewModel.ViTri;
                            view.spanThongTin.Text = viewModel.DienThoaiNguoiPhanAnh;
                            // The phone label is hidden when the number is null or empty.
                            // Otherwise it keeps its layout visibility.
                            view.lblthongtin.IsVisible = !string.IsNullOrEmpty(viewModel.DienThoaiNguoiPhanAnh);
                            view.spanTenLoaiVP.Text = viewModel.TenLoaiViPham;
                        }
                        else
                        {
                            view.span_linhvuc.Text = viewModel.TenLoaiViPham;
                        }
                        // Set for every LoaiPA, unlike the fields in the branch above.
                        view.span_loaipa.Text = viewModel.TenLoaiPA;
                        // Hiding and filling are separate steps. The span is still given the null
                        // or empty text when the label is hidden.
                        view.lblnoidung.IsVisible = !string.IsNullOrEmpty(viewModel.NoiDungPhanAnh);
                        view.spanNoiDung.Text = viewModel.NoiDungPhanAnh;
                        // The handling section stays visible when any one of these holds: a
                        // transfer person with status 7, decision-transfer content with status 9,
                        // a record number, handling content, a report date after handling, a
                        // decision number or a feedback person. Only
                        // when all are empty is the whole "noiDungXuLy" frame hidden, so a new
                        // condition added below must also be added here or its row can never
                        // appear.
                        if (!((string.IsNullOrEmpty(viewModel.NguoiChuyen) || viewModel.TinhTrangID != 7)
                            && (string.IsNullOrEmpty(viewModel.NoiDungChuyenQuyetDinh) || viewModel.TinhTrangID != 9)
                            && string.IsNullOrEmpty(viewModel.SoBB)
                            && string.IsNullOrEmpty(viewModel.NoiDungXuLy)
                            && (viewModel.NgayBaoCaoSauXL == null || viewModel.NgayBaoCaoSauXL == DateTime.MinValue)
                            && string.IsNullOrEmpty(viewModel.SoQD)
                            && string.IsNullOrEmpty(viewModel.NguoiPhanHoi)))
                        {
                            //THÔNG TIN CHUYỂN

                            // Chi tiết thông tin chuyển
                            if (!string.IsNullOrEmpty(viewModel.NguoiChuyen) && viewModel.TinhTrangID == 7)
                                view.spanChuyen.Text = viewModel.NguoiChuyen + " ( "
                                    + (viewModel.ThoiGianChuyen == null || viewModel.ThoiGianChuyen == DateTime.MinValue ? "" : viewModel.ThoiGianChuyen?.ToString("HH:mm dd/MM/yyyy"))
                                    + " )";
                            else
                                view.lblChuyen.IsVisible = false;

                            // Hiển thị nội dung chuyển quyết định
                            if (!string.IsNullOrEmpty(viewModel.NoiDungChuyenQuyetDinh) && viewModel.TinhTrangID == 9)
                            {
                                // Shown only for status 9. With the same content and any other
                                // status, the outer test for this row fails and the row is hidden.
                                view.spanChuyenQD.Text = viewModel.NoiDungChuyenQuyetDinh;
                            }
                            else
                                view.lblChuyenQD.IsVisible = false;

                            // Thông tin người có thẩm quyền xử lý
                            // SỐ BIÊN BẢN
                            if (!string.IsNullOrEmpty(viewModel.SoBB) && viewModel.TinhTrangID != 5 && viewModel.TinhTrangID != 6 && viewModel.TinhTrangID != 7)
                            {
                                // The row also needs a status other than 5, 6 or 7, which the
                                // outer test does not check. With SoBB set and status 6, the frame
                                // shows but this row is hidden.
                                view.spanSoBB.Text = viewModel.SoBB;
                                // A null or MinValue date gives an empty string. Otherwise the
                                // format is hour:minute then day/month/year.
                                view.spanNgayBB.Text = (viewModel.NgayLapBB == null || viewModel.NgayLapBB == DateTime.MinValue ? "" : viewModel.NgayLapBB?.ToString("HH:mm dd/MM/yyyy"));
                            }
                            else
                                view.lblSoBB.IsVisible = false;
                            // Nội dung xử lý
                            if (!string.IsNullOrEmpty(viewModel.NoiDungXuLy) && viewModel.TinhTrangID != 6 && viewModel.TinhTrangID != 7)
                            {
                                // C# string concatenation treats a null TenChuViPham as empty,
                                // giving " - " followed by the handling content.
                                view.spanXuLyBB.Text = viewModel.TenChuViPham + " - " + viewModel.NoiDungXuLy;
                            }
                            else
                                view.lblXuLyBB.IsVisible = false;

                            // BÁO CAO SAU XỬ LÝ
                            if (!string.IsNullOrEmpty(viewModel.NoiDungBaoCaoSauXL) && (viewModel.TinhTrangID == 5 || viewModel.TinhTrangID == 15 || viewModel.TinhTrangID == 19))
                            {
                                // The outer frame test looks at NgayBaoCaoSauXL, but this row
                                // needs NoiDungBaoCaoSauXL and status 5, 15 or 19. A report date
                                // with no content can therefore open the frame without showing
                                // this row.
                                view.spanNgayBaoCao.Text = (viewModel.NgayBaoCaoSauXL == null || viewModel.NgayBaoCaoSauXL == DateTime.MinValue ? "" : viewModel.NgayBaoCaoSauXL?.ToString("HH:mm dd/MM/yyyy"));
                                view.spanBaoCaoSauXL.Text = viewModel.TenNguoiBaoCao + " - " + viewModel.NoiDungBaoCaoSauXL;
                            }
                            else
                            {
                                // The date label and report label are hidden together so the date
                                // never shows without its report.
                                view.lblBaoCaoSauXL.IsVisible = false;
                                view.lblNgayBaoCao.IsVisible = false;
                            }
                            // Xem tệp tin báo cáo sau xử lý
                            if (!string.IsNullOrEmpty(viewModel.URLBaoCaoSauXL))
                            {
                                // The file icon text is set only when a report URL exists. Tapping
                                // it reaches lblBaoCaoSauXL_XemTepTin_Tapped, which checks the
                                // same URL again.
                                view.spanFileBaoCao.Text = "\uE226";
                            }
                            else
                            {
                                view.spanFileBaoCao.Text = string.Empty;
                            }
                            // SỐ QUYẾT ĐỊNH XỬ PHẠT
                            if (!string.IsNullOrEmpty(viewModel.SoQD) && viewModel.TinhTrangID != 5)
                            {
                                // Excluded only for status 5. All other statuses show the decision
                                // number when it is present.
                                view.spanSoQD.Text = viewModel.SoQD;
                                view.spanNgayQD.Text = (viewModel.NgayLapQD == null || viewModel.NgayLapQD == DateTime.MinValue ? "" : viewModel.NgayLapQD?.ToString("HH:mm dd/MM/yyyy"));
                            }
                            else
                                view.lblSoQD.IsVisible = false;

                            // Hiển thị thông tin báo cáo của đơn vị
                            if (!string.IsNullOrEmpty(viewModel.NguoiPhanHoi) || (!string.IsNullOrEmpty(viewModel.TenNguoiBaoCao) && viewModel.TinhTrangID == 4))
                            {
                                // Hiển thị thông tin phản hồi
                                if (!string.IsNullOrEmpty(viewModel.NguoiPhanHoi))
                                {
                                    // Built as name, time in brackets, then content. For
                                    // NguoiPhanHoi "B", no time and content "ok", the text is "B (
                                    // ) - ok".
                                    view.spanPhanHoi.Text = viewModel.NguoiPhanHoi + " ( "
                                    + (viewModel.ThoiGianPhanHoi == null || viewModel.ThoiGianPhanHoi == DateTime.MinValue ? "" : viewModel.ThoiGianPhanHoi?.ToString("HH:mm dd/MM/yyyy"))
                                    + " ) - "
                                    + viewModel.NoiDungPhanHoi;
                                }
                                else
                                    view.lblPhanHoi.IsVisible = false;

                                // Thông tin người có thẩm quyền xử lý
                                if (!string.IsNullOrEmpty(viewModel.TenNguoiBaoCao) && viewModel.TinhTrangID == 4)
                                {
                                    // Reuses the post-handling report date and content, but only
                                    // for status 4. For statuses 5, 15 and 19, the same fields
                                    // appear in the report row above instead.
                                    view.spanBaoCaoPhanHoi.Text = viewModel.TenNguoiBaoCao + " ( "
                                    + (viewModel.NgayBaoCaoSauXL == null || viewModel.NgayBaoCaoSauXL == DateTime.MinValue ? "" : viewModel.NgayBaoCaoSauXL?.ToString("HH:mm dd/MM/yyyy"))
                                    + " ) - "
                                    + viewModel.NoiDungBaoCaoSauXL;
                                }
                                else
                                    view.lblBaoCaoPhanHoi.IsVisible = false;
                            }
                            else
                                view.stackPhanHoi.IsVisible = false;
                        }
                        else
                            view.noiDungXuLy.IsVisible = false;

                        // Hiển thị các tệp tin link : ảnh hoặc video
                        if (!string.IsNullOrEmpty(viewModel.URL1))
                        {
                            // Video URLs become a placeholder picture here. The tap handler still
                            // sends the original URL.
                            view.imgURL1.Source = ImagevsVideoConverter(viewModel.URL1);
                        }
                        else
                            view.imgURL1.IsVisible = false;
                        if (!string.IsNullOrEmpty(viewModel.URL2))
                        {
                            view.imgURL2.Source = ImagevsVideoConverter(viewModel.URL2);
                        }
                        else
                            view.imgURL2.IsVisible = false;
                        if (!string.IsNullOrEmpty(viewModel.URL3))
                        {
                            view.imgURL3.Source = ImagevsVideoConverter(viewModel.URL3);
                        }
                        else
                            view.imgURL3.IsVisible = false;
                        #region Trạng thái
                        // The status text and colour come from separate fields, so a TenTinhTrang
                        // and TinhTrangID that disagree show mismatched text and colour.
                        view.lblTinhTrang.Text = viewModel.TenTinhTrang;
                        view.lblTinhTrang.TextColor = TinhTrangColor(viewModel.TinhTrangID);
                        // Uses the same empty-on-null-or-MinValue rule as the other dates.
                        view.spanThoiGian.Text = viewModel.ThoiGianPhanAnh == null || viewModel.ThoiGianPhanAnh == DateTime.MinValue ? "" : viewModel.ThoiGianPhanAnh?.ToString("HH:mm dd/MM/yyyy");
                        #endregion

                    }
                }
            }
            catch (Exception ex)
            {
                // Debugger.Break pauses an attached debugger after the error is reported.
                Crashes.TrackError(ex);
                Debugger.Break();
            }
        }
        private static void IsQuanTamPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (ChiTietVPTTView)bindable;
            if (view != null && newValue != null)
            {
                // True paints both follow labels yellow and false paints them white, through
                // QuanTamColor.
                var isQuanTamVal = (bool)(newValue);
                view.lblQuanTamIcon.TextColor = QuanTamColor(isQuanTamVal);
                view.lblQuanTamText.TextColor = QuanTamColor(isQuanTamVal);
            }
            else
            {
                view.lblQuanTamIcon.IsVisible = false;
                view.lblQuanTamText.IsVisible = false;
            }
        }
        /// <summary>
        /// Maps status IDs to app resource colours. For example, 7 gives blue, 9 orange and 15
        /// green. Null and any unlisted ID, such as 8, fall through to red. Each key must exist in
        /// Application.Current.Resources, or the lookup throws.
        /// </summary>
        private static Color TinhTrangColor(long? tinhTrangID)
        {
            if (tinhTrangID != null)
            {
                if (tinhTrangID == 1 || tinhTrangID == 6 || tinhTrangID == 7 || tinhTrangID == 14 || tinhTrangID == 18)
                    return (Color)Application.Current.Resources["ColorBlue"];
                else
                 if (tinhTrangID == 2 || tinhTrangID == 9)
                    return (Color)Application.Current.Resources["ColorOrange"];
                else if (tinhTrangID == 5 || tinhTrangID == 4 || tinhTrangID == 3 || tinhTrangID == 10 || tinhTrangID == 15 || tinhTrangID == 19)
                    return (Color)Application.Current.Resources["ColorGreen"];
            }
            return (Color)Application.Current.Resources["ColorRed"];
        }
        /// <summary>
        /// Only true gives yellow. False and null both give white.
        /// </summary>
        private static Color QuanTamColor(bool? isQuantam)
        {
            if (isQuantam != null)
            {
                if (isQuantam == true)
                    return Color.Yellow;
            }
            return Color.White;
        }
        /// <summary>
        /// Kiểm tra tệp tin là hình ảnh hay videoclip
        /// và thay thế hình ảnh default cho videoclip va trả về đường dẫn link của hình ảnh đó
        /// Mô tả: Kiểm tra có mp4 không : -1 la ko có
        /// </summary>
        /// <param name="url"></param>
        /// <returns>string</returns>
        private static string ImagevsVideoConverter(string url)
        {
            try
            {
                // Matches "mp4" anywhere in the string, not just at the end. So "a/clip.mp4" gives
                // the placeholder, and "a/photo.jpg" is returned unchanged. Callers only pass
                // non-empty URLs.
                if (url?.LastIndexOf("mp4") != -1)
                    return "VideoClip.png";
                return url;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }
        #endregion

        #region Method Private
        /// <summary>
        /// Runs the command with no parameter. The page has to know which item is shown.
        /// </summary>
        private void QuanTam_Tapped(object sender, EventArgs e)
        {
            if (QuanTamTapped != null)
                QuanTamTapped?.Execute(null);
        }
        /// <summary>
        /// Sends the record file path. Nothing happens when the command is unset or FileBB is null
        /// or empty.
        /// </summary>
        private void lblSoBB_XemTepTin_Tapped(object sender, EventArgs e)
        {
            var source = ItemVPTTSource?.FileBB;
            if (XemTapTinTapped != null && !string.IsNullOrEmpty(source))
                XemTapTinTapped?.Execute(source);
        }
        /// <summary>
        /// Sends the post-handling report URL, the same value that decides whether the file icon
        /// text is set.
        /// </summary>
        private void lblBaoCaoSauXL_XemTepTin_Tapped(object sender, EventArgs e)
        {
            var source = ItemVPTTSource?.URLBaoCaoSauXL;
            if (XemTapTinTapped != null && !string.IsNullOrEmpty(source))
                XemTapTinTapped?.Execute(source);
        }
        /// <summary>
        /// Sends the decision file path, under the same null and empty rule as the record file.
        /// </summary>
        private void lblSoQD_XemTepTin_Tapped(object sender, EventArgs e)
        {
            var source = ItemVPTTSource?.FileQD;
            if (XemTapTinTapped != null && !string.IsNullOrEmpty(source))
                XemTapTinTapped?.Execute(source);
        }

        /// <summary>
        /// The anonymous object carries the zero-based slot index (0, 1, 2) in Vitri and the raw
        /// URL in Url; it is not a System.Tuple, so the command must read the properties by name.
        /// The raw URL is sent, not the video placeholder picture shown in the image.
        /// </summary>
        private void imgURL1_Tapped(object sender, EventArgs e)
        {
            // Reads the raw URL again from the item, because the image Source may hold the video
            // placeholder instead.
            var source = ItemVPTTSource?.URL1;
            if (XemMediaTapped != null && !string.IsNullOrEmpty(source))
            {
                XemMediaTapped?.Execute(new { Vitri = 0, Url = source });
            }
        }

        /// <summary>
        /// Same as the first slot, with index 1.
        /// </summary>
        private void imgURL2_Tapped(object sender, EventArgs e)
        {
            var source = ItemVPTTSource?.URL2;
            if (XemMediaTapped != null && !string.IsNullOrEmpty(source))
            {
                XemMediaTapped?.Execute(new { Vitri = 1, Url = source });
            }
        }

        /// <summary>
        /// Same as the first slot, with index 2.
        /// </summary>
        private void imgURL3_Tapped(object sender, EventArgs e)
        {
            var source = ItemVPTTSource?.URL3;
            if (XemMediaTapped != null && !string.IsNullOrEmpty(source))
            {
                XemMediaTapped?.Execute(new { Vitri = 2, Url = source });
            }
        }

        #endregion

    }
}
