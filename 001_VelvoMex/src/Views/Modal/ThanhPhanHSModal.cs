/*
 * Declares a modal content page whose constructor only builds its XAML-defined layout, which is
 * compiled at build time.
 */
namespace VelvoMex.Views.Modal {
    
    
    /// <summary>
    /// ThanhPhanHSModal
    /// </summary>
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ThanhPhanHSModal : global::Xamarin.Forms.ContentPage {
        
        public ThanhPhanHSModal() {
            this.InitializeComponent();
        }
    }
}
