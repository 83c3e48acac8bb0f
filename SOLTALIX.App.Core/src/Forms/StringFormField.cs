/*
 * Provides a text field where whitespace-only input counts as no value. MaxLength defaults to
 * int.MaxValue, meaning no practical limit.
 */
namespace SOLTALIX.App.Core.Forms
{
    public class StringFormField : FormField<string>
    {
        private string _placeholder;

        public override bool HasValue => !string.IsNullOrWhiteSpace(FormValue);

        public string Placeholder
        {
            get => _placeholder;
            set => SetProperty(ref _placeholder, value);
        }

        public int MaxLength { get; set; } = int.MaxValue;
    }
}
