using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoMex.Converters
{
    // True when the active step equals the step number given as parameter.
    public class StepBar_ActiveConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString() == parameter?.ToString();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
