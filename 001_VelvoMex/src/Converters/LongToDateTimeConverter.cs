/*
 * Only a boxed long converts; an int, a string or null gives an empty string. The value is read as
 * milliseconds since the Unix epoch and shifted to device local time, so 60000 is one minute after
 * the epoch.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoMex.Converters
{
    // Epoch milliseconds to a local "dd/MM/yyyy HH:mm" string.
    public class LongToDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is long ms ? DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime.ToString("dd/MM/yyyy HH:mm") : string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
