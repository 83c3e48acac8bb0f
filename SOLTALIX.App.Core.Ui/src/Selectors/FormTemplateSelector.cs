/*
 * Chooses the input template for one entry of a form's field dictionary. The item must be a
 * KeyValuePair keyed by string, and only its IFormField value decides the template. Templates are
 * set through the nine properties, and any item or field type that no case matches yields null.
 */
using System.Collections.Generic;
using SOLTALIX.App.Core.Forms;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Selectors
{
    public class FormTemplateSelector : DataTemplateSelector
    {
        public DataTemplate PickerTemplate { get; set; }

        public DataTemplate RadioTemplate { get; set; }

        public DataTemplate DecimalTemplate { get; set; }

        public DataTemplate DateTemplate { get; set; }

        public DataTemplate StringTemplate { get; set; }

        public DataTemplate BooleanTemplate { get; set; }

        public DataTemplate SearchableTemplate { get; set; }

        public DataTemplate PeriodTemplate { get; set; }

        public DataTemplate SubHeaderTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items of any other shape, such as a bare IFormField, get no template.
            if (item is KeyValuePair<string, IFormField> field)
                return GetDataTemplateForFormField(field.Value);
            return null;
        }

        private DataTemplate GetDataTemplateForFormField(IFormField formField)
        {
            // Cases match from top to bottom, so a field that fits several cases gets the first
            // one; for example, QueryablePickerFormField is tested before PickerFormField.
            switch (formField)
            {
                case RadioFormField _:
                    return RadioTemplate;

                case QueryablePickerFormField _:
                    return SearchableTemplate;

                case PickerFormField _:
                    return PickerTemplate;

                case PeriodFormField _:
                    return PeriodTemplate;

                case StringFormField _:
                    return StringTemplate;

                case DoubleFormField _:
                    return DecimalTemplate;

                // Catches FormField<double> fields that are not a DoubleFormField.
                case FormField<double> _:
                    return DecimalTemplate;

                case DateFormField _:
                    return DateTemplate;

                // Reached only by FormField<string> fields that no earlier case matched.
                case FormField<string> _:
                    return StringTemplate;

                case FormField<bool> _:
                    return BooleanTemplate;

                case FormSubHeader _:
                    return SubHeaderTemplate;

                default:
                    return null;
            }
        }
    }
}
