/*
 * Stores an integer as text: reading parses FormStringValue and yields null for empty or
 * non-numeric input, and writing null stores an empty string.
 */
namespace SOLTALIX.App.Core.Forms
{
    public class IntFormField : FormField<int?>
    {
        public override int? FormValue
        {
            get => int.TryParse(FormStringValue, out int result) ? result : default(int?);
            set => FormStringValue = value == null ? string.Empty : value.ToString();
        }
    }
}
