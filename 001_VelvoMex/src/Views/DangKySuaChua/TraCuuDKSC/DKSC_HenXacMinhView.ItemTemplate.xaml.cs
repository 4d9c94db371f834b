/*
 * Builds in code the ViewCell for one repair-registration row: a frame holding a grid with a stack
 * of captioned, bound text lines, two tappable attachment headers each followed by a bindable file
 * list, and a footer with a status label and a "Chi tiết" button. LoadDataTemplate assembles the
 * whole tree on each call, using CreateInfoLabel and CreateAttachmentGrid for repeated pieces and
 * FindResource for styles. WithParents chains the new ancestors onto parentValues for the nested
 * file templates. Tap commands are read from the BindingContext of the element named "listDKSC" on
 * root, with the row item as parameter.
 */
using FFImageLoading.Transformations;
using System;
using System.Collections.Generic;
using VelvoMex.Converters;
using VelvoMex.Converters.DKSC;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua.TraCuuDKSC
{
    public partial class DKSC_HenXacMinhView : ContentPage
    {
        private sealed partial class DKSCItemTemplate
        {
            /// <summary>
            /// Each call builds a new cell with its own NameScope, so the names "fileDinhKem" and
            /// "fileDinhKemXM" registered below stay distinct per row instead of clashing between
            /// cells. Bindings given no source resolve against the row item bound to the cell.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                var nameScope = new NameScope();
                // The scope is attached to the cell before any children exist, so names registered
                // later belong to this cell's tree.
                NameScope.SetNameScope(cell, nameScope);

                var outerFrame = new Frame();
                outerFrame.Padding = new Thickness(10);
                // The cast throws if the key resolves to something other than a Style, and
                // FindResource throws when neither dictionary has the key.
                outerFrame.Style = (Style)FindResource("BoxStyle");
                outerFrame.HasShadow = false;

                // Row 0 (star) takes the info stack and row 1 (auto) takes the footer, which spans
                // both columns.
                var mainGrid = new Grid { Padding = new Thickness(2) };
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var infoStack = new StackLayout();

                infoStack.Children.Add(CreateInfoLabel("Người gửi: ", new Span().WithBinding(Span.TextProperty, new Binding("TTNguoiGui"))));
                infoStack.Children.Add(CreateInfoLabel("Địa chỉ đăng ký: ", new Span().WithBinding(Span.TextProperty, new Binding("TTVitri"))));
                infoStack.Children.Add(CreateInfoLabel("Nội dung gửi: ", new Span().WithBinding(Span.TextProperty, new Binding("NoiDungDeNghi"))));

                var dateSpan = new Span();
                dateSpan.SetBinding(Span.TextProperty, new Binding("NgayGui", stringFormat: "{0: HH:mm dd/MM/yyyy}"));
                // A dynamic resource, unlike a plain lookup, keeps the colour in step if the
                // resource value is replaced while the cell is alive.
                dateSpan.SetDynamicResource(Span.TextColorProperty, "ColorNgayNhan_ThongKe");
                dateSpan.FontAttributes = FontAttributes.Bold;
                infoStack.Children.Add(CreateInfoLabel("Ngày gửi: ", dateSpan));

                var appointmentSpan = new Span();
                appointmentSpan.SetBinding(Span.TextProperty, new Binding("TTNoidungHenXacMinh"));
                appointmentSpan.FontAttributes = FontAttributes.Bold;
                appointmentSpan.TextColor = Color.DarkOrange;
                var appointmentLabel = CreateInfoLabel("Nội dung hẹn xác minh: ", appointmentSpan);
                // Visibility is driven by NgayHenXacMinh through CheckNullConverter, not by
                // TTNoidungHenXacMinh, the text the span shows.
                appointmentLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("NgayHenXacMinh", converter: new CheckNullConverter()));
                infoStack.Children.Add(appointmentLabel);

                // Looked up once per cell and used as the binding source for all three tap
                // commands, so they come from that element's BindingContext rather than from the
                // row item.
                var listView = root.FindByName<object>("listDKSC");

                // Tapping this header both triggers the bound ClickShowFile command and raises
                // root.forceUpdateGrid. This header has no visibility binding, unlike the verified
                // one below.
                var attachmentGrid = CreateAttachmentGrid("Tệp đính kèm", "BindingContext.ClickShowFile", listView, root.forceUpdateGrid);
                infoStack.Children.Add(attachmentGrid);

                var fileList = new StackLayout { Margin = new Thickness(10, 0) };
                ((INameScope)nameScope).RegisterName("fileDinhKem", fileList);
                if (fileList.StyleId == null)
                {
                    fileList.StyleId = "fileDinhKem";
                }
                // The list's visibility follows the row's IsShowItemFile, and its items come from
                // fileDinhKems, each rendered by FileDinhKemTemplate.
                fileList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowItemFile"));
                fileList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("fileDinhKems"));
                var fileLoader = new FileDinhKemTemplate { root = root };
                var fileTemplate = new DataTemplate(fileLoader.LoadDataTemplate);
                // The nested loader receives the template, this list and every ancestor up to the
                // cell, innermost first, followed by this template's own parentValues.
                fileLoader.parentValues = WithParents(fileTemplate, fileList, infoStack, mainGrid, outerFrame, cell);
                BindableLayout.SetItemTemplate(fileList, fileTemplate);
                infoStack.Children.Add(fileList);

                var verifiedGrid = CreateAttachmentGrid("Tệp đính kèm đã xác minh", "BindingContext.ClickShowFile_XM", listView, root.TapGestureRecognizer_Tapped);
                // The same LstFileXacMinh collection decides this header's visibility through
                // CheckLIST_FileConvert and also supplies the items of the list below.
                verifiedGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("LstFileXacMinh", converter: new CheckLIST_FileConvert()));
                infoStack.Children.Add(verifiedGrid);

                var verifiedFileList = new StackLayout { Margin = new Thickness(10, 0) };
                ((INameScope)nameScope).RegisterName("fileDinhKemXM", verifiedFileList);
                if (verifiedFileList.StyleId == null)
                {
                    verifiedFileList.StyleId = "fileDinhKemXM";
                }
                verifiedFileList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowItemFile_XM"));
                verifiedFileList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("LstFileXacMinh"));
                var verifiedLoader = new FileXacMinhTemplate { root = root };
                var verifiedTemplate = new DataTemplate(verifiedLoader.LoadDataTemplate);
                verifiedLoader.parentValues = WithParents(verifiedTemplate, verifiedFileList, infoStack, mainGrid, outerFrame, cell);
                BindableLayout.SetItemTemplate(verifiedFileList, verifiedTemplate);
                infoStack.Children.Add(verifiedFileList);

                // With no row or column set, the info stack sits in row 0, column 0.
                mainGrid.Children.Add(infoStack);

                // The footer has 2 star rows and 3 columns. The status label and the detail button
                // both use column 2 (auto), in rows 0 and 1, so the empty star column pushes them
                // to the right edge.
                var footerGrid = new Grid();
                Grid.SetRow(footerGrid, 1);
                Grid.SetColumnSpan(footerGrid, 2);
                footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var statusLabel = new Label();
                statusLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TenTinhTrang", converter: new CheckNullConverter()));
                statusLabel.FontAttributes = FontAttributes.Bold;
                Grid.SetColumn(statusLabel, 2);
                statusLabel.HorizontalTextAlignment = TextAlignment.End;
                statusLabel.Margin = new Thickness(10);
                var statusSpan = new Span();
                statusSpan.SetBinding(Span.TextProperty, new Binding("TenTinhTrang"));
                statusSpan.FontAttributes = FontAttributes.Bold;
                statusSpan.FontSize = 18d;
                // The text comes from TenTinhTrang, but the colour is computed from IDTinhTrang by
                // CheckColorTinhTrangConvert.
                statusSpan.SetBinding(Span.TextColorProperty, new Binding("IDTinhTrang", converter: new CheckColorTinhTrangConvert()));
                var statusText = new FormattedString();
                statusText.Spans.Add(statusSpan);
                statusLabel.FormattedText = statusText;
                footerGrid.Children.Add(statusLabel);

                var detailFrame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 5f,
                    HeightRequest = 30d,
                    HorizontalOptions = LayoutOptions.End,
                    BorderColor = Color.Gray,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(5)
                };
                Grid.SetColumn(detailFrame, 2);
                Grid.SetRow(detailFrame, 1);
                var detailTap = new TapGestureRecognizer();
                // GoChiTiet is taken from the list element's BindingContext, and the "." binding
                // passes the row item itself as the parameter.
                detailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GoChiTiet", source: listView));
                detailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                detailFrame.GestureRecognizers.Add(detailTap);
                var detailLabel = new Label { Text = "Chi tiết" };
                detailLabel.Style = (Style)FindResource("LabelBold");
                detailLabel.VerticalTextAlignment = TextAlignment.Center;
                detailLabel.HorizontalTextAlignment = TextAlignment.Center;
                detailFrame.Content = detailLabel;
                footerGrid.Children.Add(detailFrame);

                mainGrid.Children.Add(footerGrid);
                outerFrame.Content = mainGrid;
                cell.View = outerFrame;
                return cell;
            }

            /// <summary>
            /// Produces one line of the form bold caption followed by value. For example, "Người
            /// gửi: " is followed by the bound TTNguoiGui text. The caller configures the value
            /// span's binding, colour and weight before passing it in.
            /// </summary>
            private Label CreateInfoLabel(string caption, Span valueSpan)
            {
                var captionSpan = new Span();
                captionSpan.Style = (Style)FindResource("SpanBold");
                captionSpan.Text = caption;
                var text = new FormattedString();
                text.Spans.Add(captionSpan);
                text.Spans.Add(valueSpan);
                return new Label { FormattedText = text };
            }

            /// <summary>
            /// Builds a two-column header: a 30-unit column for the icon and an auto column for the
            /// caption. The negative margins (-3 and -12) pull the icon and caption left and close
            /// together. Only the caption carries the tap recognizer, so taps on the icon do
            /// nothing.
            /// </summary>
            private Grid CreateAttachmentGrid(string caption, string commandPath, object listView, EventHandler tapped)
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var iconLabel = new Label
                {
                    Text = "attach_file",
                    TextColor = Color.Gray,
                    Margin = new Thickness(-3, 0, 0, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                // OnPlatform<string> converts implicitly to the string for the current platform,
                // which becomes the icon label's font family.
                iconLabel.FontFamily = (OnPlatform<string>)FindResource("MaterialIcons");
                grid.Children.Add(iconLabel);

                var captionLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(-12, 0, 0, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    Text = caption,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                Grid.SetColumn(captionLabel, 1);
                captionLabel.TextColor = (Color)FindResource("ColorBlue");
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: listView));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                // The page handler is added on each call, so every row's header raises the same
                // root handler, with its own recognizer as sender.
                tap.Tapped += tapped;
                captionLabel.GestureRecognizers.Add(tap);
                grid.Children.Add(captionLabel);

                return grid;
            }

            /// <summary>
            /// Looks in the page's own Resources first, so a page-level key overrides the
            /// application-level one. If the key is absent there, the application dictionary's
            /// indexer is used, and it throws KeyNotFoundException for an unknown key.
            /// </summary>
            private object FindResource(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// Returns the given items followed by parentValues. For example, 6 items and 2 parent
            /// values give an 8-element array with the items at indexes 0 to 5. parentValues must
            /// be set before LoadDataTemplate runs, or the length calculation dereferences null.
            /// </summary>
            private object[] WithParents(params object[] items)
            {
                var values = new object[items.Length + parentValues.Length];
                items.CopyTo(values, 0);
                parentValues.CopyTo(values, items.Length);
                return values;
            }
        }
    }

    internal static class SpanBindingExtensions
    {
        /// <summary>
        /// Binds the span and returns the same instance, so a Span can be created and bound inside
        /// one argument expression.
        /// </summary>
        public static Span WithBinding(this Span span, BindableProperty property, BindingBase binding)
        {
            span.SetBinding(property, binding);
            return span;
        }
    }
}
