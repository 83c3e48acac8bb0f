/*
 * Extends the base mutatie form with invoice fields: a required relatie, a non-empty
 * length-limited factuurnummer, a required bounded payment term and an InclusiefExclusiefBtw
 * picker. That picker holds an EnumPickerItem rather than a plain value, so UpdateModel writes its
 * enum value onto the model after the base copy.
 */
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.Facturen;
using MvvmCross.Localization;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Forms.Mutaties
{
    public class MutatieFacturenForm : BaseMutatieForm
    {
        /// <summary>
        /// Creates a new binder on each access; here it supplies the option texts of the
        /// InclusiefExclusiefBtw picker.
        /// </summary>
        public IMvxLanguageBinder SharedTextSource => new EbLanguageBinder("SOLTALIX.App", "Shared");
        public StringFormField FactuurNummer => GetTypedFormField<StringFormField>(nameof(Mutatie.FactuurNummer));
        public QueryablePickerFormField Relatie => GetQueryablePickerFormField(nameof(Mutatie.RelatieId));
        public IntFormField TermijnInDagen => GetTypedFormField<IntFormField>(nameof(Mutatie.TermijnInDagen));

        /// <summary>
        /// Has a setter because InitializeForm replaces the whole field with one built by
        /// FormFieldHelper, stored under the same property name.
        /// </summary>
        public PickerFormField InclusiefExclusiefBtw
        {
            get => GetPickerFormField(nameof(Mutatie.InclusiefExclusiefBtw));
            set => SetFormField(value, nameof(Mutatie.InclusiefExclusiefBtw));
        }

        public MutatieFacturenForm(IMvxLanguageBinder textSource) : base(textSource)
        {
        }

        protected override void InitializeForm(IMvxLanguageBinder textSource)
        {
            base.InitializeForm(textSource);

            Relatie.Validators = new List<FormFieldValidator<Models.View.IPickerItem>> { FormFieldValidator.NotNullValidator<Models.View.IPickerItem>() };

            FactuurNummer.Validators = new List<FormFieldValidator<string>>
            {
                FormFieldValidator.MaxStringLengthValidator(BaseMutatieForm.MaxLengthFactuurNummer),
                FormFieldValidator.EmptyStringValidator()
            };

            TermijnInDagen.Validators = new List<FormFieldValidator<int?>>
            {
                FormFieldValidator.MaxNullableIntValidator(FactuurForm.MaxValueBetalingsTemrijn),
                FormFieldValidator.NotNullValidator<int?>()
            };

            // Replacing the field discards the previous instance, so its validator must be
            // assigned afterwards. The options sort by display text, because GetEnumSortOrder has
            // no fixed order for this enum.
            InclusiefExclusiefBtw = FormFieldHelper.EnumFormField(textSource.GetText("BedragInvoer"), SharedTextSource, Models.Enums.InclusiefExclusiefBtw.InclusiefBtw);
            InclusiefExclusiefBtw.Validators = new List<FormFieldValidator<Models.View.IPickerItem>> { FormFieldValidator.NotNullValidator<Models.View.IPickerItem>() };
        }

        public override void UpdateModel(Mutatie model)
        {
            base.UpdateModel(model);
            // Expects FormValue to be an EnumPickerItem<InclusiefExclusiefBtw>, as the field built
            // in InitializeForm supplies; any other value makes the cast null and this line throw.
            model.InclusiefExclusiefBtw = (InclusiefExclusiefBtw.FormValue as EnumPickerItem<InclusiefExclusiefBtw>).EnumValue;
        }
    }
}
