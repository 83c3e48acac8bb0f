// Stands in for Xamarin.CommunityToolkit: the value converters the XAML takes from the toolkit
// schema.
using System;
using System.Globalization;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.ValueConverters")]

namespace Xamarin.CommunityToolkit.ValueConverters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Invert(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => Invert(value);

        private static bool Invert(object value)
            => value is bool flag ? !flag : throw new ArgumentException("Value is not a bool.", nameof(value));
    }

    public class IsNotNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value != null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
