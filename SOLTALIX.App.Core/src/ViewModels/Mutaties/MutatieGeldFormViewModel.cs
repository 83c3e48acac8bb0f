/*
 * Sets up the entry form for a money transaction of the requested kind. Prepare stores the kind
 * and completion callback, creates a new Mutatie of that kind and then builds the form, which
 * hooks the VAT switch before the shared base fields are initialised. Follow-up data from the base
 * class selects inclusive or exclusive VAT. Each switch change recalculates the lines' VAT codes
 * through the presentation, then recomputes the total and total rows on the Mutatie and raises
 * change notifications.
 */
using System;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Forms.Mutaties;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.ViewModels.Mutaties
{
    /// <summary>
    /// View model for bank and cash entries; it has the inclusive/exclusive VAT switch but no
    /// relation, term or invoice number fields.
    /// </summary>
    public class MutatieGeldFormViewModel
        : MutatieBaseFormViewModel, MvvmCross.ViewModels.IMvxViewModel<MutatieGeldFormViewModel.Parameter>
    {
        private IMutatiePresentation _presentation;

        protected override BaseMutatieForm BaseForm => Form;

        protected override Forms.Form GetForm()
        {
            return Form;
        }

        public MutatieGeldForm Form { get; set; }
        public override MvvmCross.Localization.IMvxLanguageBinder TextSource => new TextProviders.EbLanguageBinder("SOLTALIX.App", "Mutaties");
        /// <summary>
        /// Inclusive only when the selected option's Id matches the InclusiefBtw enum value as a
        /// decimal string; no selection means exclusive.
        /// </summary>
        protected override bool IsInclusiefBtw => Form.InclusiefExclusiefBtw.FormValue?.Id == ((int)InclusiefExclusiefBtw.InclusiefBtw).ToString("D");

        public MutatieGeldFormViewModel(
            IMutatiePresentation presentation,
            IMutatiesService service,
            IGrootboekService grootboekService,
            IPickerItemService pickerItemService,
            IUserService userService) :
            base(userService, presentation, service, grootboekService, pickerItemService) 
        {
            _presentation = presentation;
        }

        public void Prepare(Parameter parameter)
        {
            // The kind is stored first because the new Mutatie below copies it into its own Soort.
            MutatieSoort = parameter.Soort;
            OnCompletionAction = parameter.OnCompletionAction;
            Mutatie = new Mutatie
            {
                Soort = MutatieSoort,
            };

            // The form is built last, once the kind and the Mutatie exist.
            CreateForm();
        }

        private void CreateForm()
        {
            Form = new MutatieGeldForm(TextSource);
            Form.InclusiefExclusiefBtw.OnValueChanged = async () => await InclusiefExclusiefChanged();

            InitializeBaseFormFields();
        }

        public override void ProcessNextMutatieData(NextMutatieDataDto nextData)
        {
            base.ProcessNextMutatieData(nextData);

            // Setting IsInclusiefBtw
            if (nextData.IsInclusiefBtw.Value && BtwPlichtig)
            {
                // Inclusive is chosen only when the follow-up data asks for it and the user is
                // VAT-liable; a user who is not liable always gets exclusive, whatever the data
                // says.
                Form.InclusiefExclusiefBtw.SetSelectedById(((int)InclusiefExclusiefBtw.InclusiefBtw).ToString("D"));
            }
            else
            {
                Form.InclusiefExclusiefBtw.SetSelectedById(((int)InclusiefExclusiefBtw.ExclusiefBtw).ToString("D"));
            }
        }

        private async Task InclusiefExclusiefChanged()
        {
            // Money spent and received invoices use purchase codes, everything else sales codes.
            var btwType = MutatieSoort == MutatieSoort.FactuurOntvangen || MutatieSoort == MutatieSoort.GeldUitgegeven ? BtwCodeType.Inkoop : BtwCodeType.Verkoop;
            // The lines' VAT codes are recalculated first so the following total reflects the new
            // mode.
            await _presentation.CalculateBtwCode(MutatieRegels, btwType, IsInclusiefBtw);
            await UpdateMutatieTotal();
            await RaisePropertyChanged(nameof(IsInclusiefBtw));
        }

        protected override async Task UpdateMutatieTotal()
        {
            // Mutatie.Soort and MutatieSoort hold the same kind here, because Prepare copies one
            // into the other.
            Mutatie.TotaalBedrag = _presentation.GetMutatieTotal(MutatieRegels, Mutatie.Soort, IsInclusiefBtw);
            Mutatie.TotalsRows = _presentation.GetMutatieTotaalRegels(MutatieRegels, IsInclusiefBtw, MutatieSoort);
            // The whole Mutatie is announced as changed so that bindings refresh both the total
            // and the total rows.
            await RaisePropertyChanged(nameof(Mutatie));
        }

        /// <summary>
        /// Passed through navigation into Prepare; Soort also decides whether the switch uses
        /// purchase or sales VAT codes.
        /// </summary>
        public class Parameter
        {
            public Action<Mutatie> OnCompletionAction { get; set; }
            public MutatieSoort Soort { get; set; }
        }
    }
}
