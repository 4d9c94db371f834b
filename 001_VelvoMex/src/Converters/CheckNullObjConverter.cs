using System;
using System.Globalization;
using System.Collections;
using Xamarin.Forms;

namespace VelvoMex.Converters
{
    // True when the object is not null and, for a collection, has items.
    public class CheckNullObjConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is ICollection c ? c.Count > 0 : value != null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
