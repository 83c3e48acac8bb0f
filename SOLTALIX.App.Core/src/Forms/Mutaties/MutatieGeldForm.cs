/*
 * Adds an InclusiefExclusiefBtw picker defaulting to InclusiefBtw to the base mutatie form. Its
 * option texts come from a shared text resource. UpdateModel copies the chosen enum value back
 * onto the model.
 */
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.TextProviders;
using MvvmCross.Localization;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Forms.Mutaties
{
    public class MutatieGeldForm : BaseMutatieForm
    {
        public IMvxLanguageBinder SharedTextSource => new EbLanguageBinder("SOLTALIX.App", "Shared");

        public PickerFormField InclusiefExclusiefBtw
        {
            get => GetPickerFormField(nameof(Models.Mutatie.InclusiefExclusiefBtw));
            set => SetFormField(value, nameof(Models.Mutatie.InclusiefExclusiefBtw));
        }

        public MutatieGeldForm(IMvxLanguageBinder textSource) : base(textSource)
        {
        }

        protected override void InitializeForm(IMvxLanguageBinder textSource)
        {
            base.InitializeForm(textSource);
            // The field is replaced rather than configured, so the validator on the next line has
            // to follow this assignment.
            InclusiefExclusiefBtw = FormFieldHelper.EnumFormField(textSource.GetText("BedragInvoer"), SharedTextSource, Models.Enums.InclusiefExclusiefBtw.InclusiefBtw);
            InclusiefExclusiefBtw.Validators = new List<FormFieldValidator<Models.View.IPickerItem>> { FormFieldValidator.NotNullValidator<Models.View.IPickerItem>() };
        }

        public override void UpdateModel(Models.Mutatie model)
        {
            base.UpdateModel(model);
            // Runs after base.UpdateModel so the enum value from the selected EnumPickerItem is
            // what stays on the model; a FormValue of another type makes this throw.
            model.InclusiefExclusiefBtw = (InclusiefExclusiefBtw.FormValue as EnumPickerItem<Models.Enums.InclusiefExclusiefBtw>).EnumValue;
        }
    }
}
