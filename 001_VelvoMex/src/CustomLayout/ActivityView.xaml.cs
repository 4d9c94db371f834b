using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.CustomLayout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityView : ContentView
    {
        public ActivityView()
        {
            InitializeComponent();

        }

        #region  Virtual Property

        /// <summary>
        /// TwoWay by default, with a change callback that updates the indicator.
        /// </summary>
        public static readonly BindableProperty IsRunningActivityProperty = BindableProperty.Create<ActivityView, bool>(w => w.IsRunningActivity, false,
            BindingMode.TwoWay,
            null,
            (bindable, oldValue, newValue) => ((ActivityView)bindable).activity.IsRunning = newValue,
            null,
            null);

        public bool IsRunningActivity
        {
            get { return (bool)GetValue(IsRunningActivityProperty); }
            set
            {
                // Bindings call SetValue directly and skip this setter; the change callback
                // updates the indicator for them. The indicator starts running as set in the
                // XAML.
                SetValue(IsRunningActivityProperty, value);
                activity.IsRunning = value;
            }
        }

        #endregion
    }
}
