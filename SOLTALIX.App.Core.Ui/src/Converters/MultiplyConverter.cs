/*
 * Scales a bound number by the factor given as ConverterParameter, one-way only, and returns a
 * double.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// The number times the factor in ConverterParameter, e.g. a width times 0.5.
    /// </summary>
    public class MultiplyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // If either the value or the factor is missing, the input passes through unchanged.
            if (value == null || parameter == null)
                return value;

            // Both operands are read with the invariant culture, so a parameter of "0.5" and a
            // width of 300 give 150.0 on any device locale.
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) * System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
