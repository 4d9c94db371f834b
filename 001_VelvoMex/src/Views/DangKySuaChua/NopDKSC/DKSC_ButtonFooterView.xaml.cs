/*
 * Shows or hides the buttons of a footer bar from boolean bindable properties. The setters of
 * IsQuayLai, IsLuuLai and IsKeTiep store the value and set their own button's visibility directly,
 * while IsBanVe acts through a property-changed callback. The buttons are created by
 * InitializeComponent, so they must exist before any setter or callback touches them.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua.NopDKSC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKSC_ButtonFooterView : ContentView
    {
       
        private static readonly BindableProperty IsQuayLaiProperty = BindableProperty.Create<DKSC_ButtonFooterView, Boolean>(w => w.IsQuayLai, false, BindingMode.TwoWay);
       

        public bool IsQuayLai
        {
            get { return (bool)GetValue(IsQuayLaiProperty); }
            // Visibility follows only when this CLR setter runs. A value applied straight through
            // SetValue, as bindings do, updates the stored bool but leaves btnQuayLai as it was.
            set
            {
                SetValue(IsQuayLaiProperty, value);
                btnQuayLai.IsVisible = value;
            }
        }
        private static readonly BindableProperty IsKeTiepProperty = BindableProperty.Create<DKSC_ButtonFooterView, Boolean>(w => w.IsKeTiep, false, BindingMode.TwoWay);
        public static BindableProperty IsBanVeProperty = BindableProperty.Create("IsBanVe",typeof(bool),typeof(DKSC_ButtonFooterView), defaultBindingMode: BindingMode.TwoWay, propertyChanged: IsBanVePropertyChanged);

        private static void IsBanVePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var thisView = (DKSC_ButtonFooterView)bindable;
            if (thisView != null)
            {
                // Only a true value acts here: it swaps btnKeTiep for btnCoBanVe, and false leaves
                // both buttons as they are. Setting IsKeTiep to true afterwards shows btnKeTiep
                // again alongside btnCoBanVe.
                if (newValue != null && (bool)newValue)
                {
                    thisView.btnCoBanVe.IsVisible = true;
                    thisView.btnKeTiep.IsVisible = false;
                }
            }
        }
        private static readonly BindableProperty IsLuuLaiProperty = BindableProperty.Create<DKSC_ButtonFooterView, Boolean>(w => w.IsLuuLai, false, BindingMode.TwoWay);
        public bool IsLuuLai
        {
            get { return (bool)GetValue(IsLuuLaiProperty); }
            set
            {
                SetValue(IsLuuLaiProperty, value);
                btnLuu.IsVisible = value;

            }
        }
        public bool IsKeTiep
        {
            get { return (bool)GetValue(IsKeTiepProperty); }
            set
            {
                SetValue(IsKeTiepProperty, value);
                btnKeTiep.IsVisible = value;
            }
        }
        public bool IsBanVe
        {
            get { return (bool)GetValue(IsBanVeProperty); }
            set
            {
                SetValue(IsBanVeProperty, value);
             
            }
        }

        public DKSC_ButtonFooterView()
        {
           
            // Creates the named buttons that the setters and the IsBanVe callback refer to.
            InitializeComponent();
        }
    }
}
