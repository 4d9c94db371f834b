/*
 * Shows one building record as a card. Setting ItemDKSCSource runs a change callback that copies
 * the model's fields into the span elements named in the XAML. The details button passes that same
 * model to the bound TappedChiTiet command.
 */
using VelvoMex.Models;
using VelvoMex.Services;
using System;
using System.Diagnostics;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.CustomLayout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDKSCNhaOViewCell : ContentView
    {
        public static BindableProperty ItemDKSCSourceProperty = BindableProperty.Create("ItemDKSCSource",
                   typeof(object), typeof(ItemDKSCNhaOViewCell), null, BindingMode.OneWay, null,
                   ItemVPTTSourcePropertyChanged);
        public static readonly BindableProperty TappedChiTietProperty = BindableProperty.Create("TappedChiTiet",
            typeof(ICommand), typeof(ItemListVPTTViewCell), null, BindingMode.TwoWay);

        public ItemDKSCNhaOViewCell()
        {
            InitializeComponent();
        }

        static void ItemVPTTSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (ItemDKSCNhaOViewCell)bindable;
            // A null new value is ignored, so setting the source back to null leaves the previous
            // record's text on screen.
            if (control != null && newValue != null)
            {
                try
                {
                    // A value of any other type throws here, and the catch only calls
                    // Debugger.Break, so the spans keep their earlier text.
                    var item = (DMThongTinCongTrinhModel)newValue;
                    if (item != null)
                    {
                        control.spanCongTrinhID.Text = item.CongTrinhID.ToString();
                        control.spanTenNguoiGui.Text = item.TenNguoiGui;
                        control.spanSDT.Text = item.SdtNguoiGui;
                        control.spanTinhTrang.Text = item.TenTinhTrang;
                        // A null date gives the span null text; otherwise the span shows 24-hour
                        // time, then day/month/year.
                        control.spanNgayGui.Text = item.NgayGui?.ToString("HH:mm:ss - dd/MM/yyyy");
                        // Null parts concatenate as empty strings, so a missing lot number yields
                        // ", street, ward".
                        control.spanViTri.Text = item.LoDatSo + ", " + item.TenDuong + ", " + item.TenPhuongXa;
                    }
                }
                catch(Exception)
                {
                    Debugger.Break();
                }
            }
        }

        public DMThongTinCongTrinhModel ItemDKSCSource
        {
            get { return (DMThongTinCongTrinhModel)GetValue(ItemDKSCSourceProperty); }
            set { SetValue(ItemDKSCSourceProperty, value); }
        }

        public ICommand TappedChiTiet
        {
            get { return (ICommand)GetValue(TappedChiTietProperty); }
            set { SetValue(TappedChiTietProperty, value); }
        }

        private void BtnChiTiet_Clicked(object sender, EventArgs e)
        {
            // Nothing happens unless both are set; the command gets the bound model as its
            // parameter.
            if(TappedChiTiet != null && ItemDKSCSource != null)
            {
                TappedChiTiet.Execute(ItemDKSCSource);
            }
        }
    }
}
