using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoMex.Converters.VPTT
{
    // Margin "left" indents a chat bubble from the left, anything else from the right.
    public class MarginPhanAnh : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value as string == "left" ? new Thickness(50, 0, 0, 0) : new Thickness(0, 0, 50, 0);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
