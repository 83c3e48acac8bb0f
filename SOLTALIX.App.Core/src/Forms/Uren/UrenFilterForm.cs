/*
 * Adds period and sorting fields to the Uren fields, and moves data between a UrenFilter and the
 * form. UpdateFormValues pushes a filter's values into the fields, while AllFieldsEmptyOrDefault
 * tells whether the form would filter anything at all.
 */
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.Filters;

namespace SOLTALIX.App.Core.Forms.Uren
{
    /// <summary>
    /// Represents the filter-form for Uren.
    /// </summary>
    public class UrenFilterForm : BaseUrenForm
    {
        public PeriodFormField Period
        {
            get => GetTypedFormField<PeriodFormField>(nameof(Period));
            set => SetFormField(value, nameof(Period));
        }

        public FormSubHeader SortHeader
        {
            get => GetTypedFormField<FormSubHeader>(nameof(SortHeader));
            set => SetFormField(value, nameof(SortHeader));
        }

        public PickerFormField SortBy
        {
            get => GetPickerFormField(nameof(SortBy));
            set => SetFormField(value, nameof(SortBy));
        }

        public RadioFormField SortDirection
        {
            get => GetRadioFormField(nameof(SortDirection));
            set => SetFormField(value, nameof(SortDirection));
        }

        public void UpdateFormValues(UrenFilter filter)
        {
            // The form receives the result of CopyPeriod rather than the filter's own Period
            // instance.
            Period.FormValue = filter.Period.CopyPeriod();
            // A missing id becomes "-1", which selects nothing unless an item has that Id; the
            // text is then looked up, so for ActiviteitId 7 the picker looks for Id "7".
            Activiteit?.SetSelectedById((filter.ActiviteitId ?? -1).ToString());
            Project?.SetSelectedById((filter.ProjectId ?? -1).ToString());
            Medewerker?.SetSelectedById((filter.MedewerkerId ?? -1).ToString());
            // Enum values are passed as their numeric text, so picker item Ids for these fields
            // must be the integer values of the enums.
            SortBy?.SetSelectedById(((int)filter.SortBy).ToString());
            SortDirection?.SetSelectedById(((int)filter.SortDirection).ToString());
            FilterType?.SetSelectedById(((int)filter.FilterType).ToString());
        }
        
        /// <summary>
        /// Returns whether all of the filter fields are empty or set to the default value for that field.
        /// </summary>
        public bool AllFieldsEmptyOrDefault()
        {
            // HasValue != true counts a null field as empty; the picker and radio fields count as
            // default only when FormValue is the same instance as their DefaultValue.
            return (Medewerker?.HasValue != true &&
                    Project.HasValue != true && Activiteit.HasValue != true && Period.HasValue != true
                    && FilterType.IsDefaultValue() && SortBy.IsDefaultValue() && SortDirection.IsDefaultValue());
        }
    }
}
