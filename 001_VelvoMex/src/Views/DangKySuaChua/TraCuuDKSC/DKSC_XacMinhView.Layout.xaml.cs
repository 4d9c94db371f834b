/*
 * Builds the page in code: a search bar, an advanced filter of pickers and dates, and a list whose
 * empty, shimmer and loading views follow bound flags.
 */
using VelvoMex.Controls;
using VelvoMex.Converters;
using VelvoMex.CustomLayout;
using VelvoMex.CustomLayout.Shimmer;
using VelvoMex.Services.InfiniteScrolling;
using VelvoMex.ViewModels.DangKySuaChua.TraCuuDKSC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua.TraCuuDKSC
{
    public partial class DKSC_XacMinhView : ContentPage
    {
        /// <summary>
        /// Filter panel starts hidden; the switch's Toggled event goes to TKNC_Toggled.
        /// </summary>
        private Grid tknc;
        private DatePickerBorderlessCustom tungayXM;
        private DatePickerBorderlessCustom denngayXM;
        private ListView listDKSC;

        private void InitializeComponent()
        {
            var capNhatItem = new ToolbarItem { Icon = "ic_refresh_white.png" };
            capNhatItem.SetBinding(MenuItem.CommandProperty, "GoCapNhat");
            ToolbarItems.Add(capNhatItem);

            var timKiemView = new TimKiem_InputView { HeightRequest = 55d };
            timKiemView.SetBinding(TimKiem_InputView.TappedTimKiemProperty, "TimKiemCommand");

            var tieuDeLabel = new Label
            {
                Text = "TÌM KIẾM NÂNG CAO",
                Style = (Style)Application.Current.Resources["LabelTimKiemNangCao"]
            };
            Grid.SetColumn(tieuDeLabel, 0);

            var tkncSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
            Grid.SetColumn(tkncSwitch, 1);
            tkncSwitch.Toggled += TKNC_Toggled;

            var tieuDeGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            tieuDeGrid.Children.Add(tieuDeLabel);
            tieuDeGrid.Children.Add(tkncSwitch);

            var phuongPicker = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Title = "Chọn Phường",
                ItemDisplayBinding = new Binding("TenPhuong")
            };
            phuongPicker.SetBinding(Picker.ItemsSourceProperty, "DmPhuongs");
            phuongPicker.SetBinding(Picker.SelectedItemProperty, "PhuongItem", BindingMode.TwoWay);

            var duongPicker = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Title = "Chọn Đường",
                ItemDisplayBinding = new Binding("TenDuong")
            };
            Grid.SetRow(duongPicker, 1);
            duongPicker.SetBinding(VisualElement.IsVisibleProperty, "DmDuongs", converter: new CheckNullObjConverter());
            duongPicker.SetBinding(Picker.ItemsSourceProperty, "DmDuongs");
            duongPicker.SetBinding(Picker.SelectedItemProperty, "DuongItem", BindingMode.TwoWay);

            tungayXM = new DatePickerBorderlessCustom
            {
                HeightRequest = 35d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            tungayXM.SetValue(DatePickerBorderlessCustom.IsBorderProperty, true);
            tungayXM.SetValue(DatePickerBorderlessCustom.ImageProperty, "clock");
            tungayXM.SetBinding(DatePicker.DateProperty, "TuNgay");

            denngayXM = new DatePickerBorderlessCustom
            {
                HeightRequest = 35d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            denngayXM.SetValue(DatePickerBorderlessCustom.IsBorderProperty, true);
            Grid.SetColumn(denngayXM, 1);
            denngayXM.SetValue(DatePickerBorderlessCustom.ImageProperty, "clock");
            denngayXM.SetBinding(DatePicker.DateProperty, "DenNgay");

            var ngayGrid = new Grid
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
            Grid.SetRow(ngayGrid, 2);
            ngayGrid.Children.Add(tungayXM);
            ngayGrid.Children.Add(denngayXM);

            tknc = new Grid
            {
                IsVisible = false,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(tknc, 1);
            tknc.Children.Add(phuongPicker);
            tknc.Children.Add(duongPicker);
            tknc.Children.Add(ngayGrid);

            var timKiemNangCaoGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(timKiemNangCaoGrid, 1);
            timKiemNangCaoGrid.Children.Add(tieuDeGrid);
            timKiemNangCaoGrid.Children.Add(tknc);

            var khongCoKetQuaView = new KhongCoKetQuaView();
            Grid.SetRow(khongCoKetQuaView, 2);
            khongCoKetQuaView.SetBinding(VisualElement.IsVisibleProperty, "IsHaveData", converter: new DaoNguocBoolConverter());

            var shimmerView = new Layout_ListMain();
            shimmerView.SetBinding(ShimmerLayout.IsBusyProperty, "IsLoadShimmer");
            Grid.SetRow(shimmerView, 2);
            shimmerView.SetBinding(VisualElement.IsVisibleProperty, "IsLoadShimmer");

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

            var activityView = new Activity_ListView();
            Grid.SetRow(activityView, 3);
            activityView.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

            var mainGrid = new Grid
            {
                RowSpacing = 0d,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0d, 0d, 1d, 1d));
            mainGrid.Children.Add(timKiemView);
            mainGrid.Children.Add(timKiemNangCaoGrid);
            mainGrid.Children.Add(khongCoKetQuaView);
            mainGrid.Children.Add(shimmerView);
            mainGrid.Children.Add(listDKSC);
            mainGrid.Children.Add(activityView);

            var absoluteLayout = new AbsoluteLayout();
            absoluteLayout.Children.Add(mainGrid);

            Content = new Grid { Children = { absoluteLayout } };
        }
    }
}
