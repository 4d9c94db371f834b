// Stand-in for ProgressBarCustom (CircleProgressBarControl): a download button showing the progress in percent, raising eventHandler when tapped.
using System;
using Xamarin.Forms;

namespace ProgressBarCustom.Control.View
{
    internal static class ViewNamespace { }
}

namespace ProgressBarCustom.Control
{
    public class CircleProgressBarControl : ContentView
    {
        public static readonly BindableProperty ProgressCunrentProperty = BindableProperty.Create(nameof(ProgressCunrent), typeof(int), typeof(CircleProgressBarControl), 0, propertyChanged: (b, o, n) => ((CircleProgressBarControl)b).Update());
        public static readonly BindableProperty IsDownloadingProperty = BindableProperty.Create(nameof(IsDownloading), typeof(bool), typeof(CircleProgressBarControl), false, propertyChanged: (b, o, n) => ((CircleProgressBarControl)b).Update());
        public int ProgressCunrent { get => (int)GetValue(ProgressCunrentProperty); set => SetValue(ProgressCunrentProperty, value); }
        public bool IsDownloading { get => (bool)GetValue(IsDownloadingProperty); set => SetValue(IsDownloadingProperty, value); }
        public event EventHandler eventHandler;
        readonly Label _label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public CircleProgressBarControl()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => eventHandler?.Invoke(this, EventArgs.Empty);
            _label.GestureRecognizers.Add(tap);
            Content = _label;
            Update();
        }

        void Update() => _label.Text = IsDownloading ? ProgressCunrent + "%" : "⭳";
    }
}
