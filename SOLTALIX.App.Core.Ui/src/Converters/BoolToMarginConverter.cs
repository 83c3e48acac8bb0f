using System;
using System.Globalization;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// No margin for true (the first item), else a top margin of ConverterParameter.
    /// </summary>
    public class BoolToMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool b && b)
                return new Thickness(0);

            return new Thickness(0, System.Convert.ToDouble(parameter ?? 0, CultureInfo.InvariantCulture), 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
