/*
 * Edits an OffertesFilter through pickers for user, relatie and status, two date periods, and a
 * sort section. The sort section has a header, an enum sort-by picker and a direction radio.
 * InitializeForm configures the lookup fields and replaces the sort fields with ones from
 * FormFieldHelper. UpdateModel and UpdateForm then translate between those picker items and the
 * filter's enum values, falling back to Datum and Descending when no item is usable.
 */
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.TextProviders;
using MvvmCross.Localization;
using System.ComponentModel;

namespace SOLTALIX.App.Core.Forms.Offertes
{
    public class OfferteFilterForm : Form<OffertesFilter>
    {
        public PickerFormField BehandelGebruiker => GetPickerFormField(nameof(OffertesFilter.BehandelGebruikerId));
        public QueryablePickerFormField Relatie => GetQueryablePickerFormField(nameof(OffertesFilter.RelatieId));
        public PickerFormField Status => GetPickerFormField(nameof(OffertesFilter.StatusId));
        public PeriodFormField DatumPeriod => GetTypedFormField<PeriodFormField>(nameof(OffertesFilter.DatumPeriod));
        public PeriodFormField VervaldatumPeriod => GetTypedFormField<PeriodFormField>(nameof(OffertesFilter.VervaldatumPeriod));

        /// <summary>
        /// Stored under its own property name, since OffertesFilter has no matching property for
        /// the header.
        /// </summary>
        public FormSubHeader SortHeader
        {
            get => GetTypedFormField<FormSubHeader>(nameof(SortHeader));
            set => SetFormField(value, nameof(SortHeader));
        }

        public PickerFormField SortBy
        {
            get => GetPickerFormField(nameof(OffertesFilter.SortBy));
            set => SetFormField(value, nameof(OffertesFilter.SortBy));
        }

        public RadioFormField SortDirection
        {
            get => GetRadioFormField(nameof(OffertesFilter.SortDirection));
            set => SetFormField(value, nameof(OffertesFilter.SortDirection));
        }

        public OfferteFilterForm(IMvxLanguageBinder textSource) : base(textSource)
        {
        }

        protected override void InitializeForm(IMvxLanguageBinder textSource)
        {
            var sharedTextSource = new EbLanguageBinder("SOLTALIX.App", "Shared");

            BehandelGebruiker.PickerItemType = PickerItemType.Users;
            BehandelGebruiker.Refreshable = true;
            BehandelGebruiker.CanClearValue = true;

            Relatie.PickerItemType = PickerItemType.Relaties;
            Relatie.CanClearValue = true;

            Status.PickerItemType = PickerItemType.Offertestatussen;
            Status.Refreshable = true;
            Status.CanClearValue = true;

            DatumPeriod.StartDateLabel = sharedTextSource.GetText("From");
            DatumPeriod.EndDateLabel = sharedTextSource.GetText("To");
            DatumPeriod.CanClearValue = true;

            VervaldatumPeriod.StartDateLabel = sharedTextSource.GetText("From");
            VervaldatumPeriod.EndDateLabel = sharedTextSource.GetText("To");
            VervaldatumPeriod.CanClearValue = true;

            SortHeader = new FormSubHeader(sharedTextSource.GetText("Sort"));

            // These defaults, Datum and Descending, match the fallbacks used in UpdateModel.
            SortBy = FormFieldHelper.EnumFormField(sharedTextSource.GetText("SortBy"), textSource, OfferteSortOptions.Datum);
            SortDirection = FormFieldHelper.ListSortDirectionFormField(ListSortDirection.Descending);

            // The closure reads SortDirection at each call, so the summary joins the chosen
            // sort-by name with SortDirection.DefaultDisplayName as it is at that moment.
            SortBy.DisplayNameFunc = formValue => sharedTextSource.GetText("SortByWithValues", formValue.DisplayName, SortDirection.DefaultDisplayName);
        }

        public override void UpdateModel(OffertesFilter model)
        {
            base.UpdateModel(model);

            // The null-conditionals let a missing field or a FormValue of another type fall back
            // to the same defaults InitializeForm sets.
            model.SortBy = (SortBy?.FormValue as Models.Pickers.EnumPickerItem<OfferteSortOptions>)?.EnumValue ?? OfferteSortOptions.Datum;
            model.SortDirection = (SortDirection.FormValue as Models.Pickers.ListSortDirectionPicker)?.ListSortDirection ?? ListSortDirection.Descending;
        }

        public override void UpdateForm(OffertesFilter filter)
        {
            base.UpdateForm(filter);

            // Items are found by the enum's numeric string, e.g. Descending becomes "1", the same
            // form ListSortDirectionFormField uses to find its default.
            SortBy?.SetSelectedById(filter.SortBy.ToString("D"));
            SortDirection?.SetSelectedById(filter.SortDirection.ToString("D"));
        }

        public bool AllFieldsEmptyOrDefault()
        {
            // True only when no filter field holds a value and both sort fields sit at their
            // defaults; any set period, relatie, status or user makes it false.
            return !DatumPeriod.HasValue
                && !VervaldatumPeriod.HasValue
                && !Relatie.HasValue
                && !Status.HasValue
                && !BehandelGebruiker.HasValue
                && SortBy.IsDefaultValue()
                && SortDirection.IsDefaultValue();
        }
    }
}
