/*
 * Builds a search page in code: a search bar, a hidden advanced filter (ward and street pickers,
 * date range, two status taps) and an infinitely scrolling list, all fed by bindings.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Acr.UserDialogs;
using VelvoMex.ViewModels.DangKySuaChua.TraCuuDKSC;
using VelvoMex.Services.InfiniteScrolling;
using VelvoMex.CustomLayout;
using VelvoMex.CustomLayout.Shimmer;
using VelvoMex.Controls;
using VelvoMex.Converters;

namespace VelvoMex.Views.DangKySuaChua.TraCuuDKSC
{
    public partial class DKSC_HenXacMinhView : ContentPage
    {
        private StackLayout tknc;
        private Picker PhuongPicker;
        private Picker DuongPicker;
        private DatePickerBorderlessCustom tungayHXM;
        private DatePickerBorderlessCustom denngayHXM;
        /// <summary>
        /// Shows "Hẹn xác minh", replaced by "✓" when the bound TinhTrang equals "HXM".
        /// </summary>
        private Label lbl_daxuly;
        /// <summary>
        /// Shows "Đã xác minh", replaced by "✓" when TinhTrang equals "XM".
        /// </summary>
        private Label lbl_chuaxuly;
        /// <summary>
        /// Also registered by name "listDKSC" in the page's name scope.
        /// </summary>
        private ListView listDKSC;

        /// <summary>
        /// Bindings here resolve against the BindingContext set from outside.
        /// </summary>
        /// <summary>
        /// Builds the whole page in code; the list, shimmer and empty view share row 2 and rely on
        /// bindings to show one at a time.
        /// </summary>
        private void InitializeComponent()
        {
            var refreshItem = new ToolbarItem
            {
                Icon = "ic_refresh_white.png"
            };
            refreshItem.SetBinding(MenuItem.CommandProperty, "GoCapNhat");
            ToolbarItems.Add(refreshItem);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                Style = (Style)Application.Current.Resources["GridVPTTList"],
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));

            var timKiem = new TimKiem_InputView
            {
                HeightRequest = 55
            };
            timKiem.SetBinding(TimKiem_InputView.TappedTimKiemProperty, "TimKiemCommand");
            mainGrid.Children.Add(timKiem);

            #region Tìm kiếm nâng cao
            var gridTimKiemNangCao = new Grid
            {
                Style = (Style)Application.Current.Resources["GridTimKiemNangCao"],
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(gridTimKiemNangCao, 1);

            var gridTieuDe = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var lblTimKiemNangCao = new Label
            {
                Text = "TÌM KIẾM NÂNG CAO",
                Style = (Style)Application.Current.Resources["LabelTimKiemNangCao"]
            };
            Grid.SetColumn(lblTimKiemNangCao, 0);
            gridTieuDe.Children.Add(lblTimKiemNangCao);

            var swTimKiemNangCao = new Switch
            {
                HorizontalOptions = LayoutOptions.End
            };
            swTimKiemNangCao.Toggled += TKNC_Toggled;
            Grid.SetColumn(swTimKiemNangCao, 1);
            gridTieuDe.Children.Add(swTimKiemNangCao);
            gridTimKiemNangCao.Children.Add(gridTieuDe);

            tknc = new StackLayout
            {
                IsVisible = false
            };
            Grid.SetRow(tknc, 1);

            PhuongPicker = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Title = "Chọn Phường",
                ItemDisplayBinding = new Binding("TenPhuong")
            };
            PhuongPicker.SetBinding(Picker.ItemsSourceProperty, "DmPhuongs");
            PhuongPicker.SetBinding(Picker.SelectedItemProperty, "PhuongItem", BindingMode.TwoWay);
            tknc.Children.Add(PhuongPicker);

            DuongPicker = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Title = "Chọn Đường",
                ItemDisplayBinding = new Binding("TenDuong")
            };
            DuongPicker.SetBinding(VisualElement.IsVisibleProperty, "DmDuongs", converter: new CheckNullObjConverter());
            DuongPicker.SetBinding(Picker.ItemsSourceProperty, "DmDuongs");
            DuongPicker.SetBinding(Picker.SelectedItemProperty, "DuongItem", BindingMode.TwoWay);
            tknc.Children.Add(DuongPicker);

            var gridNgay = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(10) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            tungayHXM = new DatePickerBorderlessCustom
            {
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            tungayHXM.SetValue(DatePickerBorderlessCustom.IsBorderProperty, true);
            tungayHXM.SetValue(DatePickerBorderlessCustom.ImageProperty, "clock");
            tungayHXM.SetBinding(DatePicker.DateProperty, "TuNgay");
            gridNgay.Children.Add(tungayHXM);

            denngayHXM = new DatePickerBorderlessCustom
            {
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            denngayHXM.SetValue(DatePickerBorderlessCustom.IsBorderProperty, true);
            denngayHXM.SetValue(DatePickerBorderlessCustom.ImageProperty, "clock");
            denngayHXM.SetBinding(DatePicker.DateProperty, "DenNgay");
            Grid.SetColumn(denngayHXM, 1);
            gridNgay.Children.Add(denngayHXM);
            tknc.Children.Add(gridNgay);

            var gridTinhTrang = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30) }
                }
            };

            var frameHenXacMinh = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 2,
                HasShadow = false,
                BackgroundColor = Color.DarkOrange
            };
            var tapHenXacMinh = new TapGestureRecognizer
            {
                CommandParameter = "HXM"
            };
            tapHenXacMinh.SetBinding(TapGestureRecognizer.CommandProperty, "TinhTrangCommnand");
            frameHenXacMinh.GestureRecognizers.Add(tapHenXacMinh);

            lbl_daxuly = new Label
            {
                Text = "Hẹn xác minh",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.White,
                Margin = new Thickness(0)
            };
            lbl_daxuly.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("TinhTrang"),
                Value = "HXM",
                Setters = { new Setter { Property = Label.TextProperty, Value = "✓" } }
            });
            frameHenXacMinh.Content = lbl_daxuly;
            gridTinhTrang.Children.Add(frameHenXacMinh);

            var frameDaXacMinh = new Frame
            {
                CornerRadius = 2,
                Padding = new Thickness(0),
                HasShadow = false,
                BackgroundColor = Color.Green
            };
            Grid.SetColumn(frameDaXacMinh, 1);
            var tapDaXacMinh = new TapGestureRecognizer
            {
                CommandParameter = "XM"
            };
            tapDaXacMinh.SetBinding(TapGestureRecognizer.CommandProperty, "TinhTrangCommnand");
            frameDaXacMinh.GestureRecognizers.Add(tapDaXacMinh);

            lbl_chuaxuly = new Label
            {
                Text = "Đã xác minh",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.White,
                Margin = new Thickness(0)
            };
            lbl_chuaxuly.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("TinhTrang"),
                Value = "XM",
                Setters = { new Setter { Property = Label.TextProperty, Value = "✓" } }
            });
            frameDaXacMinh.Content = lbl_chuaxuly;
            gridTinhTrang.Children.Add(frameDaXacMinh);

            tknc.Children.Add(gridTinhTrang);
            gridTimKiemNangCao.Children.Add(tknc);
            mainGrid.Children.Add(gridTimKiemNangCao);
            #endregion

            var khongCoKetQua = new KhongCoKetQuaView();
            Grid.SetRow(khongCoKetQua, 2);
            khongCoKetQua.SetBinding(VisualElement.IsVisibleProperty, "IsHaveData", converter: new DaoNguocBoolConverter());
            mainGrid.Children.Add(khongCoKetQua);

            var shimmer = new Layout_ListMain();
            shimmer.SetBinding(ShimmerLayout.IsBusyProperty, "IsLoadShimmer");
            Grid.SetRow(shimmer, 2);
            shimmer.SetBinding(VisualElement.IsVisibleProperty, "IsLoadShimmer");
            mainGrid.Children.Add(shimmer);

            listDKSC = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                SelectionMode = ListViewSelectionMode.None,
                ItemTemplate = new DataTemplate(LoadItemTemplate)
            };
            listDKSC.SetBinding(ListView.ItemsSourceProperty, "DSDaGui");
            Grid.SetRow(listDKSC, 2);
            listDKSC.SetBinding(VisualElement.IsVisibleProperty, "IsHaveData");
            listDKSC.Behaviors.Add(new InfiniteScrollBehavior());
            mainGrid.Children.Add(listDKSC);
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("listDKSC", listDKSC);

            var loading = new Activity_ListView();
            Grid.SetRow(loading, 3);
            loading.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            mainGrid.Children.Add(loading);

            var absoluteLayout = new AbsoluteLayout();
            CompressedLayout.SetIsHeadless(absoluteLayout, true);
            absoluteLayout.Children.Add(mainGrid);

            var rootGrid = new Grid();
            rootGrid.Children.Add(absoluteLayout);
            Content = rootGrid;
        }
    }
}
