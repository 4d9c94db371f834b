/*
 * Tabbed page built from its compiled XAML markup, with a fixed title set once the markup has
 * loaded.
 */
using VelvoMex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DichVuCong.NopHoSo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DKHS_TabMain : TabbedPageCustom
    {
        public DKHS_TabMain()
        {
            InitializeComponent();
            // Set after InitializeComponent, so it replaces any title the XAML markup may have
            // assigned.
            this.Title = "DANH SÁCH THỦ TỤC, HỒ SƠ";
        }
        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
        }
    }
}
