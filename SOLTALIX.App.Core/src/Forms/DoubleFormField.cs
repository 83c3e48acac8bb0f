/*
 * Keeps a nullable double as text in FormStringValue, parsing on read, so unparseable text reads
 * as null.
 */
namespace SOLTALIX.App.Core.Forms
{
    public class DoubleFormField : FormField<double?>
    {
        public override double? FormValue
        {
            get => double.TryParse(FormStringValue, out var value) ? value : (double?)null;
            set
            {
                // Null writes an empty string, which reads back as null; 2.5 writes "2.5" in the
                // current culture.
                FormStringValue = !value.HasValue ? string.Empty : value.ToString();
            }
        }

        /// <summary>
        /// Defaults to four decimals; subclasses may override the property.
        /// </summary>
        private int _numberOfDecimals = 4;
        public virtual int NumberOfDecimals
        {
            get => _numberOfDecimals;
            set => _numberOfDecimals = value;
        }
    }
}
