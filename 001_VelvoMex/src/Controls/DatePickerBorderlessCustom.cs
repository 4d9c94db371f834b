/*
 * Adds two bindable properties to DatePicker for its renderer to read. IsBorder defaults to false,
 * so the picker has no border unless it is set, and Image defaults to null. Setting either only
 * stores the value, because this class has no change callbacks.
 */
using Xamarin.Forms;

namespace VelvoMex.Controls
{
    // DatePicker whose renderer draws an optional border (IsBorder) and an icon (Image, drawable name).
    public class DatePickerBorderlessCustom : DatePicker
    {
        public static readonly BindableProperty IsBorderProperty = BindableProperty.Create(nameof(IsBorder), typeof(bool), typeof(DatePickerBorderlessCustom), false);
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(DatePickerBorderlessCustom), null);

        public bool IsBorder
        {
            get { return (bool)GetValue(IsBorderProperty); }
            set { SetValue(IsBorderProperty, value); }
        }

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
