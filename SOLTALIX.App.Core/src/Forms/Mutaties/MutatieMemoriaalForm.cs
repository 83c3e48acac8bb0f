/*
 * Adds a boolean IsFactuur field to the base mutatie form and ties the relatie and factuurnummer
 * rules to it. When IsFactuur is off, UpdateModel clears the invoice-related values on the model.
 */
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Models;
using MvvmCross.Localization;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Forms.Mutaties
{
    public class MutatieMemoriaalForm : BaseMutatieForm
    {
        public StringFormField FactuurNummer => GetTypedFormField<StringFormField>(nameof(Mutatie.FactuurNummer));
        public QueryablePickerFormField Relatie => GetQueryablePickerFormField(nameof(Mutatie.RelatieId));
        public FormField<bool> IsFactuur => GetFormField<bool>(nameof(Models.Memoriaal.IsFactuur));

        public MutatieMemoriaalForm(IMvxLanguageBinder textSource) : base(textSource)
        {
        }

        protected override void InitializeForm(IMvxLanguageBinder textSource)
        {
            base.InitializeForm(textSource);
            // The IsFactuur field must be added before validation runs, because the conditions
            // below read IsFactuur.FormValue each time they are evaluated, not once here.
            Add(nameof(Models.Memoriaal.IsFactuur), new FormField<bool>() { Label = textSource.GetText(nameof(Models.Memoriaal.IsFactuur)), PropertyName = nameof(Models.Memoriaal.IsFactuur) });

            Relatie.Validators = new List<FormFieldValidator<Models.View.IPickerItem>>() { FormFieldValidator.NotNullValidator<Models.View.IPickerItem>(() => IsFactuur.FormValue) };
            FactuurNummer.Validators = new List<FormFieldValidator<string>>
            {
                FormFieldValidator.MaxStringLengthValidator(BaseMutatieForm.MaxLengthFactuurNummer),
                FormFieldValidator.EmptyStringValidator(() => IsFactuur.FormValue)
            };
        }

        public override void UpdateModel(Mutatie model)
        {
            base.UpdateModel(model);
            // Clearing after base.UpdateModel overrides what the base copied, e.g. a relatie
            // picked before IsFactuur was switched off is not kept.
            if (!IsFactuur.FormValue)
            {
                model.RelatieId = null;
                model.RelatieNaam = null;
                model.FactuurNummer = null;
            }
        }
    }
}
