/*
 * Any non-bool value, including null, counts as false and becomes true. ConvertBack throws, so the
 * binding must be one-way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoMex.Converters
{
    // Negates a bool (null counts as false).
    public class DaoNguocBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
