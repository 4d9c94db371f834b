/*
 * Maps a numeric status to one of four colour resources by checking which set it belongs to. For
 * example, 9 gives ColorOrange and 4 gives ColorGreen, while null becomes 0 and falls through to
 * ColorRed.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoMex.Converters.DKSC
{
    // Status id to its colour resource, as TinhTrangColor in CustomLayout/ChiTietVPTTView.
    public class CheckColorTinhTrangConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            long id = value == null ? 0 : System.Convert.ToInt64(value);
            string key = Array.IndexOf(new long[] { 1, 6, 7, 14, 18 }, id) >= 0 ? "ColorBlue"
                : Array.IndexOf(new long[] { 2, 9 }, id) >= 0 ? "ColorOrange"
                : Array.IndexOf(new long[] { 3, 4, 5, 10, 15, 19, 21 }, id) >= 0 ? "ColorGreen" : "ColorRed";
            // The key must exist in the application resources, or the lookup throws.
            return (Color)Application.Current.Resources[key];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
