using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoMex.Converters
{
    // The numbered button of a step is visible while the step is not done.
    public class Button_CheckDoneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
