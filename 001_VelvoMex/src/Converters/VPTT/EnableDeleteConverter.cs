using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoMex.Converters.VPTT
{
    // A report may be deleted only while its status is new (TinhTrangID 1).
    public class EnableDeleteConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null && System.Convert.ToInt64(value) == 1;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
