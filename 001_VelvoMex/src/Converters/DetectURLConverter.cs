/*
 * Splits text into plain spans and link spans in one left-to-right pass, keeping the text between
 * matches as it was.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VelvoMex.Converters
{
    // Text to a FormattedString whose URLs are blue underlined spans that open on tap.
    public class DetectURLConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string ?? string.Empty;
            var formatted = new FormattedString();
            int last = 0;
            foreach (Match m in Regex.Matches(text, @"(https?://|www\.)\S+"))
            {
                if (m.Index > last)
                    formatted.Spans.Add(new Span { Text = text.Substring(last, m.Index - last) });
                var url = m.Value.StartsWith("www.") ? "http://" + m.Value : m.Value;
                var link = new Span { Text = m.Value, TextColor = Color.Blue, TextDecorations = TextDecorations.Underline };
                link.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () => await Launcher.OpenAsync(url)) });
                formatted.Spans.Add(link);
                // last marks the end of the previous match. The gap from it to the next match, and
                // the tail after the final match, become plain spans.
                last = m.Index + m.Length;
            }
            if (last < text.Length)
                formatted.Spans.Add(new Span { Text = text.Substring(last) });
            return formatted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
