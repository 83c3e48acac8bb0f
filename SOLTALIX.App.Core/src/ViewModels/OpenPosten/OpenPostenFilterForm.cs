/*
 * Holds the filter fields for the open posts list and can either copy an OpenPostenFilter into
 * them or test whether they are all at their defaults. Each property reads and writes a named
 * field of the underlying Form through the base class getters and setters. UpdateForm with a null
 * filter resets the fields to no date, no relation, unpaid only, sorted by MutatieDatum ascending.
 */
using System;
using System.ComponentModel;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models.Filters;

namespace SOLTALIX.App.Core.ViewModels.OpenPosten
{
    public class OpenPostenFilterForm : Form
    {
        public DateFormField Per { get => GetDateFormField(nameof(Per)); set => SetFormField(value); }
        public QueryablePickerFormField Relatie { get => GetQueryablePickerFormField(nameof(Relatie)); set => SetFormField(value); }
        public FormField<bool> IncludePaid { get => GetFormField<bool>(nameof(IncludePaid)); set => SetFormField(value); }
        public FormSubHeader SortHeader { get => GetTypedFormField<FormSubHeader>(nameof(SortHeader)); set => SetFormField(value); }
        public PickerFormField SortBy { get => GetPickerFormField(nameof(SortBy)); set => SetFormField(value); }
        public RadioFormField SortDirection { get => GetRadioFormField(nameof(SortDirection)); set => SetFormField(value); }

        public void UpdateForm(OpenPostenFilter filter)
        {
            if (filter == null)
            {
                Per.FormValue = null;
                Relatie.FormValue = null;
                IncludePaid.FormValue = false;
                // Picker items are keyed by the enum's integer value formatted with "D", so an
                // option whose value is 2 is selected by id "2".
                SortBy.SetSelectedById(((int)OpenPostenSortOptions.MutatieDatum).ToString("D"), true);
                SortDirection.SetSelectedById(((int)ListSortDirection.Ascending).ToString("D"), true);
                return;
            }

            Per.FormValue = filter.Per;
            Relatie.FormValue = filter.Relatie;
            IncludePaid.FormValue = filter.IncludePaid;
            SortBy.SetSelectedById(((int)filter.SortBy).ToString("D"), true);
            SortDirection.SetSelectedById(((int)filter.SortDirection).ToString("D"), true);
        }

        public bool AllFieldsEmptyOrDefault()
        {
            // A date equal to today counts as default, so a filter set to today's date is treated
            // as empty, the same as one with no date at all.
            return (!Per.HasValue || Per.FormValue == DateTime.Today)
                && !Relatie.HasValue
                && !IncludePaid.FormValue
                && SortBy.IsDefaultValue()
                && SortDirection.IsDefaultValue();
        }
    }
}
