/*
 * Serves as a label-only entry among form fields: it implements IFormField so it can sit in the
 * same field collection, but it is always valid, never holds a value, finishes validation at once
 * and ignores errors and default resets.
 */
using System.Threading.Tasks;
using MvvmCross.Base;

namespace SOLTALIX.App.Core.Forms
{
    public class FormSubHeader : IFormField
    {
        public bool LiveValidation { get; set; }
        public string PropertyName { get; set; }
        public string ValidationPropertyName { get; set; }
        public bool ShouldValidate { get; set; }
        public bool Valid { get { return true; } }
        public string Label { get; set; }
        public bool HasValue => false;
        public bool IsFirstItem { get; set; } = false;

        public string DisplayName => Label;

        public Task<bool> Validate(bool includeAsyncValidators = true)
        {
            return Task.FromResult(true);
        }
        public void SetToDefaultValue()
        {}
        public void AddError(string errorMessage)
        {}

        public FormSubHeader(string label)
        {
            Label = label;
        }

        public bool TrySetFormValue(object value)
        {
            // Reports success without storing anything, so code that copies values into every
            // field treats the header as set.
            return true;
        }
        public object GetFormValue()
        {
            return null;
        }
    }
}
