/*
 * Builds, in code, the list row for a page of repair registrations under verification: a ViewCell
 * with a framed grid showing sender, address, content and send time, optional appointment and
 * result lines, two collapsible attachment lists, a coloured status and a "Chi tiết" button.
 * LoadDataTemplate assembles the whole tree, using CreateTitleSpan, CreateInfoLabel and
 * CreateFileHeader for repeated pieces and GetStaticResource for styles, fonts and colours. Text
 * and visibility bindings resolve against the row's item. Tap commands instead bind through
 * root.listDKSC to reach its BindingContext. The root field is the only state shared with the page
 * and with the nested attachment templates.
 */
using System;
using VelvoMex.Converters;
using VelvoMex.Converters.DKSC;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VelvoMex.Views.DangKySuaChua.TraCuuDKSC
{
    public partial class DKSC_XacMinhView : ContentPage
    {
        private sealed partial class DKSCItemTemplate
        {
            /// <summary>
            /// Passed as the Func&lt;object&gt; of a DataTemplate, so each call builds a brand-new
            /// cell and view tree for one row.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell cell = new ViewCell();
                // Each cell gets its own name scope, so the two attachment lists can be found by
                // name inside a row without colliding with the same names in other rows.
                Xamarin.Forms.Internals.NameScope nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(cell, nameScope);

                StackLayout fileDinhKem = new StackLayout();
                StackLayout fileDinhKemXM = new StackLayout();
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("fileDinhKem", fileDinhKem);
                // StyleId takes the registered name only when nothing has set it yet.
                if (fileDinhKem.StyleId == null)
                {
                    fileDinhKem.StyleId = "fileDinhKem";
                }
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("fileDinhKemXM", fileDinhKemXM);
                if (fileDinhKemXM.StyleId == null)
                {
                    fileDinhKemXM.StyleId = "fileDinhKemXM";
                }

                Frame box = new Frame
                {
                    Padding = new Thickness(10),
                    Margin = new Thickness(10),
                    Style = (Style)GetStaticResource("BoxStyle"),
                    HasShadow = false
                };

                // Row 0, column 0 holds the info stack; the footer is placed in row 1 spanning
                // both columns, so the Auto column stays empty in the shown code.
                Grid content = new Grid { Padding = new Thickness(2) };
                content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                StackLayout info = new StackLayout();

                info.Children.Add(CreateInfoLabel("Người gửi: ", "TTNguoiGui"));
                info.Children.Add(CreateInfoLabel("Địa chỉ đăng ký: ", "TTVitri"));
                info.Children.Add(CreateInfoLabel("Nội dung gửi: ", "NoiDungDeNghi"));

                Span ngayGuiValue = new Span { FontAttributes = FontAttributes.Bold };
                // The send time appears as 24-hour hour:minute followed by day/month/year, with
                // its colour taken dynamically from the ColorNgayNhan_ThongKe resource.
                ngayGuiValue.SetBinding(Span.TextProperty, new Binding("NgayGui", stringFormat: "{0:HH:mm dd/MM/yyyy}"));
                ngayGuiValue.SetDynamicResource(Span.TextColorProperty, "ColorNgayNhan_ThongKe");
                FormattedString ngayGuiText = new FormattedString();
                ngayGuiText.Spans.Add(CreateTitleSpan("Ngày gửi: "));
                ngayGuiText.Spans.Add(ngayGuiValue);
                info.Children.Add(new Label { FormattedText = ngayGuiText });

                Label henXacMinh = new Label();
                // Visibility follows NgayHenXacMinh through CheckNullConverter, while the shown
                // text comes from TTNoidungHenXacMinh, so the line is shown or hidden by the date
                // field, not by its own text.
                henXacMinh.SetBinding(VisualElement.IsVisibleProperty, new Binding("NgayHenXacMinh", converter: new CheckNullConverter()));
                Span henXacMinhValue = new Span
                {
                    TextColor = Color.DarkOrange,
                    FontAttributes = FontAttributes.Bold
                };
                henXacMinhValue.SetBinding(Span.TextProperty, "TTNoidungHenXacMinh");
                FormattedString henXacMinhText = new FormattedString();
                henXacMinhText.Spans.Add(CreateTitleSpan("Nội dung hẹn xác minh: "));
                henXacMinhText.Spans.Add(henXacMinhValue);
                henXacMinh.FormattedText = henXacMinhText;
                info.Children.Add(henXacMinh);

                Label ketQua = new Label();
                // Same pattern as the appointment line: NgayXacMinh decides visibility,
                // TTNoidungXacMinh supplies the text.
                ketQua.SetBinding(VisualElement.IsVisibleProperty, new Binding("NgayXacMinh", converter: new CheckNullConverter()));
                Span ketQuaValue = new Span
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Green
                };
                ketQuaValue.SetBinding(Span.TextProperty, "TTNoidungXacMinh");
                FormattedString ketQuaText = new FormattedString();
                ketQuaText.Spans.Add(CreateTitleSpan("Kết quả xác minh: "));
                ketQuaText.Spans.Add(ketQuaValue);
                ketQua.FormattedText = ketQuaText;
                info.Children.Add(ketQua);

                // Tapping this header fires both the ClickShowFile command on the list's context,
                // with the row item as parameter, and the page's forceUpdateGrid handler.
                info.Children.Add(CreateFileHeader("Tệp đính kèm", "BindingContext.ClickShowFile", root.forceUpdateGrid));

                fileDinhKem.Margin = new Thickness(10, 0);
                // Open state comes from IsShowItemFile on the row item; each entry of fileDinhKems
                // is drawn by FileDinhKemTemplate, which receives the same root.
                fileDinhKem.SetBinding(VisualElement.IsVisibleProperty, "IsShowItemFile");
                fileDinhKem.SetBinding(BindableLayout.ItemsSourceProperty, "fileDinhKems");
                BindableLayout.SetItemTemplate(fileDinhKem, new DataTemplate(new FileDinhKemTemplate { root = root }.LoadDataTemplate));
                info.Children.Add(fileDinhKem);

                Grid fileXacMinhHeader = CreateFileHeader("Tệp đính kèm đã xác minh", "BindingContext.ClickShowFile_XM", root.TapGestureRecognizer_Tapped);
                // Unlike the first header, which always shows, this one is hidden or shown by
                // CheckLIST_FileConvert applied to LstFileXacMinh.
                fileXacMinhHeader.SetBinding(VisualElement.IsVisibleProperty, new Binding("LstFileXacMinh", converter: new CheckLIST_FileConvert()));
                info.Children.Add(fileXacMinhHeader);

                fileDinhKemXM.Margin = new Thickness(10, 0);
                // Mirrors the first list, but with IsShowItemFile_XM, LstFileXacMinh and
                // FileXacMinhTemplate.
                fileDinhKemXM.SetBinding(VisualElement.IsVisibleProperty, "IsShowItemFile_XM");
                fileDinhKemXM.SetBinding(BindableLayout.ItemsSourceProperty, "LstFileXacMinh");
                BindableLayout.SetItemTemplate(fileDinhKemXM, new DataTemplate(new FileXacMinhTemplate { root = root }.LoadDataTemplate));
                info.Children.Add(fileDinhKemXM);

                content.Children.Add(info);

                // Footer has two star rows and three columns; the status sits in column 2 row 0
                // and the details button in column 2 row 1, leaving columns 0 and 1 empty.
                Grid footer = new Grid();
                Grid.SetRow(footer, 1);
                Grid.SetColumnSpan(footer, 2);
                footer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                footer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                Label tinhTrang = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.End,
                    Margin = new Thickness(10)
                };
                // The whole status label is toggled by TenTinhTrang through CheckNullConverter,
                // before its text is bound.
                tinhTrang.SetBinding(VisualElement.IsVisibleProperty, new Binding("TenTinhTrang", converter: new CheckNullConverter()));
                Grid.SetColumn(tinhTrang, 2);
                Span tinhTrangValue = new Span
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18
                };
                tinhTrangValue.SetBinding(Span.TextProperty, "TenTinhTrang");
                // Text and colour come from different fields: the name from TenTinhTrang, the
                // colour from IDTinhTrang through CheckColorTinhTrangConvert.
                tinhTrangValue.SetBinding(Span.TextColorProperty, new Binding("IDTinhTrang", converter: new CheckColorTinhTrangConvert()));
                FormattedString tinhTrangText = new FormattedString();
                tinhTrangText.Spans.Add(tinhTrangValue);
                tinhTrang.FormattedText = tinhTrangText;
                footer.Children.Add(tinhTrang);

                Frame chiTiet = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 5,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.End,
                    BorderColor = Color.Gray,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(5)
                };
                Grid.SetColumn(chiTiet, 2);
                Grid.SetRow(chiTiet, 1);
                TapGestureRecognizer chiTietTap = new TapGestureRecognizer();
                // Binding source is root.listDKSC, so the path BindingContext.GoChiTiet is read
                // from the list's context instead of the row item; the "." parameter passes the
                // row item itself to the command.
                chiTietTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GoChiTiet", source: root.listDKSC));
                chiTietTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                chiTiet.GestureRecognizers.Add(chiTietTap);
                chiTiet.Content = new Label
                {
                    Text = "Chi tiết",
                    Style = (Style)GetStaticResource("LabelBold"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                footer.Children.Add(chiTiet);

                content.Children.Add(footer);

                box.Content = content;
                // The cell's view is set only after the full tree is built, and that cell is what
                // the DataTemplate hands to the list.
                cell.View = box;
                return cell;
            }

            /// <summary>
            /// All title prefixes share the SpanBold style, so changing that resource restyles
            /// every label heading in the row.
            /// </summary>
            private Span CreateTitleSpan(string text)
            {
                return new Span
                {
                    Style = (Style)GetStaticResource("SpanBold"),
                    Text = text
                };
            }

            /// <summary>
            /// Produces a bold title span followed by a span bound to path on the row item; for
            /// ("Người gửi: ", "TTNguoiGui") the label reads the fixed prefix, then the item's
            /// TTNguoiGui value.
            /// </summary>
            private Label CreateInfoLabel(string title, string path)
            {
                Span value = new Span();
                value.SetBinding(Span.TextProperty, path);
                FormattedString text = new FormattedString();
                text.Spans.Add(CreateTitleSpan(title));
                text.Spans.Add(value);
                return new Label { FormattedText = text };
            }

            /// <summary>
            /// The icon gets a fixed 30-unit column and the title an Auto column; the negative
            /// margins shift the icon 3 units and the title 12 units left to tighten the gap. Only
            /// the title carries the tap recognizer, so tapping the icon does nothing, and the
            /// given handler runs through Tapped alongside the bound command.
            /// </summary>
            private Grid CreateFileHeader(string text, string commandPath, EventHandler tapped)
            {
                Grid header = new Grid();
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                Label icon = new Label
                {
                    Text = "attach_file",
                    TextColor = Color.Gray,
                    Margin = new Thickness(-3, 0, 0, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center,
                    FontFamily = (OnPlatform<string>)GetStaticResource("MaterialIcons")
                };
                header.Children.Add(icon);

                Label title = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(-12, 0, 0, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Text = text,
                    TextColor = (Color)GetStaticResource("ColorBlue")
                };
                Grid.SetColumn(title, 1);
                TapGestureRecognizer tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: root.listDKSC));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                tap.Tapped += tapped;
                title.GestureRecognizers.Add(tap);
                header.Children.Add(title);

                return header;
            }

            private object GetStaticResource(string key)
            {
                // Looks in the page's own resources first, so a page entry overrides an
                // application entry with the same key.
                if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
                {
                    return value;
                }
                // The indexer throws KeyNotFoundException when the key is missing here too, and
                // the casts at each call site throw if the stored value has another type.
                return Application.Current.Resources[key];
            }
        }
    }
}
