using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Forms
{
    /// <summary>
    /// The fields of one screen by key, in the order they were added (the order they are shown
    /// and scrolled to). A getter for a key that is not there returns null.
    /// </summary>
    public class Form : Dictionary<string, IFormField>
    {
        public FormField<T> GetFormField<T>(string propertyName) => GetTypedFormField<FormField<T>>(propertyName);

        public T GetTypedFormField<T>(string propertyName) where T : class, IFormField
        {
            return propertyName != null && TryGetValue(propertyName, out var formField) ? formField as T : null;
        }

        public PickerFormField GetPickerFormField(string propertyName) => GetTypedFormField<PickerFormField>(propertyName);
        public QueryablePickerFormField GetQueryablePickerFormField(string propertyName) => GetTypedFormField<QueryablePickerFormField>(propertyName);
        public DateFormField GetDateFormField(string propertyName) => GetTypedFormField<DateFormField>(propertyName);
        public RadioFormField GetRadioFormField(string propertyName) => GetTypedFormField<RadioFormField>(propertyName);
        public KostenplaatsPickerFormField GetKostenplaatsPickerFormField(string propertyName) => GetTypedFormField<KostenplaatsPickerFormField>(propertyName);

        /// <summary>
        /// Replaces the field under the key in place, or adds it at the end.
        /// </summary>
        public void SetFormField(IFormField formField, [CallerMemberName] string propertyName = null)
        {
            this[propertyName] = formField;
        }

        /// <summary>
        /// Validates every field, so each invalid one shows its message.
        /// </summary>
        public async Task<bool> Validate()
        {
            var valid = true;
            foreach (var formField in Values.ToList())
                valid &= await formField.Validate();
            return valid;
        }

        public void SetLiveValidation(bool liveValidation = true)
        {
            foreach (var formField in Values)
                formField.LiveValidation = liveValidation;
        }

        /// <summary>
        /// Shows a server validation message on the field it names (by validation property name,
        /// property name or key); false when no field matches.
        /// </summary>
        public bool AddFieldValidationError(string propertyName, string errorMessage)
        {
            if (string.IsNullOrEmpty(propertyName))
                return false;
            bool Matches(string name) => string.Equals(name, propertyName, StringComparison.OrdinalIgnoreCase);
            var formField = Values.FirstOrDefault(f => Matches(f.ValidationPropertyName))
                ?? Values.FirstOrDefault(f => Matches(f.PropertyName))
                ?? this.FirstOrDefault(f => Matches(f.Key)).Value;
            formField?.AddError(errorMessage);
            return formField != null;
        }
    }
}
