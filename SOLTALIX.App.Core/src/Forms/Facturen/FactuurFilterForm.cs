/*
 * Invoice filter form whose typed properties give access to fields kept by the Form base.
 * UpdateFormValues loads a stored FactuurFilter into those fields, and AllFieldsEmptyOrDefault
 * reports whether the form would filter anything. Both methods read nearly every field, so the
 * view model must have assigned them first; only SortBy and SortDirection are null-checked, and
 * only in UpdateFormValues. The headers hold no value and are left out of both methods.
 */
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.Filters;

namespace SOLTALIX.App.Core.Forms.Facturen
{
    /// <summary>
    /// Filter form for invoices. The view model builds the fields; each one is stored under its
    /// property name.
    /// </summary>
    public class FactuurFilterForm : Form
    {
        /// <summary>
        /// A section header only; neither method below reads it.
        /// </summary>
        public FormSubHeader DatumHeader
        {
            get => GetTypedFormField<FormSubHeader>(nameof(DatumHeader));
            set => SetFormField(value);
        }

        /// <summary>
        /// HasValue on the period decides whether a date range counts as a filter.
        /// </summary>
        public PeriodFormField Period
        {
            get => GetTypedFormField<PeriodFormField>(nameof(Period));
            set => SetFormField(value);
        }

        public FormSubHeader BedragHeader
        {
            get => GetTypedFormField<FormSubHeader>(nameof(BedragHeader));
            set => SetFormField(value);
        }

        /// <summary>
        /// Lower and upper bounds of the amount range; each counts as set through its own HasValue.
        /// </summary>
        public CurrencyFormField BedragVan
        {
            get => GetTypedFormField<CurrencyFormField>(nameof(BedragVan));
            set => SetFormField(value);
        }

        public CurrencyFormField BedragTot
        {
            get => GetTypedFormField<CurrencyFormField>(nameof(BedragTot));
            set => SetFormField(value);
        }

        public FormSubHeader FactuurnummerHeader
        {
            get => GetTypedFormField<FormSubHeader>(nameof(FactuurnummerHeader));
            set => SetFormField(value);
        }

        /// <summary>
        /// Plain string fields; blank or whitespace-only text counts as empty below.
        /// </summary>
        public FormField<string> FactuurnummerVan
        {
            get => GetFormField<string>(nameof(FactuurnummerVan));
            set => SetFormField(value);
        }

        public FormField<string> FactuurnummerTot
        {
            get => GetFormField<string>(nameof(FactuurnummerTot));
            set => SetFormField(value);
        }

        public FormSubHeader OverigHeader
        {
            get => GetTypedFormField<FormSubHeader>(nameof(OverigHeader));
            set => SetFormField(value);
        }

        public FormField<string> TrefwoordRegels
        {
            get => GetFormField<string>(nameof(TrefwoordRegels));
            set => SetFormField(value);
        }

        public FormField<string> MachtigingsKenmerk
        {
            get => GetFormField<string>(nameof(MachtigingsKenmerk));
            set => SetFormField(value);
        }

        /// <summary>
        /// Relatie picker with search; its value is copied straight from the filter and checked
        /// through HasValue.
        /// </summary>
        public QueryablePickerFormField Relatie
        {
            get => GetQueryablePickerFormField(nameof(Relatie));
            set => SetFormField(value);
        }

        /// <summary>
        /// Bool field where false is the unfiltered state, so true counts as filtering.
        /// </summary>
        public FormField<bool> AutomatischeIncasso
        {
            get => GetFormField<bool>(nameof(AutomatischeIncasso));
            set => SetFormField(value);
        }

        public FormSubHeader SortHeader
        {
            get => GetTypedFormField<FormSubHeader>(nameof(SortHeader));
            set => SetFormField(value);
        }

        /// <summary>
        /// The selection is matched by id, which is set from the filter's enum value as a number
        /// string.
        /// </summary>
        public PickerFormField SortBy
        {
            get => GetPickerFormField(nameof(SortBy));
            set => SetFormField(value);
        }

        public RadioFormField SortDirection
        {
            get => GetRadioFormField(nameof(SortDirection));
            set => SetFormField(value);
        }

        /// <summary>
        /// The period is copied, so edits in the form do not change the stored filter.
        /// </summary>
        public void UpdateFormValues(FactuurFilter filter)
        {
            Period.FormValue = filter.Period.CopyPeriod();
            BedragVan.FormValue = filter.BedragVan;
            BedragTot.FormValue = filter.BedragTot;
            FactuurnummerVan.FormValue = filter.FactuurnummerVan;
            FactuurnummerTot.FormValue = filter.FactuurnummerTot;
            TrefwoordRegels.FormValue = filter.TrefwoordRegels;
            MachtigingsKenmerk.FormValue = filter.MachtigingsKenmerk;
            AutomatischeIncasso.FormValue = filter.AutomatischeIncasso;
            // Relatie is assigned directly, while Period goes through CopyPeriod.
            Relatie.FormValue = filter.Relatie;

            // Sort ids are numeric enum strings, the same as the picker item ids.
            SortBy?.SetSelectedById(filter.SortBy.ToString("D"));
            // ToString("D") gives the underlying number, so an enum member with value 2 becomes
            // "2" rather than its name.
            SortDirection?.SetSelectedById(filter.SortDirection.ToString("D"));
        }

        /// <summary>
        /// Returns true when nothing is filtered and sorting is still at its default.
        /// </summary>
        public bool AllFieldsEmptyOrDefault()
        {
            // Every condition must hold: a single filled field, e.g. only BedragVan, or
            // AutomatischeIncasso set to true, makes the result false, and so does any sort choice
            // that differs from the default.
            return !Period.HasValue
                && !BedragVan.HasValue
                && !BedragTot.HasValue
                && string.IsNullOrWhiteSpace(FactuurnummerVan.FormValue)
                && string.IsNullOrWhiteSpace(FactuurnummerTot.FormValue)
                && string.IsNullOrWhiteSpace(TrefwoordRegels.FormValue)
                && string.IsNullOrWhiteSpace(MachtigingsKenmerk.FormValue)
                && !AutomatischeIncasso.FormValue
                && !Relatie.HasValue
                && SortBy.IsDefaultValue()
                && SortDirection.IsDefaultValue();
        }
    }
}
