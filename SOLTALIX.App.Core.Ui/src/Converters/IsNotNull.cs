/*
 * Turns any bound value into whether it is non-null, one-way. The class is also its own markup
 * extension, so XAML can use it inline without a resource entry.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// True when the value is not null. Used as a markup extension:
    /// Converter={converters:IsNotNull}.
    /// </summary>
    public class IsNotNull : IValueConverter, IMarkupExtension<IValueConverter>
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each use in markup gets this same instance; the converter keeps no fields, so one
        /// instance can serve every binding.
        /// </summary>
        public IValueConverter ProvideValue(IServiceProvider serviceProvider) => this;

        /// <summary>
        /// The non-generic interface member is implemented explicitly and returns the same
        /// instance.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
