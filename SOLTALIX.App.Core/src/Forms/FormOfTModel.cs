using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.Forms
{
    /// <summary>
    /// A form built from the [FormField]-style attributes on TModel's properties: one field per
    /// property under the property name, labelled from the text source. InitializeForm then sets
    /// the validators; UpdateForm and UpdateModel copy values between the model and the fields.
    /// </summary>
    public class Form<TModel> : Form
    {
        private readonly List<(PropertyInfo Property, FormFieldAttribute Attribute)> _boundProperties;

        public Form(IMvxLanguageBinder textSource)
        {
            _boundProperties = typeof(TModel).GetProperties()
                .Select(p => (Property: p, Attribute: p.GetCustomAttribute<FormFieldAttribute>(true)))
                .Where(p => p.Attribute != null)
                .ToList();

            foreach (var (property, attribute) in _boundProperties)
            {
                if (attribute.GroupHeaderKey != null)
                {
                    var header = attribute.GroupHeaderKey == string.Empty ? string.Empty : textSource.GetText(attribute.GroupHeaderKey);
                    Add($"{property.Name}Header", new FormSubHeader(header) { IsFirstItem = Count == 0 });
                }

                var formField = attribute.CreateFormField(property.PropertyType);
                formField.PropertyName = property.Name;
                formField.Label = textSource.GetText(attribute.LabelKey ?? property.Name);
                Add(property.Name, formField);
            }

            InitializeForm(textSource);
        }

        /// <summary>
        /// Runs at the end of the constructor, once the fields exist.
        /// </summary>
        protected virtual void InitializeForm(IMvxLanguageBinder textSource)
        {
        }

        public virtual void UpdateForm(TModel model)
        {
            foreach (var (property, attribute) in _boundProperties)
            {
                if (TryGetValue(property.Name, out var formField))
                    attribute.UpdateForm(formField, property, model);
            }
        }

        public virtual void UpdateModel(TModel model)
        {
            foreach (var (property, attribute) in _boundProperties)
            {
                if (property.CanWrite && TryGetValue(property.Name, out var formField))
                    attribute.UpdateModel(formField, property, model);
            }
        }
    }
}
