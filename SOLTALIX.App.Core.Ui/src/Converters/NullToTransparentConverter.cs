/*
 * Passes a bound Color through and puts Color.Transparent in place of null or any non-Color value,
 * one-way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// A colour value, transparent when there is none.
    /// </summary>
    public class NullToTransparentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test also rejects strings and other types, which then show as transparent
            // instead of failing.
            return value is Color color ? color : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
