/*
 * Picks one of two settable colours from a bound bool, one-way only, so a selected state can be
 * shown as a colour.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// SelectedColor for true, DefaultColor otherwise.
    /// </summary>
    public class BoolToColorConverter : IValueConverter
    {
        public Color SelectedColor { get; set; }

        public Color DefaultColor { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a bool, including null, counts as false and gives
            // DefaultColor.
            return value is bool b && b ? SelectedColor : DefaultColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
