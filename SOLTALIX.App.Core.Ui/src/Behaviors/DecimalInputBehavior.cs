using System.Globalization;
using System.Text.RegularExpressions;

namespace SOLTALIX.App.Core.Ui.Behaviors
{
    /// <summary>
    /// Accepts numbers with at most NumberOfDecimals decimals. A typed point or comma becomes the
    /// current culture's decimal separator, which is how the form fields parse the text.
    /// </summary>
    public class DecimalInputBehavior : NumericInputBehavior
    {
        public int NumberOfDecimals { get; set; } = 2;

        private static string DecimalSeparator => CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        protected override string NumberPattern => NumberOfDecimals > 0
            ? $@"\d*({Regex.Escape(DecimalSeparator)}\d{{0,{NumberOfDecimals}}})?"
            : @"\d*";

        protected override string Normalize(string text)
        {
            return text.Replace(".", DecimalSeparator).Replace(",", DecimalSeparator);
        }
    }
}
