/*
 * Each IsBusy change restarts a repeating fade of the view's own opacity.
 */
using Xamarin.Forms;

namespace VelvoMex.Controls
{
    // Placeholder container that pulses its content while IsBusy is true.
    public class ShimmerLayout : ContentView
    {
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(ShimmerLayout), false,
            propertyChanged: (b, o, n) => ((ShimmerLayout)b).Pulse());

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        private void Pulse()
        {
            // Aborting first stops two Shimmer animations from running at once, and resetting to 1
            // leaves the content fully shown when not busy.
            this.AbortAnimation("Shimmer");
            Opacity = 1;
            if (IsBusy)
                this.Animate("Shimmer", v => Opacity = v, 1, 0.4, length: 800, easing: Easing.SinInOut, repeat: () => IsBusy);
        }
    }
}
