using System;
using System.Globalization;
using SOLTALIX.App.Core.Extensions;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// A date as the app shows it (dd-MM-yyyy); with ConverterParameter True the time as well. No date gives an empty text.
    /// </summary>
    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime dateTime))
                return string.Empty;

            return bool.TryParse(parameter?.ToString(), out var withTime) && withTime
                ? dateTime.ToDefaultDateTimeFormat()
                : dateTime.ToDefaultDateFormat();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
