/*
 * Extends the base mutatie form with a required tegenrekening picker, labelled from the form's
 * text resource and filled with MutatieGrootboekTegenrekeningen items.
 */
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Models;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.Forms.Mutaties
{
    public class MutatieFactuurBetalingenForm : BaseMutatieForm
    {
        /// <summary>
        /// Bound to GrootboekTegenrekeningId, separate from the base GrootboekRekening field bound
        /// to GrootboekRekeningId.
        /// </summary>
        public QueryablePickerFormField Tegenrekening => GetQueryablePickerFormField(nameof(Mutatie.GrootboekTegenrekeningId));

        public MutatieFactuurBetalingenForm(IMvxLanguageBinder textSource) : base(textSource)
        {
        }

        protected override void InitializeForm(IMvxLanguageBinder textSource)
        {
            base.InitializeForm(textSource);
            Tegenrekening.Label = textSource.GetText("Tegenrekening");
            Tegenrekening.Validators = new System.Collections.Generic.List<FormFieldValidator<Models.View.IPickerItem>> { FormFieldValidator.NotNullValidator<Models.View.IPickerItem>() };
            Tegenrekening.PickerItemType = PickerItemType.MutatieGrootboekTegenrekeningen;
        }
    }
}
