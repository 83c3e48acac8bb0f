using System;
using System.Globalization;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// Row colours that alternate by the row's index: EvenColor for 0, 2, ..., UnevenColor for the
    /// others.
    /// </summary>
    public class AlternatingBackgroundColorConverter : IValueConverter
    {
        public Color EvenColor { get; set; }

        public Color UnevenColor { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var index = System.Convert.ToInt32(value ?? 0, CultureInfo.InvariantCulture);
            return index % 2 == 0 ? EvenColor : UnevenColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
