/*
 * Formats a bound TimeSpan as a fixed hh:mm:ss string for display; any other value gives an empty
 * string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// A running time as hours, minutes and seconds, e.g. 01:05:09; hours go past 24.
    /// </summary>
    public class TimeSpanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is TimeSpan timeSpan))
                return string.Empty;

            // Hours come from the truncated TotalHours rather than Hours, so 1 day, 2 h, 3 min, 4
            // s shows as 26:03:04 rather than wrapping to 02:03:04.
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
