/*
 * Gives a double form field a fixed two-decimal currency form, stored as text in FormStringValue
 * and parsed back on each read.
 */
namespace SOLTALIX.App.Core.Forms
{
    public class CurrencyFormField : DoubleFormField
    {
        public override double? FormValue
        {
            get => double.TryParse(FormStringValue, out var value) ? value : (double?)null;
            set
            {
                // The "F" format with no precision uses the current culture's default, commonly
                // two decimals, so 3.456 becomes "3.46"; a null value clears the text.
                FormStringValue = !value.HasValue ? string.Empty : string.Format("{0:F}", value);
            }
        }

        public override int NumberOfDecimals => 2;
    }
}
