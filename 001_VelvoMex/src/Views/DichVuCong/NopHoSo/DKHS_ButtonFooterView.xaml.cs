/*
 * Footer control for a form step whose bool properties show or hide its buttons. IsQuayLai,
 * IsLuuLai and IsKeTiep each toggle one button from their setters. IsBanVe instead uses a change
 * callback that swaps btnKeTiep for the btnCoBanVe and btnKhongBanVe pair. All four default to
 * false and bind two-way.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKHS_ButtonFooterView : ContentView
    {
        /// <summary>
        /// The generic Create overload takes the property from this lambda, with a default of false
        /// and two-way binding.
        /// </summary>
        static readonly BindableProperty IsQuayLaiProperty = BindableProperty.Create<DKHS_ButtonFooterView, bool>(w => w.IsQuayLai, false, BindingMode.TwoWay);
        static readonly BindableProperty IsKeTiepProperty = BindableProperty.Create<DKHS_ButtonFooterView, bool>(w => w.IsKeTiep, false, BindingMode.TwoWay);
        static readonly BindableProperty IsLuuLaiProperty = BindableProperty.Create<DKHS_ButtonFooterView, bool>(w => w.IsLuuLai, false, BindingMode.TwoWay);
        public static BindableProperty IsBanVeProperty = BindableProperty.Create(
            "IsBanVe",
            typeof(bool),
            typeof(DKHS_ButtonFooterView),
            default,
            BindingMode.TwoWay,
            default,
            IsBanVePropertyChanged);
        public DKHS_ButtonFooterView()
		{
            InitializeComponent();
        }
        /// <summary>
        /// A true value shows btnCoBanVe and btnKhongBanVe and hides btnKeTiep. False changes no
        /// button, so btnKeTiep stays hidden until IsKeTiep is set to true again.
        /// </summary>
        private static void IsBanVePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as DKHS_ButtonFooterView;
            // The as-cast gives null for any other bindable type, and the newValue check guards
            // the unboxing cast.
            if(control != null && newValue != null && ((bool) newValue))
            {
                control.btnCoBanVe.IsVisible = true;
                control.btnKhongBanVe.IsVisible = true;
                control.btnKeTiep.IsVisible = false;
            }
        }
        public bool IsQuayLai
        {
            get => (bool)GetValue(IsQuayLaiProperty);
            set
            {
                SetValue(IsQuayLaiProperty, value);
                // The value is stored first, then applied, so btnQuayLai matches IsQuayLai after
                // each assignment here.
                btnQuayLai.IsVisible = value;
            }
        }
        public bool IsLuuLai
        {
            get => (bool)GetValue(IsLuuLaiProperty);
            set
            {
                SetValue(IsLuuLaiProperty, value);
                btnLuu.IsVisible = value;
            }
        }
        public bool IsKeTiep
        {
            get => (bool)GetValue(IsKeTiepProperty);
            set
            {
                SetValue(IsKeTiepProperty, value);
                btnKeTiep.IsVisible = value;
            }
        }

        public bool IsBanVe
        {
            get => (bool)GetValue(IsBanVeProperty);
            set
            {
                SetValue(IsBanVeProperty, value);
            }
        }
    }
}
