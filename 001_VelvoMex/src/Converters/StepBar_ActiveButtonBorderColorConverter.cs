using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoMex.Converters
{
    // Border colour of a step button: blue for the active step, transparent otherwise.
    public class StepBar_ActiveButtonBorderColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString() == parameter?.ToString() ? Color.FromHex("#1976D2") : Color.Transparent;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
