/*
 * Gives false for null, for an empty collection and for any value that is not an ICollection, such
 * as a plain IEnumerable; true only when Count is above zero.
 */
using System;
using System.Globalization;
using System.Collections;
using Xamarin.Forms;

namespace VelvoMex.Converters.DKSC
{
    // True when the file list has items.
    public class CheckLIST_FileConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is ICollection c && c.Count > 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
