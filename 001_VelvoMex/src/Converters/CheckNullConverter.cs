using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoMex.Converters
{
    // True when the value is not null and not an empty string.
    public class CheckNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value == null || value is string s && s.Length == 0);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
