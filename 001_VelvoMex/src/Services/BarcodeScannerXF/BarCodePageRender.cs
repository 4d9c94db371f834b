/*
 * A Xamarin.Forms view with no visuals of its own that carries two bindable values, a scanned text
 * and a catch flag, which bindings or a platform renderer can read and set.
 */
using Xamarin.Forms;

namespace VelvoMex.Services.BarcodeScannerXF
{
    public class BarCodePageRender : View
    {
        public BarCodePageRender()
        {

        }

        /// <summary>
        /// The default is an empty string rather than null, and the binding flows one way, from
        /// source to view.
        /// </summary>
        public static readonly BindableProperty TextBarCodeProperty =
                    BindableProperty.Create(nameof(TextBarCode), typeof(string), typeof(BarCodePageRender), string.Empty, BindingMode.OneWay);

        public string TextBarCode
        {
            get => (string)GetValue(TextBarCodeProperty);
            set => SetValue(TextBarCodeProperty, value);
        }

        /// <summary>
        /// The default is false, and the binding also flows one way.
        /// </summary>
        public static readonly BindableProperty IsCatchProperty =
                    BindableProperty.Create(nameof(IsCatch), typeof(bool), typeof(BarCodePageRender), false, BindingMode.OneWay);

        public bool IsCatch
        {
            get => (bool)GetValue(IsCatchProperty);
            set => SetValue(IsCatchProperty, value);
        }
    }
}
