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
        /// TwoWay by default, with no change callback registered.
        /// </summary>
        public static readonly BindableProperty IsRunningActivityProperty = BindableProperty.Create<ActivityView, bool>(w => w.IsRunningActivity, false,
            BindingMode.TwoWay,
            null,
            null,
            null,
            null);

        public bool IsRunningActivity
        {
            get { return (bool)GetValue(IsRunningActivityProperty); }
            set
            {
                // Bindings call SetValue directly and skip this setter, so only code that assigns
                // the property updates the indicator. The indicator starts running as set in the
                // XAML.
                SetValue(IsRunningActivityProperty, value);
                activity.IsRunning = value;
            }
        }

        #endregion
    }
}
