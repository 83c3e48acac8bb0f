/*
 * Each property is a typed view over a field held by the base Form under the property's name: the
 * getter looks it up by that name, and the setter registers the given field under it. The field
 * types are PickerFormField for the lookups and RadioFormField for FilterType.
 */
namespace SOLTALIX.App.Core.Forms.Uren
{
    /// <summary>
    /// Provides the basic Uren form fields. Is extended by UrenFilterForm.
    /// </summary>
    public class BaseUrenForm : Form
    {
        public PickerFormField Project
        {
            get => GetPickerFormField(nameof(Project));
            set => SetFormField(value, nameof(Project));
        }

        public PickerFormField Activiteit
        {
            get => GetPickerFormField(nameof(Activiteit));
            set => SetFormField(value, nameof(Activiteit));
        }

        public PickerFormField Medewerker
        {
            get => GetPickerFormField(nameof(Medewerker));
            set => SetFormField(value, nameof(Medewerker));
        }

        public RadioFormField FilterType
        {
            get => GetRadioFormField(nameof(FilterType));
            set => SetFormField(value, nameof(FilterType));
        }
    }
}
