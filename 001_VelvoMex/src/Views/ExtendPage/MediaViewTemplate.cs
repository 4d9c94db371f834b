/*
 * Two content pages with identical code each show a carousel of ArrayImage items and connect the
 * selected item to the page's view model. OnAppearing caches the BindingContext as a
 * ViewMediaViewModel. When the carousel position changes, the handler gives the newly selected
 * item a command that passes its string argument on to the view model's XemFileCommand.
 * OnAppearing must run before any selection so the cached view model is in place when the command
 * runs.
 */
using System.Linq;

namespace VelvoMex.Views.ExtendPage {
    
    
    /// <summary>
    /// ViewMedia
    /// </summary>
    public partial class ViewMedia : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Set on each appearance; the command closures read this field when they run, not when
        /// they are created.
        /// </summary>
        private global::VelvoMex.ViewModels.ExtendPage.ViewMediaViewModel vm;
        
        public ViewMedia() {
            this.InitializeComponent();
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            vm = this.BindingContext as global::VelvoMex.ViewModels.ExtendPage.ViewMediaViewModel;
        }
        
        private void Slide_ca_PositionSelected(object sender, global::CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e) {
            try {
                var carousel = (global::CarouselView.FormsPlugin.Abstractions.CarouselViewControl)sender;
                if (carousel != null) {
                    // Cast throws if any item is not an ArrayImage, and the catch below handles
                    // that case.
                    var images = carousel.ItemsSource.Cast<global::VelvoMex.ViewModels.ExtendPage.ArrayImage>().ToList();
                    if (images != null && images.Count > 0) {
                        // Only the item at the new position gets a command, and each selection
                        // replaces that item's command. An index past the list end throws and is
                        // caught.
                        images[e.NewValue].XemFile = new global::Xamarin.Forms.Command<string>(obj => vm.XemFileCommand.Execute(obj));
                    }
                }
            } catch (global::System.Exception) {
                // Every exception is swallowed here; Break pauses only when a debugger is
                // attached.
                global::System.Diagnostics.Debugger.Break();
            }
        }
    }
    
    /// <summary>
    /// ViewMediaView
    /// </summary>
    public partial class ViewMediaView : global::Xamarin.Forms.ContentPage {
        
        private global::VelvoMex.ViewModels.ExtendPage.ViewMediaViewModel vm;
        
        public ViewMediaView() {
            this.InitializeComponent();
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            vm = this.BindingContext as global::VelvoMex.ViewModels.ExtendPage.ViewMediaViewModel;
        }
        
        private void Slide_ca_PositionSelected(object sender, global::CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e) {
            try {
                var carousel = (global::CarouselView.FormsPlugin.Abstractions.CarouselViewControl)sender;
                if (carousel != null) {
                    var images = carousel.ItemsSource.Cast<global::VelvoMex.ViewModels.ExtendPage.ArrayImage>().ToList();
                    if (images != null && images.Count > 0) {
                        images[e.NewValue].XemFile = new global::Xamarin.Forms.Command<string>(obj => vm.XemFileCommand.Execute(obj));
                    }
                }
            } catch (global::System.Exception) {
                global::System.Diagnostics.Debugger.Break();
            }
        }
    }
}
