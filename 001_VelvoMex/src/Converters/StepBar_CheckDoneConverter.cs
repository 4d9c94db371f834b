/*
 * Gives green #66BB6A only for a boxed true; false, null or any non-bool gives grey #E0E0E0.
 * ConvertBack throws, so bind one-way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoMex.Converters
{
    // Colour of a step: green when done, grey otherwise.
    public class StepBar_CheckDoneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b && b ? Color.FromHex("#66BB6A") : Color.FromHex("#E0E0E0");

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
