/*
 * Contract for one form input: it carries a label and property names, validates itself with async
 * validators on by default, collects error messages, and reads, sets or resets its value as an
 * untyped object.
 */
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Forms
{
    public interface IFormField
    {
        bool LiveValidation { get; set; }
        string PropertyName { get; set; }
        string ValidationPropertyName { get; set; }

        bool ShouldValidate { get; set; }
        bool Valid { get; }

        string Label { get; set; }

        Task<bool> Validate(bool includeAsyncValidators = true);
        void AddError(string errorMessage);

        bool HasValue { get; }
        string DisplayName { get; }
        void SetToDefaultValue();
        bool TrySetFormValue(object value);
        object GetFormValue();
    }
}
