using System;
using System.Globalization;
using MvvmCross.Localization;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// Text of a language binder: value is the IMvxLanguageBinder (a view model's TextSource),
    /// ConverterParameter the key. No key gives null.
    /// </summary>
    public class NativeLanguageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null || !(value is IMvxLanguageBinder binder))
                return null;

            return binder.GetText(parameter.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
