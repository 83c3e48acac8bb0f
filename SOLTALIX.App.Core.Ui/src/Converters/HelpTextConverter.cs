using System;
using System.Globalization;
using SOLTALIX.App.Core.Ui.Resources;
using SOLTALIX.App.Core.ViewModels.Utility;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// The HTML help text of a HelpTextItem: the HelpTexts entry under its Key, with each
    /// {{name}} replaced by the item's parameter of that name.
    /// </summary>
    public class HelpTextConverter : IValueConverter
    {
        private static readonly Lazy<HelpTexts> HelpTexts = new Lazy<HelpTexts>(() => new HelpTexts());

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is HelpTextViewModel.HelpTextItem item) || item.Key == null
                || !HelpTexts.Value.TryGetValue(item.Key, out var text))
                return string.Empty;

            var helpText = text.ToString();
            foreach (var itemParameter in item.Parameters)
            {
                helpText = helpText.Replace($"{{{{{itemParameter.Key}}}}}", itemParameter.Value);
            }

            return helpText;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
