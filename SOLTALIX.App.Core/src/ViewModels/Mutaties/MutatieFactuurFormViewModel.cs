/*
 * Drives the form for entering a new invoice booking of the kind passed in through Prepare, on top
 * of MutatieBaseFormViewModel. Prepare stores the completion callback and kind, creates an empty
 * Mutatie and then builds the form. Building the form wires the relation picker for searching and
 * adding relations, and hooks a change handler that copies the relation's payment term into the
 * form. Switching between VAT-inclusive and VAT-exclusive recalculates the VAT codes of the
 * booking lines through the presentation layer, then the totals. ProcessNextMutatieData prefills
 * relation, term, invoice number and VAT mode from the data for the next booking.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Mutaties;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Dto;
using MvvmCross.Presenters.Hints;

namespace SOLTALIX.App.Core.ViewModels.Mutaties
{
    public class MutatieFactuurFormViewModel :
        MutatieBaseFormViewModel,
        MvvmCross.ViewModels.IMvxViewModel<MutatieFactuurFormViewModel.Parameter>
    {
        private readonly IMutatiePresentation _presentation;
        private readonly IGrootboekService _grootboekService;
        private readonly IPickerItemService _pickerItemService;
        private readonly IBtwCodesService _btwCodesService;
        private readonly IRelatieService _relatieService;

        private double? _rekeningSaldo;
        
        protected override bool CanAskForUserFeedback => true;

        protected override string AnalyticsEventForm => AnalyticsEvents.Mutaties.Form;
        
        public override MvvmCross.Localization.IMvxLanguageBinder TextSource => new TextProviders.EbLanguageBinder("SOLTALIX.App", "Mutaties");
        
        public MutatieFacturenForm Form { get; set; }

        /// <summary>
        /// True only when the selected option's Id equals the decimal text of the InclusiefBtw enum
        /// member's integer value; with nothing selected the Id is null, so the booking counts as
        /// VAT-exclusive.
        /// </summary>
        protected override bool IsInclusiefBtw => Form.InclusiefExclusiefBtw.FormValue?.Id == ((int) InclusiefExclusiefBtw.InclusiefBtw).ToString("D");

        /// <summary>
        /// BaseForm and GetForm both hand the base class this same Form instance.
        /// </summary>
        protected override BaseMutatieForm BaseForm => Form;
        
        public double? RekeningSaldo
        {
            get => _rekeningSaldo;
            // SetProperty stores the value and raises change notification for the binding.
            private set => SetProperty(ref _rekeningSaldo, value);
        }

        protected override Form GetForm()
        {
            return Form;
        }

        public MutatieFactuurFormViewModel(
            IMutatiePresentation presentation,
            IMutatiesService service,
            IGrootboekService grootboekService,
            IPickerItemService pickerItemService,
            IUserService userService,
            IBtwCodesService btwCodesService,
            IRelatieService relatieService) :
            base(userService, presentation, service, grootboekService, pickerItemService)
        {
            _presentation = presentation;
            _grootboekService = grootboekService;
            _pickerItemService = pickerItemService;
            _btwCodesService = btwCodesService;
            _relatieService = relatieService;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }

        public void Prepare(Parameter parameter)
        {

            OnCompletionAction = parameter.OnCompletionAction;
            // The kind must be set before InitializeForm runs, because InitializeForm reads
            // MutatieSoort to decide whether the invoice-number validator is added.
            MutatieSoort = parameter.Soort;
            FormMode = FormMode.Create;
            Mutatie = new Mutatie
            {
                Soort = parameter.Soort,
            };

            InitializeForm();
        }

        protected override Task<bool> PrepareSave()
        {
            // Strips spaces before the base preparation runs, so the number it works with is clean
            // even when the field never lost focus.
            RemoveSpacesFactuurNummer();
            return base.PrepareSave(); 
        }

        protected override Task<(bool success, Mutatie result)> SaveEdit()
        {
            // Only create mode is supported; saving an edit throws NotImplementedException.
            throw new NotImplementedException("Mutaties bewerken is nog niet geimplementeerd");
        }

        public void InitializeForm()
        {
            // Each call creates a new form, so every picker handler and validator below is
            // attached to that new instance.
            Form = new MutatieFacturenForm(TextSource);
            
            Form.Relatie.QueryPickerItemsFunc = SearchRelaties;
            // The add button in the relation picker is enabled only when the user has create
            // permission on relations.
            Form.Relatie.AddItemAllowed = PermissionChecker.HasPermission(PermissionKey.Relaties, PermissionType.Create);
            Form.Relatie.AddItemAction = OpenAddRelatieViewModel;
            Form.Relatie.PickerItemType = Constants.Enums.PickerItemType.Relaties;
            Form.Relatie.OnValueChanged = async () => await OnRelatieChanged();
            Form.InclusiefExclusiefBtw.OnValueChanged = async () => await InclusiefExclusiefChanged();

            if (MutatieSoort == MutatieSoort.FactuurVerstuurd)
            {
                // Only sent invoices get the StringEndsWithNumber validator on the invoice number;
                // other kinds accept any value.
                Form.FactuurNummer.Validators.Add(FormFieldValidator.StringEndsWithNumber());
            }

            // On leaving the field, spaces are removed, for example "INV 12" becomes "INV12".
            Form.FactuurNummer.OnFieldUnfocused = RemoveSpacesFactuurNummer;

            InitializeBaseFormFields();
        }

        private async Task InclusiefExclusiefChanged()
        {
            // Received invoices use purchase VAT codes and every other kind uses sales codes. The
            // codes are recalculated before the totals, because the totals are derived from the
            // lines' VAT.
            var btwType = MutatieSoort == MutatieSoort.FactuurOntvangen ? BtwCodeType.Inkoop : BtwCodeType.Verkoop;
            await _presentation.CalculateBtwCode(MutatieRegels, btwType, IsInclusiefBtw);
            await UpdateMutatieTotal();
            await RaisePropertyChanged(nameof(IsInclusiefBtw));
        }

        public override void ProcessNextMutatieData(NextMutatieDataDto nextData)
        {
            // The base fields are filled first; the fields below then set values specific to this
            // form.
            base.ProcessNextMutatieData(nextData);

            // Setting Relatie
            if(nextData.RelatieId.HasValue)
            {
                Form.Relatie.FormValue = new PickerItem
                {
                    Id = nextData.RelatieId.ToString(),
                    DisplayName = nextData.RelatieNaam.ToString(),
                }; 
            }

            // Setting termijn
            if (nextData.Termijn.HasValue)
            {
                Form.TermijnInDagen.FormValue = nextData.Termijn;
            }

            // Setting Factuur nummer
            if (!string.IsNullOrEmpty(nextData.NextFactuur))
            {
                Form.FactuurNummer.FormValue = nextData.NextFactuur; 
            }

            // Setting IsInclusiefBtw
            if (nextData.IsInclusiefBtw == true && BtwPlichtig)
            {
                Form.InclusiefExclusiefBtw.SetSelectedById(((int) InclusiefExclusiefBtw.InclusiefBtw).ToString("D"));
            }
            else
            {
                Form.InclusiefExclusiefBtw.SetSelectedById(((int)InclusiefExclusiefBtw.ExclusiefBtw).ToString("D"));
            }
        }

        private async Task<IEnumerable<IPickerItem>> SearchRelaties(string query)
        {
            var result = await _pickerItemService.SearchPickerItems(Constants.Enums.PickerItemType.Relaties, query);
            if (result.Success) { return result.Result; }

            // A failed search reports the error and returns an empty list, so the picker shows no
            // results instead of failing.
            ShowErrorResultIfUnsuccessful(result);
            return new List<IPickerItem>();
        }

        private async Task OpenAddRelatieViewModel()
        {
            await PickerItemConfig.OpenAddRelatieViewModel(async (relatie, isLid) =>
            {
                if (relatie != null)
                {
                    // Runs only when a relation was actually created: pops the navigation back to
                    // this form, then selects the new relation with its company name as label.
                    await NavigationService.ChangePresentation(new MvxPopPresentationHint(typeof(MutatieFactuurFormViewModel), false));

                    Form.Relatie.FormValue = new PickerItem
                    {
                        Id = relatie.Id.ToString(),
                        DisplayName = relatie.Bedrijf
                    };
                }
            });
        }

        private async Task OnRelatieChanged()
        {
            //Get betalingstermijn in dagen
            var valid = int.TryParse(Form.Relatie.FormValue?.Id, out int id);
            // An empty, cleared or non-numeric picker Id ends the handler and leaves the term as
            // it was.
            if (!valid)
            {
                return;
            }
            
            var relatie = _relatieService.GetItemByIdFromStorage(id);
            // A cached relation is used only when it has complete details; otherwise details are
            // fetched, and a failed fetch leaves the term unchanged.
            if (relatie == null || !relatie.HasCompleteDetails)
            {
                var relatieDetailsResult = await _relatieService.GetDetails(id);
                if (!relatieDetailsResult.Success)
                {
                    return;
                }

                relatie = relatieDetailsResult.Result;
            }

            // The term is overwritten only when the relation has one, so an existing value
            // survives for relations without a term.
            if (relatie.BetalingstermijnDagen.HasValue)
            {
                Form.TermijnInDagen.FormValue = relatie.BetalingstermijnDagen;
            }
        }

        protected override async Task UpdateMutatieTotal()
        {
            // Total and total rows are both derived from the current lines and VAT mode;
            // properties on Mutatie change in place, so a change notification for Mutatie is
            // raised so bindings reread it.
            Mutatie.TotaalBedrag = _presentation.GetMutatieTotal(MutatieRegels, Mutatie.Soort, IsInclusiefBtw);
            Mutatie.TotalsRows = _presentation.GetMutatieTotaalRegels(MutatieRegels, IsInclusiefBtw, MutatieSoort);
            await RaisePropertyChanged(nameof(Mutatie));
        }

        private void RemoveSpacesFactuurNummer()
        {
            // A null value stays null thanks to the null-conditional call.
            Form.FactuurNummer.FormValue =  Form.FactuurNummer.FormValue?.Replace(" ", "");
        }
        /// <summary>
        /// Navigation argument for Prepare: the callback is stored for the base class and Soort
        /// selects the kind of booking.
        /// </summary>
        public class Parameter
        {
            public Action<Mutatie> OnCompletionAction { get; set; }
            public MutatieSoort Soort { get; set; }
        }
    }
}
