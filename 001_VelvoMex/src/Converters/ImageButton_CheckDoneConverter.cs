using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoMex.Converters
{
    // The check-mark image button of a step is visible when the step is done.
    public class ImageButton_CheckDoneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b && b;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
