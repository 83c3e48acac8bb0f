/*
 * Maps a MutatieFilter onto a set of filter fields and reports whether any filtering is active.
 * Each field is a property whose getter and setter read and write the form's field store under the
 * same literal key. UpdateFormValues either copies a filter's values into the fields or, for a
 * null filter, clears them and resets sorting. AllFieldsEmptyOrDefault then checks every value
 * field for HasValue and asks the two sort fields whether they still hold their default. Both
 * methods read every field through these properties, so all the keys must be in the form before
 * either method is called.
 */
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using MvvmCross.Localization;
using System.ComponentModel;

namespace SOLTALIX.App.Core.Forms.Mutaties
{
    /// <summary>
    /// Filter form for entries. Its fields are stored under literal keys, not model property names.
    /// </summary>
    public class MutatiesFilterForm : Form
    {
        /// <summary>
        /// These public amount bounds are exposed for use outside this class.
        /// </summary>
        public const long MaxBedrag = 9999999999;
        public const long MinBedrag = -999999999;

        /// <summary>
        /// A shared 50-character limit that callers can use for the text fields.
        /// </summary>
        public const int MaxLength50 = 50;

        public FormSubHeader PeriodHeader
        {
            // The getter and setter must use the same key string. If one is renamed without the
            // other, the setter stores a field that the getter never reads.
            get => GetTypedFormField<FormSubHeader>("PeriodHeader");
            set => SetFormField(value, "PeriodHeader");
        }

        public PeriodFormField Period
        {
            get => GetTypedFormField<PeriodFormField>("Period");
            set => SetFormField(value, "Period");
        }

        public FormSubHeader MutatieNummerHeader
        {
            get => GetTypedFormField<FormSubHeader>("MutatieNummerHeader");
            set => SetFormField(value, "MutatieNummerHeader");
        }

        /// <summary>
        /// The entry number bounds use DoubleFormField, and the filter's MutatieNummerVan and
        /// MutatieNummerTot values are assigned to it directly.
        /// </summary>
        public DoubleFormField MutatieNummerVan
        {
            get => GetTypedFormField<DoubleFormField>("MutatieNummerVan");
            set => SetFormField(value, "MutatieNummerVan");
        }

        public DoubleFormField MutatieNummerTot
        {
            get => GetTypedFormField<DoubleFormField>("MutatieNummerTot");
            set => SetFormField(value, "MutatieNummerTot");
        }

        public FormSubHeader BedragHeader
        {
            get => GetTypedFormField<FormSubHeader>("BedragHeader");
            set => SetFormField(value, "BedragHeader");
        }

        public CurrencyFormField BedragVan
        {
            get => GetTypedFormField<CurrencyFormField>("BedragVan");
            set => SetFormField(value, "BedragVan");
        }

        public CurrencyFormField BedragTot
        {
            get => GetTypedFormField<CurrencyFormField>("BedragTot");
            set => SetFormField(value, "BedragTot");
        }

        public FormSubHeader OverigHeader
        {
            get => GetTypedFormField<FormSubHeader>("OverigHeader");
            set => SetFormField(value, "OverigHeader");
        }

        /// <summary>
        /// SoortBoeking is filled by id rather than by value. Its item ids are numeric enum
        /// strings, so UpdateFormValues selects an item with ToString("D").
        /// </summary>
        public PickerFormField SoortBoeking
        {
            get => GetPickerFormField("SoortBoeking");
            set => SetFormField(value, "SoortBoeking");
        }

        /// <summary>
        /// Relatie is a queryable picker. UpdateFormValues assigns filter.Relatie to it as a whole
        /// item instead of selecting one by id.
        /// </summary>
        public QueryablePickerFormField Relatie
        {
            get => GetQueryablePickerFormField("Relatie");
            set => SetFormField(value, "Relatie");
        }

        public PickerFormField BtwCode
        {
            get => GetPickerFormField("BtwCode");
            set => SetFormField(value, "BtwCode");
        }

        public FormField<string> FactuurNummer
        {
            get => GetFormField<string>("FactuurNummer");
            set => SetFormField(value, "FactuurNummer");
        }

