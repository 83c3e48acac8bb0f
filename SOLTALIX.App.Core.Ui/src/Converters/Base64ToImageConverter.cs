/*
 * Turns a base64 string from a binding into an image source; a non-string or an empty string
 * yields null. The converter only works one way, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Converters
{
    /// <summary>
    /// An image from base64-encoded data; no data gives no image.
    /// </summary>
    public class Base64ToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string base64) || base64.Length == 0)
                return null;

            var bytes = System.Convert.FromBase64String(base64);
            // The bytes are decoded once, and the factory wraps them in a new MemoryStream each
            // time it is called, so every load starts from position zero.
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
