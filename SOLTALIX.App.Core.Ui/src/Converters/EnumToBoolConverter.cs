using System;
using System.Globalization;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// True when the enum value is the member named in ConverterParameter; back, true gives that member.
    /// </summary>
    public class EnumToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && parameter != null && value.ToString() == parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool b && b) || parameter == null)
                return Binding.DoNothing;

            return Enum.Parse(Nullable.GetUnderlyingType(targetType) ?? targetType, parameter.ToString());
        }
    }
}