        public FormField<string> Omschrijving
        {
            get => GetFormField<string>("Omschrijving");
            set => SetFormField(value, "Omschrijving");
        }

        public FormField<string> Boekstuk
        {
            get => GetFormField<string>("Boekstuk");
            set => SetFormField(value, "Boekstuk");
        }

        public FormSubHeader SortHeader
        {
            get => GetTypedFormField<FormSubHeader>("SortHeader");
            set => SetFormField(value, "SortHeader");
        }

        public PickerFormField SortBy
        {
            get => GetPickerFormField("SortBy");
            set => SetFormField(value, "SortBy");
        }

        public RadioFormField SortDirection
        {
            get => GetRadioFormField("SortDirection");
            set => SetFormField(value, "SortDirection");
        }

        public void UpdateFormValues(MutatieFilter filter)
        {
            // A null filter resets the values to empty and the sort fields to Datum, Descending.
            // Period is not changed in this case.
            if (filter == null)
            {
                // Clearing goes through each field's FormValue setter, so picker fields end up
                // with no selection instead of their default item.
                MutatieNummerVan.FormValue = null;
                MutatieNummerTot.FormValue = null;
                BedragVan.FormValue = null;
                BedragTot.FormValue = null;
                SoortBoeking.FormValue = null;
                Relatie.FormValue = null;
                BtwCode.FormValue = null;
                FactuurNummer.FormValue = null;
                Omschrijving.FormValue = null;
                Boekstuk.FormValue = null;

                // ToString("D") gives the enum's numeric value as a string. If Datum is 0, for
                // example, the picker item with id "0" is selected.
                SortBy.SetSelectedById(MutatieSortOptions.Datum.ToString("D"));
                SortDirection.SetSelectedById(ListSortDirection.Descending.ToString("D"));
                return;
            }

            // The period is copied, so edits in the form do not change the filter object.
            Period.FormValue = filter.Period.CopyPeriod();
            // These values are assigned directly. A null bound in the filter clears the matching
            // field.
            MutatieNummerVan.FormValue = filter.MutatieNummerVan;
            MutatieNummerTot.FormValue = filter.MutatieNummerTot;
            BedragVan.FormValue = filter.BedragVan;
            BedragTot.FormValue = filter.BedragTot;

            // If Soort is empty, the current selection stays as it is and is not cleared.
            if (filter.Soort.HasValue)
            {
                // The Soort value is turned into its numeric id string, the same form that the
                // picker items use as ids.
                SoortBoeking.SetSelectedById(filter.Soort.Value.ToString("D"));
            }

            Relatie.FormValue = filter.Relatie;
            // The VAT code is matched directly by its id string.
            BtwCode.SetSelectedById(filter.BtwCode);
            FactuurNummer.FormValue = filter.FactuurNummer;
            Omschrijving.FormValue = filter.Omschrijving;
            Boekstuk.FormValue = filter.Boekstuk;

            // Sort ids are numeric enum strings, the same as the picker item ids.
            SortBy?.SetSelectedById(filter.SortBy.ToString("D"));
            // The null-conditional skips selection when a sort field is not in the form.
            SortDirection?.SetSelectedById(filter.SortDirection.ToString("D"));
        }

        /// <summary>
        /// Returns true when nothing is filtered and sorting is still at its default.
        /// </summary>
        public bool AllFieldsEmptyOrDefault()
        {
            // Period is checked here as well, but a null filter leaves it unchanged. After a reset
            // this can still return false while a period is set.
            return !Period.HasValue
                && !MutatieNummerVan.HasValue
                && !MutatieNummerTot.HasValue
                && !BedragVan.HasValue
                && !BedragTot.HasValue
                && !SoortBoeking.HasValue
                && !Relatie.HasValue
                && !BtwCode.HasValue
                && !FactuurNummer.HasValue
                && !Omschrijving.HasValue
                && !Boekstuk.HasValue
                && SortBy.IsDefaultValue()
                && SortDirection.IsDefaultValue();
        }
    }
}
