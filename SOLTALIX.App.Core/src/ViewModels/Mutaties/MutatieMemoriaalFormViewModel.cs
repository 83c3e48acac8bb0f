/*
 * Drives the form for entering a new memorial booking, on top of the same base view model as the
 * invoice form. The relation picker is the only field this view model wires up, and it has no
 * change handler. VAT is always treated as inclusive, and ProcessNextMutatieData adds only the
 * relation to what the base fills in. Totals are recomputed synchronously from the booking lines.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Mutaties;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Dto;
using MvvmCross.Commands;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.Mutaties
{
    public class MutatieMemoriaalFormViewModel
        : MutatieBaseFormViewModel, MvvmCross.ViewModels.IMvxViewModel<MutatieMemoriaalFormViewModel.Parameter>
    {
        private readonly IMutatiePresentation _presentation;
        private readonly IGrootboekService _grootboekService;
        private readonly IPickerItemService _pickerItemService;
        private MutatieMemoriaalForm _form;
        
        public MutatieMemoriaalForm Form
        {
            get => _form;
            // SetProperty raises change notification, so replacing the form updates its bindings.
            set => SetProperty(ref _form,  value);
        }
        
        public override MvvmCross.Localization.IMvxLanguageBinder TextSource => new TextProviders.EbLanguageBinder("SOLTALIX.App", "Mutaties");
        protected override bool CanAskForUserFeedback => true;

        protected override string AnalyticsEventForm => AnalyticsEvents.Mutaties.Form;
        
        protected override BaseMutatieForm BaseForm => Form;

        protected override Form GetForm()
        {
            return Form;
        }

        /// <summary>
        /// Fixed to true, as this form has no inclusive/exclusive choice; anything reading
        /// IsInclusiefBtw gets inclusive.
        /// </summary>
        protected override bool IsInclusiefBtw => true;

        public MutatieMemoriaalFormViewModel(
            IMutatiePresentation presentation,
            IMutatiesService service,
            ILogService logService,
            IGrootboekService grootboekService,
            IPickerItemService pickerItemService,
            IUserService userService) :
            base(userService, presentation, service, grootboekService, pickerItemService) 
        {
            _presentation = presentation;
            _grootboekService = grootboekService;
            _pickerItemService = pickerItemService;
            // The line collection starts empty here, so it is non-null before initialization and
            // any total calculation.
            MutatieRegels = new MvxObservableCollection<MutatieRegel>();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

        }

        public void Prepare(Parameter parameter)
        {
            // Building the form first is possible here because InitializeForm reads neither the
            // kind nor the callback.
            InitializeForm();
            OnCompletionAction = parameter.OnCompletionAction;
            MutatieSoort = parameter.Soort;
            FormMode = FormMode.Create;
            Mutatie = new Mutatie
            {
                Soort = MutatieSoort,
            };
        }

        protected override Task<(bool success, Mutatie result)> SaveEdit()
        {
            // Only create mode is supported; saving an edit throws NotImplementedException.
            throw new NotImplementedException("Mutaties bewerken is nog niet geimplementeerd");
        }

        public void InitializeForm()
        {
            Form = new MutatieMemoriaalForm(TextSource);
            Form.Relatie.QueryPickerItemsFunc = SearchRelaties;
            // The add button in the relation picker is enabled only with create permission on
            // relations.
            Form.Relatie.AddItemAllowed = PermissionChecker.HasPermission(PermissionKey.Relaties, PermissionType.Create);
            Form.Relatie.AddItemAction = OpenAddRelatieViewModel;
            Form.Relatie.PickerItemType = Constants.Enums.PickerItemType.Relaties;
            InitializeBaseFormFields();
        }

        public override void ProcessNextMutatieData(NextMutatieDataDto nextData)
        {
            // Apart from the base fields, only the relation is prefilled; there is no term,
            // invoice number or VAT mode on this form.
            base.ProcessNextMutatieData(nextData);

            // Setting Relatie
            if (nextData.RelatieId.HasValue)
            {
                Form.Relatie.FormValue = new PickerItem
                {
                    Id = nextData.RelatieId.ToString(),
                    DisplayName = nextData.RelatieNaam.ToString(),
                };
            }
        }

        private async Task<IEnumerable<IPickerItem>> SearchRelaties(string query)
        {
            var result = await _pickerItemService.SearchPickerItems(Constants.Enums.PickerItemType.Relaties, query);
            if (result.Success) { return result.Result; }

            // A failed search shows the error and yields an empty list instead of throwing.
            ShowErrorResultIfUnsuccessful(result);
            return new List<IPickerItem>();
        }

        private async Task OpenAddRelatieViewModel()
        {
            await PickerItemConfig.OpenAddRelatieViewModel( async (relatie,isLid) =>
            {
                if (relatie != null)
                {
                    // When a relation was created, pops the navigation back to this form and
                    // selects it with its company name; a null result changes nothing.
                    await NavigationService.ChangePresentation(new MvxPopPresentationHint(typeof(MutatieMemoriaalFormViewModel), false));

                    Form.Relatie.FormValue = new PickerItem
                    {
                        Id = relatie.Id.ToString(),
                        DisplayName = relatie.Bedrijf
                    };
                }
            });
        }

        protected override Task UpdateMutatieTotal()
        {
            // The total passes false as the inclusive flag, while the total rows use
            // IsInclusiefBtw, which is always true here.
            Mutatie.TotaalBedrag = _presentation.GetMutatieTotal(MutatieRegels, Mutatie.Soort, false);
            Mutatie.TotalsRows = _presentation.GetMutatieTotaalRegels(MutatieRegels, IsInclusiefBtw, MutatieSoort);
            // The notification is not awaited; the method finishes synchronously and returns a
            // completed task.
            RaisePropertyChanged(nameof(Mutatie));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Navigation argument for Prepare, holding the completion callback and the booking kind.
        /// </summary>
        public class Parameter
        {
            public Action<Mutatie> OnCompletionAction { get; set; }
            public MutatieSoort Soort { get; set; }
        }
    }
}
