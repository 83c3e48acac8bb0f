/*
 * Base form for Mutatie entries, holding the fields every mutatie variant shares. InitializeForm
 * sets their defaults and validators, and subclasses extend it by calling it first before adding
 * their own rules.
 */
using SOLTALIX.App.Core.Constants;
using MvvmCross.Localization;
using System.Collections.Generic;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Constants.Enums;
using System;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.Forms.Mutaties
{
    public class BaseMutatieForm : Form<Mutatie>
    {
        private const int MaxLengthBoekstuk = 50;
        private const int MaxLengthOmschrijving = 200;
        /// <summary>
        /// Public so the subclasses with a factuurnummer field apply the same limit.
        /// </summary>
        public const int MaxLengthFactuurNummer = 50;

        /// <summary>
        /// Each property looks its field up by the Mutatie property name on every access instead of
        /// caching it.
        /// </summary>
        public StringFormField Omschrijving => GetTypedFormField<StringFormField>(nameof(Mutatie.Omschrijving));
        public StringFormField Boekstuk => GetTypedFormField<StringFormField>(nameof(Mutatie.Boekstuk));
        public DateFormField Datum => GetDateFormField(nameof(Mutatie.Datum));
        public QueryablePickerFormField GrootboekRekening => GetQueryablePickerFormField(nameof(Mutatie.GrootboekRekeningId));

        public BaseMutatieForm(IMvxLanguageBinder textSource) : base(textSource)
        {
        }

        protected override void InitializeForm(IMvxLanguageBinder textSource)
        {
            GrootboekRekening.Validators = new List<FormFieldValidator<Models.View.IPickerItem>> { FormFieldValidator.NotNullValidator<Models.View.IPickerItem>() };

            // Pre-fills a new entry with the current UTC time; the validators below still require
            // a non-null value inside the ValidationConstants range.
            Datum.FormValue = DateTime.UtcNow;
            Datum.Validators = new List<FormFieldValidator<DateTime?>>
            {
                FormFieldValidator.NotNullValidator<DateTime?>(),
                FormFieldValidator.MaximumDateValidator(ValidationConstants.MaximumDate),
                FormFieldValidator.MinimumDateValidator(ValidationConstants.MinimumDate)
            };

            Omschrijving.Validators = new List<FormFieldValidator<string>>() { FormFieldValidator.MaxStringLengthValidator(MaxLengthOmschrijving) };

            Boekstuk.Validators = new List<FormFieldValidator<string>>() { FormFieldValidator.MaxStringLengthValidator(MaxLengthBoekstuk) };
        }
    }
}
