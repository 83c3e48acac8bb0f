/*
 * Records a payment of invoices, received or sent, by choosing open items instead of typing lines.
 * Prepare sets the kind, a new Mutatie and the form, and selects debtor items for received
 * payments and creditor items otherwise. Each chosen item gets its own required amount field,
 * prefilled with the outstanding amount, and TotalBedrag is the sum of those fields. On save, the
 * form and every amount field are validated, and then each item becomes one line on the selected
 * counter-account with no BTW. The shared open-item selection presentation is cleared both when
 * the form closes and after a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Mutaties;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Core.ViewModels.OpenPosten;
using MvvmCross.Commands;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using Mvx = MvvmCross.Mvx;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.TextProviders;

namespace SOLTALIX.App.Core.ViewModels.Mutaties
{
    /// <summary>
    /// Through IMvxViewModel&lt;Parameter&gt;, MvvmCross calls Prepare with the parameter before
    /// Initialize, so Form and MutatieSoort exist by the time Initialize runs.
    /// </summary>
    public class MutatieFactuurBetalingFormViewModel : MutatieBaseFormViewModel,
        IMvxViewModel<MutatieFactuurBetalingFormViewModel.Parameter>
    { 
        /// <summary>
        /// A separate reference is kept because the base class holds its own copy privately.
        /// </summary>
        private readonly IPickerItemService _pickerItemService;

        private bool _showTegenrekening;
        private MvxObservableCollection<OpenPostWithBedrag> _selectedOpenPosten;
        private double? _totalBedrag;
        private OpenPostType _openPostType;

        /// <summary>
        /// GetForm and BaseForm both return Form, so base validation, scrolling and model copying
        /// all act on this form.
        /// </summary>
        protected override Form GetForm() => Form;
        protected override BaseMutatieForm BaseForm => Form;
        /// <summary>
        /// Payment lines are passed on as amounts exclusive of BTW.
        /// </summary>
        protected override bool IsInclusiefBtw => false;

        /// <summary>
        /// Each read creates a new binder instance.
        /// </summary>
        public override IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", "Mutaties");

        public MutatieFactuurBetalingenForm Form { get; set; }
        public IMvxCommand AddOpenPostCommand { get; set; }
        public IMvxCommand<OpenPostWithBedrag> RemoveOpenPostCommand { get; set; }

        public MvxObservableCollection<OpenPostWithBedrag> SelectedOpenPosten
        {
            get => _selectedOpenPosten;
            set => SetProperty(ref _selectedOpenPosten, value);
        }

        public double? TotalBedrag
        {
            get => _totalBedrag;
            set => SetProperty(ref _totalBedrag, value);
        }

        public bool ShowTegenrekening
        {
            get => _showTegenrekening;
            set => SetProperty(ref _showTegenrekening, value);
        }

        public MutatieFactuurBetalingFormViewModel(
            IMutatiePresentation presentation, 
            IMutatiesService service,
            IGrootboekService grootboekService,
            IPickerItemService pickerItemService,
            IUserService userService)
                : base(userService, presentation, service, grootboekService, pickerItemService)
        {
            _pickerItemService = pickerItemService;

            AddOpenPostCommand = new MvxCommand(async () => await SelectOpenPost());
            RemoveOpenPostCommand = new MvxCommand<OpenPostWithBedrag>(RemoveOpenPost);

            SelectedOpenPosten = new MvxObservableCollection<OpenPostWithBedrag>();
        }

        public override async Task Initialize()
        {
            // The counter-account search runs before base.Initialize; exactly one result hides
            // that picker, and zero or several show it.
            var tegenrekeningen = await SearchTegenrekening(string.Empty);
            ShowTegenrekening = tegenrekeningen.Count() != 1;

            await base.Initialize();

            if (ShowTegenrekening == false)
            {
                var rekening = tegenrekeningen.FirstOrDefault();
                // Filled here because the user cannot pick from a hidden field.
                Form.Tegenrekening.FormValue = rekening;
            }
        }

        public void Prepare(Parameter parameter)
        {
            MutatieSoort = parameter.Soort;
            OnCompletionAction = parameter.OnCompletionAction;
            // Each Prepare starts a fresh Mutatie tagged with the kind, which the later searches
            // and labels read.
            Mutatie = new Mutatie { Soort = MutatieSoort };

            CreateForm();

            // FactuurbetalingOntvangen lists debtor items; every other kind, including
            // FactuurbetalingVerstuurd, lists creditor items.
            _openPostType = MutatieSoort == MutatieSoort.FactuurbetalingOntvangen
                ? OpenPostType.Debiteuren
                : OpenPostType.Crediteuren;
        }

        public void CreateForm()
        {
            Form = new MutatieFactuurBetalingenForm(TextSource);
            Form.Tegenrekening.QueryPickerItemsFunc = SearchTegenrekening;
            // Runs after Form is assigned, because the base wiring uses BaseForm, which returns
            // Form.
            InitializeBaseFormFields();
        }

        /// <summary>
        /// The total here is TotalBedrag, kept up to date by the open-item methods, so nothing
        /// happens when the base line commands ask for a recount.
        /// </summary>
        protected override Task UpdateMutatieTotal() 
            => Task.CompletedTask;
        
        protected override async Task<bool> PrepareSave()
        {
            var valid = await BaseForm.Validate();
            // `&=` does not short-circuit, so every amount field is validated and shows its error
            // even after an earlier field has failed.
            foreach (var openPost in SelectedOpenPosten)
                valid &= await openPost.BedragFormField.Validate();

            if (!valid)
            {
                BaseForm.SetLiveValidation(true);
                ScrollToFirstError();
                return false;
            }

            // The selected open items are turned into booking lines only after validation passes,
            // and before the lines are copied onto Mutatie.
            OpenPostenToMutatieRegels();

            BaseForm.UpdateModel(Mutatie);
            Mutatie.MutatieRegels = MutatieRegels.ToList();
            return true;
        }

        public override void ProcessNextMutatieData(Dto.NextMutatieDataDto nextData)
        {
            base.ProcessNextMutatieData(nextData);
            // Overrides any description with the fixed text "Betaling" once the base defaults are
            // applied.
            Form.Omschrijving.FormValue = "Betaling";
        }

        public override Task Close()
        {
            ClearOpenPostenPresentation();
            return base.Close();
        }

        protected override Task OnSaveCompleted(Mutatie mutatie)
        {
            ClearOpenPostenPresentation();
            return base.OnSaveCompleted(mutatie);
        }

        private void ClearOpenPostenPresentation()
        {
            // Resolved from the container on every call, not held in a field.
            Mvx.IoCProvider.Resolve<IOpenPostenSelectionPresentation>().ClearPresentation();
        }

        private async Task<IEnumerable<IPickerItem>> SearchTegenrekening(string query)
        {
            // Same pattern as the base account search, but for counter-accounts, and it returns an
            // empty list on failure.
            var serviceResult = await _pickerItemService.SearchMutatieGrootboekTegenRekeningen(MutatieSoort, query);

            if (serviceResult.Success)
                return serviceResult.Result;

            ShowErrorResultIfUnsuccessful(serviceResult);
            return new List<IPickerItem>();
        }

        /// <summary>
        /// Opens the open-item picker modally; OpenPostSelected is called for each item the user
        /// picks.
        /// </summary>
        private Task SelectOpenPost()
            => NavigationService.NavigateAsModal<OpenPostenSelectionViewModel, OpenPostenSelectionViewModel.Parameter>(
                new OpenPostenSelectionViewModel.Parameter
                {
                    OpenPostType = _openPostType,
                    SelectedOpenPostFunc = OpenPostSelected
                });

        private bool OpenPostSelected(OpenPost openPost)
        {
            // An item whose invoice number is already selected is refused with false and is not
            // added again.
            if (SelectedOpenPosten.Any(x => x.OpenPost.MutatieFactuurNummer == openPost.MutatieFactuurNummer))
                return false;

            var openPostWithBedrag = new OpenPostWithBedrag
            {
                Index = SelectedOpenPosten.Count(),
                BedragFormField = CreateBedragFormField(),
                OpenPost = openPost
            };

            openPostWithBedrag.BedragFormField.FormValue = openPost.OpenstaandBedrag;
            
            SelectedOpenPosten.Add(openPostWithBedrag);
            CalculateTotalBedrag();

            RaisePropertyChanged(nameof(TotalBedrag));
            // The collection is changed in place, so both properties are announced explicitly for
            // bindings that read them.
            RaisePropertyChanged(nameof(SelectedOpenPosten));
            return true;
        }

        private void RemoveOpenPost(OpenPostWithBedrag openPost)
        {
            // The remaining items keep their Index values, and those values later become the line
            // Index.
            SelectedOpenPosten.Remove(openPost);
            CalculateTotalBedrag();

            RaisePropertyChanged(nameof(TotalBedrag));
            RaisePropertyChanged(nameof(SelectedOpenPosten));
        }

        private void CalculateTotalBedrag()
        {
            // Null amounts are skipped by the nullable Sum; for example, 100, null and 25.5 give
            // 125.5, and no items give 0.
            TotalBedrag = SelectedOpenPosten.Sum(x => x.BedragFormField.FormValue);
        }

        private void OpenPostenToMutatieRegels()
        {
            // Clearing first keeps repeated save attempts from adding duplicate lines.
            MutatieRegels.Clear();
            foreach (var openPost in SelectedOpenPosten)
            {
                MutatieRegels.Add(new MutatieRegel
                {
                    Index = openPost.Index,
                    Bedrag = openPost.BedragFormField.FormValue.Value,
                    TegenrekeningId = int.Parse(Form.Tegenrekening.FormValue.Id),
                    Btw = 0,
                    BtwCode = "GEEN",
                    RelatieId = openPost.OpenPost.RelatieId,
                    Factuur = openPost.OpenPost.MutatieFactuurNummer
                });
            }
        }

        /// <summary>
        /// Each amount field needs a value; leaving the field recomputes TotalBedrag the same way
        /// CalculateTotalBedrag does, and the label follows the payment direction.
        /// </summary>
        private CurrencyFormField CreateBedragFormField() => new CurrencyFormField
        {
            Validators = new List<FormFieldValidator<double?>>
                {
                    FormFieldValidator.NotNullValidator<double?>()
                },
            OnFieldUnfocused = () =>
            {
                TotalBedrag = SelectedOpenPosten.Sum(x => x.BedragFormField.FormValue);
            },
            Label = MutatieSoort == MutatieSoort.FactuurbetalingOntvangen ? "Ontvangen bedrag" : "Verstuurd bedrag"
        };

        /// <summary>
        /// Passed by the caller on navigation and read once in Prepare.
        /// </summary>
        public class Parameter
        {
            public Action<Mutatie> OnCompletionAction { get; set; }

            public MutatieSoort Soort { get; set; }
        }
    }
}
