using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoMex.Converters.VPTT
{
    // Side "End" puts a chat bubble at the end, anything else at the start.
    public class LeftRightPA : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value as string == "End" ? LayoutOptions.End : LayoutOptions.Start;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
