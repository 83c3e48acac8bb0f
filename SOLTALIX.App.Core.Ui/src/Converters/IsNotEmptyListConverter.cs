/*
 * Converts a bound value to true when it holds items, using the shared ConverterValues emptiness
 * check; converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// True for a collection with at least one item.
    /// </summary>
    public class IsNotEmptyListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-empty string or any non-enumerable object also gives true; only null, empty
            // text and empty enumerables give false.
            return !ConverterValues.IsNullOrEmpty(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
