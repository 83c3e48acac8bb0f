/*
 * Drives the screen for creating, editing or duplicating an invoice (Factuur). It builds three
 * forms (main, incasso, boekhoud) plus a direct-mail toggle, then loads them from a cached Factuur
 * or from "next" defaults. MvvmCross calls Prepare first, which sets the mode and builds every
 * field. Initialize then loads settings, lookups and the invoice and wires change handlers. The
 * invoice lines live in FactuurRegels, where each add, edit, delete or reorder renumbers Volgorde
 * and recalculates totals through the presentation service. Saving runs PrepareSave, which
 * validates and copies form values into Factuur, then SaveCreate or SaveEdit, then
 * OnSaveCompleted, which closes the screen and calls the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.Service;
using SOLTALIX.App.Core.Models.Validation;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Microsoft.CSharp.RuntimeBinder;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using Acr.UserDialogs;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Core.ViewModels.Utility;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.BaseTypes;

namespace SOLTALIX.App.Core.ViewModels.Facturen
{
    public class FactuurFormViewModel : BaseFormViewModel<Factuur>, IMvxViewModel<FactuurFormViewModel.Parameter>
    {
        /// <summary>
        /// Set in Prepare. Its FormMode and FactuurId select the load path in Initialize, and its
        /// OnCompletionAction receives the saved invoice.
        /// </summary>
        private FactuurFormViewModel.Parameter _parameter;
        private readonly IPickerItemService _pickerItemService;
        private readonly IUserService _userService;
        private readonly IFacturenService _facturenService;
        private readonly IRelatieService _relatieService;
        private readonly IBtwCodesService _btwCodesService;
        private readonly IStandaardFacturenService _standaardFacturenService;
        private readonly ISnackbar _snackbar;
        private readonly IEenhedenService _eenhedenService;
        /// <summary>
        /// Backs HasMultipleDebiteurenRekeningen, which GetFactuurSettings sets from a search of
        /// the debiteuren accounts.
        /// </summary>
        private bool _hasMultipleDebiteurenRekeningen;
        private readonly IFacturenPresentation _facturenPresentation;
        private readonly IValidationService _validationService;
        private readonly IPreferences _preferences;
        private FactuurSettings _factuurSettings;
        /// <summary>
        /// Kenmerk returned by GetNextData. OnRelatieChanged falls back to it when the chosen
        /// relatie has no SEPA machtiging id.
        /// </summary>
        private string _nextMachtigingsKenmerk;
        /// <summary>
        /// Betalingstermijn returned by GetNextData. It is the fallback when a relatie has no own
        /// term, and it also affects BetalingsTermijnVisible.
        /// </summary>
        private int? _nextBetalingsTermijn;
        private IList<BtwCode> _btwCodes;
        /// <summary>
        /// Hidden picker field used only to choose a standaard factuur. It belongs to no form, so
        /// it is never validated or tracked, and its value is cleared after each use.
        /// </summary>
        private QueryablePickerFormField _standaardFactuurFormField;
        /// <summary>
        /// Set when the user adds a line by hand. From then on, choosing a standaard factuur is
        /// refused, so its lines cannot replace the manual ones.
        /// </summary>
        private bool _didManuallyAddFactuurRegel;
        private IList<Eenheid> _eenheden;
        private bool _advancedModeEnabled;
        /// <summary>
        /// True when the selected relatie has its own payment term. That hides the term field
        /// outside advanced mode.
        /// </summary>
        private bool _relatieHasBetalingsTermijn;
        /// <summary>
        /// Ids of stored lines changed or renumbered during an edit, passed to Update in SaveEdit.
        /// Only nonzero ids are recorded, and only in edit mode.
        /// </summary>
        private List<int> _editedFactuurRegelIds;
        /// <summary>
        /// Ids of removed lines, passed to Update in SaveEdit together with the edited ids.
        /// </summary>
        private List<int> _deletedFactuurRegelIds;
        private MvxObservableCollection<ProductDienstRegel> _factuurRegels;
        /// <summary>
        /// Address handed to OnCompletionAction for direct mailing. It prefers the relatie's
        /// EmailFacturen over Email.
        /// </summary>
        private string _relatieEmailAddress;
        private bool _hasEmailFactuurSjablonen;

        public override IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", "Facturen");
        public string Title { get; set; }

        public bool IsInDuplicateMode => FormMode == FormMode.Duplicate;
        public FactuurForm Form { get; protected set; }

        public IMvxAsyncCommand SelectStandaardFactuurCommand { get; set; }
        public IMvxAsyncCommand AddFactuurRegelCommand { get; set; }
        public IMvxAsyncCommand<ProductDienstRegel> RegelSelectedCommand { get; set; }

        public Factuur Factuur { get; private set; }

        public FactuurIncassoGegevensForm IncassoGegevensForm { get; private set; }

        public BoekhoudGegevensForm BoekhoudGegevensForm { get; private set; }

        public bool HasBoekhoudModule { get; private set; }

        public bool BtwPlichtig { get; private set; }

        /// <summary>
        /// Compares the selected picker id with the enum value formatted as a decimal string, the
        /// same format used when the selection is set elsewhere in this class.
        /// </summary>
        public bool IsInclusiefBtw => Form.InclusiefExclusiefBtw.FormValue?.Id == ((int)InclusiefExclusiefBtw.InclusiefBtw).ToString("D");

        public bool HasMultipleDebiteurenRekeningen
        {
            get => _hasMultipleDebiteurenRekeningen;
            private set => SetProperty(ref _hasMultipleDebiteurenRekeningen, value);
        }

        /// <summary>
        /// True when at least one email factuur sjabloon exists. The setter also refreshes
        /// ShowVerzendwijze, which depends on it.
        /// </summary>
        public bool HasEmailFactuurSjablonen
        {
            get => _hasEmailFactuurSjablonen;
            set
            {
                SetProperty(ref _hasEmailFactuurSjablonen, value);
                RaisePropertyChanged(nameof(ShowVerzendwijze));
            }
        }

        /// <summary>
        /// Each assignment stores the choice in preferences and sends an analytics event, even when
        /// the value is unchanged. SetAdvancedMode writes the field directly to avoid both side
        /// effects.
        /// </summary>
        public bool AdvancedModeEnabled
        {
            get => _advancedModeEnabled;

            set
            {
                SetProperty(ref _advancedModeEnabled, value);
                RaiseAdvancedModeRelatedPropertyChanged();
                _preferences.Set("Factureren.AdvancedEnabled", value);
                AnalyticsService.TrackEvent(AnalyticsEvents.Facturen.MeerOptiesChanged, new Dictionary<string, string>
                {
                    { "Aan", $"{value}" }
                });
            }
        }

        public MvxObservableCollection<ProductDienstRegel> FactuurRegels
        {
            get => _factuurRegels;
            set => SetProperty(ref _factuurRegels, value);
        }

        /// <summary>
        /// Defaults to UpdateFactuurRegelVolgorde, so any code that reorders the lines can renumber
        /// them and mark them edited.
        /// </summary>
        public Action DidChangeFactuurRegelsOrder { get; set; }

        public bool InclusiefExclusiefBtwVisible => AdvancedModeEnabled && BtwPlichtig;

        /// <summary>
        /// Shown only in advanced mode with a boekhoud module. In edit mode, an invoice that
        /// already has a Verwerkt value does not show it.
        /// </summary>
        public bool VerwerkenInBoekhoudingVisible =>
            AdvancedModeEnabled && HasBoekhoudModule && (!IsInEditMode || !Factuur.Verwerkt.HasValue);

        /// <summary>
        /// Always shown in advanced mode. Otherwise it shows only when neither the relatie nor the
        /// next-data defaults supplied a term, because then the required field has no value yet.
        /// </summary>
        public bool BetalingsTermijnVisible => AdvancedModeEnabled ||
                                               (!_relatieHasBetalingsTermijn && !_nextBetalingsTermijn.HasValue);

        public bool HasStandaardFacturen => _factuurSettings.HasStandaardFacturen;

        public bool ShowVerzendwijze => AdvancedModeEnabled || HasEmailFactuurSjablonen;

        protected override Forms.Form[] FormsForTracking => GetFormsForTracking();
        public FormField<bool> DirectMailenFormField { get; set; }
        protected override string AnalyticsEventForm => AnalyticsEvents.Facturen.Form;
        /// <summary>
        /// No feedback prompt when the invoice will be mailed straight after saving.
        /// </summary>
        protected override bool CanAskForUserFeedback => !DirectMailenFormField.FormValue;

        /// <summary>
        /// Only wires dependencies and commands. All form fields are built later, in Prepare.
        /// </summary>
        public FactuurFormViewModel(
            IPickerItemService pickerItemService,
            IUserService userService,
            IFacturenService facturenService,
            IRelatieService relatieService,
            IBtwCodesService btwCodesService,
            IStandaardFacturenService standaardFacturenService,
            ISnackbar snackbar,
            IEenhedenService eenhedenService,
            IFacturenPresentation facturenPresentation,
            IValidationService validationService,
            IPreferences preferences)
        {
            _pickerItemService = pickerItemService;
            _userService = userService;
            _facturenService = facturenService;
            _relatieService = relatieService;
            _btwCodesService = btwCodesService;
            _standaardFacturenService = standaardFacturenService;
            _snackbar = snackbar;
            _eenhedenService = eenhedenService;
            _facturenPresentation = facturenPresentation;
            _validationService = validationService;
            _preferences = preferences;

            AddFactuurRegelCommand = new MvxAsyncCommand(async () => await AddFactuurRegel());
            RegelSelectedCommand =
                new MvxAsyncCommand<ProductDienstRegel>(FactuurRegelSelected);
            SelectStandaardFactuurCommand = new MvxAsyncCommand(async () => await SelectStandaardFactuur());
            // Read into the backing field rather than through the property, so construction
            // neither rewrites the preference nor logs an analytics event.
            _advancedModeEnabled = preferences.Get("Factureren.AdvancedEnabled", false);
            // Reordering in the view renumbers Volgorde through this delegate.
            DidChangeFactuurRegelsOrder = UpdateFactuurRegelVolgorde;
        }

        /// <summary>
        /// Must run before Initialize, because Initialize and every handler read Form, the other
        /// forms and the two id lists created here.
        /// </summary>
        public void Prepare(Parameter parameter)
        {
            _parameter = parameter;
            FormMode = _parameter.FormMode;
            // Module and BTW flags come from the current administratie and decide which fields and
            // defaults apply.
            HasBoekhoudModule = _userService.LoggedInUser.CurrentAdministratie.HasBoekhoudModule;
            BtwPlichtig = _userService.LoggedInUser.CurrentAdministratie.IsBtwPlichtig;
            _editedFactuurRegelIds = new List<int>();
            _deletedFactuurRegelIds = new List<int>();
            FactuurRegels = new MvxObservableCollection<ProductDienstRegel>();

            CreateForm();
            // Needs DirectMailenFormField, which CreateForm creates. Edit mode always starts
            // unchecked. Otherwise the last choice stored by OnSaveCompleted is restored.
            DirectMailenFormField.FormValue = !IsInEditMode && _preferences.Get("EmailFactuurNaOpslaan", false);
            SetTitle();
        }

        /// <summary>
        /// Loads lookups in parallel, then takes one of two paths. Edit and duplicate load the
        /// cached Factuur into the forms and lines. Create applies the next-data defaults. Both
        /// paths end by attaching the BTW handler that recalculates totals.
        /// </summary>
        public override async Task Initialize()
        {
            // These five loads run at the same time. GetFactuurSettings also fills the debiteuren
            // account on BoekhoudGegevensForm, which Prepare has already created.
            await Task.WhenAll(
                Form.FactuurSjabloon.RefreshPickerItems(false),
                GetFactuurSettings(),
                GetBtwCodes(),
                GetEenheden(),
                UpdateHasEmailFactuurSjablonen());

            if (IsInEditMode || IsInDuplicateMode)
            {
                // FactuurId must be set for edit and duplicate modes, since .Value is read without
                // a check.
                ServiceResult<Factuur> facturenServiceResult =
                    await _facturenPresentation.GetFromCache(_parameter.FactuurId.Value);
                // On a failed load the method returns early, so no Relatie handler and no BTW
                // recalculation handler get attached.
                if (!facturenServiceResult.Success)
                {
                    ShowErrorResultIfUnsuccessful(facturenServiceResult);
                    return;
                }

                Factuur = facturenServiceResult.Result;
                Form.UpdateForm(Factuur);

                if (Factuur.IncassoGegevens != null)
                {
                    IncassoGegevensForm.UpdateForm(Factuur.IncassoGegevens);
                }

                // Done only for the mail address. The relatie-based defaults in OnRelatieChanged
                // are not applied to an existing invoice.
                Relatie relatie = await GetRelatie(Factuur.RelatieId);
                if (relatie != null)
                {
                    SetRelatieMailAddress(relatie);
                }

                // Do this after updating the form otherwise it will override properties.
                Form.Relatie.OnValueChanged = async () => await OnRelatieChanged();

                // Do this after updating the form otherwise it will override settings based on relatie.
                _factuurRegels.AddRange(Factuur.FactuurRegels.OrderBy(r => r.Volgorde ?? string.Empty));

                if (IsInEditMode)
                {
                    // Existing invoices open in advanced mode so that fields hidden in basic mode,
                    // like the number, are visible.
                    SetAdvancedMode(true);
                }

                await UpdateFactuurTotals();

                if (IsInDuplicateMode)
                {
                    // Runs after the lines are loaded, because it resets their ids to zero.
                    await InitializeDuplicate();
                }
            }
            else
            {
                Factuur = new Factuur();
                // Do this after updating the form otherwise it will override properties.
                Form.Relatie.OnValueChanged = async () => await OnRelatieChanged();
                await GetNextData();
            }

            // Do this after computed values based on old value are updated.
            SetInclusiefExclusiefBtwChangedEvent();
        }

        /// <summary>
        /// Opens the line form for a new line. The callback appends the result through
        /// AddFactuurRegelToList. The current incl/excl setting and invoice date go along so the
        /// line form can work with them.
        /// </summary>
        private Task AddFactuurRegel()
        {
            int limiet = _factuurSettings.FactuurItemLimit;
            // When the line count equals the limit from the settings, an alert replaces the
            // navigation and a completed task is returned.
            if (FactuurRegels?.Count == limiet)
            {
                UserDialogs.Alert(TextSource.GetText("FactuurRegelLimit"));
                return Task.CompletedTask;
            }
            var parameter = new FactuurRegelFormViewModel.Parameter
            {
                OnCompletionAction = async factuurRegel => await AddFactuurRegelToList(factuurRegel),
                FactuurInclusiefBtwSetting = Form.GetCurrentInclusiefExclusiefBtwSetting(BtwPlichtig),
                FactuurDatum = Form.Datum.FormValue.Value
            };
            return Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<FactuurRegelFormViewModel, FactuurRegelFormViewModel.Parameter>(parameter);
        }

        /// <summary>
        /// Every property whose value depends on AdvancedModeEnabled must be raised here, or its
        /// binding keeps showing the old visibility.
        /// </summary>
        private void RaiseAdvancedModeRelatedPropertyChanged()
        {
            RaisePropertyChanged(nameof(InclusiefExclusiefBtwVisible));
            RaisePropertyChanged(nameof(VerwerkenInBoekhoudingVisible));
            RaisePropertyChanged(nameof(BetalingsTermijnVisible));
            RaisePropertyChanged(nameof(ShowVerzendwijze));
        }

        /// <summary>
        /// Opens the line form for an existing line. Saving there only records the id and refreshes
        /// totals, because the line object itself is edited in place. Deleting goes through
        /// RemoveFactuurRegel.
        /// </summary>
        private async Task FactuurRegelSelected(ProductDienstRegel factuurRegel)
        {
            var parameter = new FactuurRegelFormViewModel.Parameter
            {
                FactuurRegel = factuurRegel,
                OnCompletionAction = async (regel) => await OnFactuurRegelUpdated(regel.Id),
                OnDeleteAction = async () => await RemoveFactuurRegel(factuurRegel),
                FactuurInclusiefBtwSetting = Form.GetCurrentInclusiefExclusiefBtwSetting(BtwPlichtig),
                FactuurDatum = Form.Datum.FormValue.Value
            };
            await NavigationService.Navigate<FactuurRegelFormViewModel, FactuurRegelFormViewModel.Parameter>(parameter);
        }

        /// <summary>
        /// A null result, from a line form closed without saving, changes nothing. Otherwise the
        /// line is numbered by its position: with three lines already present, the new one gets
        /// Volgorde "4".
        /// </summary>
        public async Task AddFactuurRegelToList(ProductDienstRegel factuurRegel)
        {
            if (factuurRegel == null)
            {
                return;
            }

            FactuurRegels.Add(factuurRegel);
            _didManuallyAddFactuurRegel = true;

            int index = FactuurRegels.IndexOf(factuurRegel);
            factuurRegel.Volgorde = $"{index + 1}";

            await UpdateFactuurTotals();
            // Scrolls the new line into view when the view has supplied the command.
            ScrollToBottomCommand?.Execute();
        }

        private async Task OnFactuurRegelUpdated(int factuurRegelId)
        {
            // Id 0 is skipped, and so is create or duplicate mode, since Update only needs the ids
            // of stored lines. The Contains check keeps each id listed once.
            if (factuurRegelId != 0 && IsInEditMode && !_editedFactuurRegelIds.Contains(factuurRegelId))
            {
                _editedFactuurRegelIds.Add(factuurRegelId);
            }

            await UpdateFactuurTotals();
        }

        /// <summary>
        /// Moves the line's id from the edited list to the deleted list so it is not both, then
        /// renumbers the rest. Removing the second of three leaves Volgorde "1" and "2".
        /// </summary>
        private async Task RemoveFactuurRegel(ProductDienstRegel factuurRegel)
        {
            FactuurRegels.Remove(factuurRegel);
            _deletedFactuurRegelIds.Add(factuurRegel.Id);
            if (_editedFactuurRegelIds.Contains(factuurRegel.Id))
            {
                _editedFactuurRegelIds.Remove(factuurRegel.Id);
            }
            UpdateFactuurRegelVolgorde();
            await UpdateFactuurTotals();
        }


        /// <summary>
        /// Totals are computed by the presentation service from the current incl/excl choice and
        /// all lines. On failure the error is shown and the previous totals stay.
        /// </summary>
        private async Task UpdateFactuurTotals()
        {
            var inclusiefExclusiefBtw = Form.GetCurrentInclusiefExclusiefBtwSetting(BtwPlichtig);
            ServiceResult<FactuurTotalsResult> calculationResult =
                await _facturenPresentation.CalculateFactuurTotals(inclusiefExclusiefBtw, FactuurRegels);
            if (!calculationResult.Success)
            {
                ShowErrorResultIfUnsuccessful(calculationResult);
                return;
            }

            FactuurTotalsResult totals = calculationResult.Result;
            // Creates a Factuur if none exists yet, so a recalculation that runs before Initialize
            // assigns one still has somewhere to store its totals.
            Factuur ??= new Factuur();
            Factuur.TotalsRows = totals.TotalsRows;
            Factuur.BedragExclusief = totals.TotaalExclusiefBtw;
            Factuur.BedragInclusief = totals.TotaalInclusiefBtw;

            // Raising Factuur refreshes every binding on its totals fields.
            await RaisePropertyChanged(nameof(Factuur));
        }

        /// <summary>
        /// Replaces the handler from CreateForm, which only raised IsInclusiefBtw, with one that
        /// also recalculates totals. OnStandaardFactuurSelected detaches and reattaches it around
        /// its own updates.
        /// </summary>
        private void SetInclusiefExclusiefBtwChangedEvent()
        {
            Form.InclusiefExclusiefBtw.OnValueChanged = async () =>
            {
                await UpdateFactuurTotals();
                await RaisePropertyChanged(nameof(IsInclusiefBtw));
            };
        }

        /// <summary>
        /// Changes the mode without storing a preference or logging an event, for mode switches the
        /// code makes by itself.
        /// </summary>
        private void SetAdvancedMode(bool enabled)
        {
            _advancedModeEnabled = enabled;
            RaisePropertyChanged(nameof(AdvancedModeEnabled));
            RaiseAdvancedModeRelatedPropertyChanged();
        }

        /// <summary>
        /// Renumbers all lines from 1 in their current order. In edit mode every stored line is
        /// also marked edited, so the new order is saved even for lines whose content did not
        /// change.
        /// </summary>
        private void UpdateFactuurRegelVolgorde()
        {
            for (var i = 0; i < FactuurRegels.Count; i++)
            {
                var regel = FactuurRegels[i];
                regel.Volgorde = $"{i + 1}";
                if (regel.Id != 0 && IsInEditMode && !_editedFactuurRegelIds.Contains(regel.Id))
                {
                    _editedFactuurRegelIds.Add(regel.Id);
                }
            }
        }

        /// <summary>
        /// Validates in a fixed order and stops at the first form that fails, turning on live
        /// validation and scrolling to its first error. Incasso and boekhoud data are checked only
        /// when their switches are on. Only after all checks pass are the form values copied into
        /// Factuur.
        /// </summary>
        protected override async Task<bool> PrepareSave()
        {
            // Spaces are stripped before validation, so the number's length check runs on the
            // stored value.
            RemoveSpacesFactuurNummer();
            if (!await Form.Validate())
            {
                SwitchToAdvancedModeIfErrors();
                Form.SetLiveValidation(true);
                ScrollToFirstError();
                return false;
            }

            // Incasso errors do not switch modes, unlike the other two failing branches.
            if (Form.Incasseren.FormValue && !await IncassoGegevensForm.Validate())
            {
                IncassoGegevensForm.SetLiveValidation(true);
                ScrollToFirstErrorIncasso();
                return false;
            }

            // The boekhoud fields appear only in advanced mode, so it is turned on to make the
            // errors visible.
            if (Form.VerwerkenInBoekhouding.FormValue && !await BoekhoudGegevensForm.Validate())
            {
                if (!AdvancedModeEnabled)
                {
                    SetAdvancedMode(true);
                }

                BoekhoudGegevensForm.SetLiveValidation(true);
                ScrollToFirstErrorBoekhoudGegevens();
                return false;
            }

            Form.UpdateFactuur(Factuur, BtwPlichtig, HasBoekhoudModule);
            // Both sub-objects are always non-null after this step, but they are filled only when
            // the matching switch is on.
            Factuur.IncassoGegevens ??= new FactuurIncassoGegevens();
            Factuur.BoekhoudGegevens ??= new FactuurBoekhoudGegevens();
            if (Factuur.Incasseren)
            {
                IncassoGegevensForm.UpdateIncassoGegevens(Factuur.IncassoGegevens);
            }

            if (Factuur.VerwerkenInBoekhouding)
            {
                BoekhoudGegevensForm.UpdateBoekhoudGegevens(Factuur.BoekhoudGegevens);
            }

            // A copy, so later changes to the observable collection do not alter the list being
            // saved.
            Factuur.FactuurRegels = FactuurRegels.ToList();

            return true;
        }

        protected override async Task<(bool success, Factuur result)> SaveCreate()
        {
            ServiceResult<Factuur> createResult = await _facturenPresentation.Create(Factuur);
            if (createResult.Success)
            {
                return (true, createResult.Result);
            }

            ShowErrorResultIfUnsuccessful(createResult);
            return (false, null);
        }

        /// <summary>
        /// Sends the invoice with the ids of edited and deleted lines. A failure shows its error
        /// and returns no result.
        /// </summary>
        protected override async Task<(bool success, Factuur result)> SaveEdit()
        {
            ServiceResult<Factuur> serviceResult = await _facturenPresentation.Update(Factuur, _editedFactuurRegelIds, 
                _deletedFactuurRegelIds);
            if (serviceResult.Success)
            {
                return (true, serviceResult.Result);
            }

            ShowErrorResultIfUnsuccessful(serviceResult);
            return (false, null);
        }

        /// <summary>
        /// The direct-mail choice is remembered only for new invoices, matching Prepare, which
        /// never restores it in edit mode. The screen closes before the callback runs, and the
        /// callback gets the saved invoice, the flag and the relatie's address.
        /// </summary>
        protected override async Task OnSaveCompleted(Factuur factuur)
        {
            bool directMailen = DirectMailenFormField.FormValue;
            if (!IsInEditMode)
            {
                _preferences.Set("EmailFactuurNaOpslaan", directMailen);
            }
            await NavigationService.Close(this);
            _parameter?.OnCompletionAction?.Invoke(factuur, directMailen, _relatieEmailAddress);
        }

        /// <summary>
        /// Routes a server validation error to the most specific place. Errors on FactuurRegels get
        /// a dedicated alert. Errors on other named properties, except Emailen, go to the matching
        /// field. When no property is named, the property is Emailen, or no field matches, the raw
        /// message is shown as an alert.
        /// </summary>
        protected override void HandleSaveValidationException(EbValidationException ex)
        {
            if (ex.PropertyName != null && ex.PropertyName != nameof(Factuur.Emailen))
            {
                if (ex.PropertyName == nameof(Factuur.FactuurRegels))
                {
                    UserDialogs.Alert(TextSource.GetText("RequiredValidatorProductDienst"));
                    return;
                }

                // Returns false when no field has this property name, which falls through to the
                // alert.
                if (Form.AddFieldValidationError(ex.PropertyName, ex.Message))
                {
                    SwitchToAdvancedModeIfErrors();
                    Form.SetLiveValidation(true);
                    ScrollToFirstError();
                    return;
                }
            }

            UserDialogs.Alert(ex.Message);
        }

        /// <summary>
        /// The direct-mail toggle belongs to no form, so it is wrapped in a new Form each time
        /// FormsForTracking is read, to be tracked with the other three.
        /// </summary>
        private Forms.Form[] GetFormsForTracking()
        {
            Forms.Form directMailenForm = new Forms.Form();
            directMailenForm.Add("DirectMailen", DirectMailenFormField);
            
            return new[] { Form, IncassoGegevensForm, BoekhoudGegevensForm, directMailenForm };
        }


        #region Form Fields 

        /// <summary>
        /// Switches to advanced mode only if an invalid field is one that basic mode hides. Errors
        /// in visible fields leave the mode as it is.
        /// </summary>
        private void SwitchToAdvancedModeIfErrors()
        {
            if (!AdvancedModeEnabled)
            {
                var hiddenInNonAdvancedModeKeys = new List<string> { nameof(FactuurForm.Nummer), nameof(FactuurForm.Kenmerk), nameof(FactuurForm.BetalingstermijnDagen) };
                if (Form.Any(v => !v.Value.Valid && hiddenInNonAdvancedModeKeys.Contains(v.Key)))
                {
                    SetAdvancedMode(true);
                }
            }
        }

        private void ScrollToFirstErrorIncasso()
        {
            // When every field is valid, FirstOrDefault returns a default pair whose Value is
            // null, so nothing scrolls.
            var invalidFormField = IncassoGegevensForm.FirstOrDefault(x => !x.Value.Valid).Value;
            if (invalidFormField != null)
            {
                ScrollToCommand?.Execute(invalidFormField);
            }
        }

        private void ScrollToFirstErrorBoekhoudGegevens()
        {
            var invalidFormField = BoekhoudGegevensForm.FirstOrDefault(x => !x.Value.Valid).Value;
            if (invalidFormField != null)
            {
                ScrollToCommand?.Execute(invalidFormField);
            }
        }

        /// <summary>
        /// Supplies the sjabloon picker. On failure it shows the error and returns an empty list,
        /// so the picker stays usable.
        /// </summary>
        private async Task<IEnumerable<IPickerItem>> GetFactuurSjablonen(bool forceRefresh)
        {
            ServiceResult<IList<PickerItem>> serviceResult = await _pickerItemService.GetPickerItems(PickerItemType.FactuurSjablonen, forceRefresh);
            if (serviceResult.Success)
            {
                return serviceResult.Result;
            }

            ShowErrorResultIfUnsuccessful(serviceResult);
            return new List<IPickerItem>();
        }

        /// <summary>
        /// Fills a new invoice with the server's suggested values. Each value is applied only if
        /// present, so form defaults remain for the missing ones. The two fallbacks are also kept
        /// in fields for OnRelatieChanged.
        /// </summary>
        private async Task GetNextData()
        {
            (string nextFactuurNummer, int? nextRelatie, int? factuurSjabloonId, int? nextBetalingstermijn, 
                    string nextKenmerk) = await _facturenService.GetNextData();

            _nextMachtigingsKenmerk = nextKenmerk;
            _nextBetalingsTermijn = nextBetalingstermijn;

            if (!string.IsNullOrEmpty(_nextMachtigingsKenmerk))
            {
                IncassoGegevensForm.MachtigingKenmerk.FormValue = _nextMachtigingsKenmerk;
            }

            if (_nextBetalingsTermijn.HasValue)
            {
                Form.BetalingstermijnDagen.FormValue = _nextBetalingsTermijn.Value;
            }

            if (!string.IsNullOrEmpty(nextFactuurNummer))
            {
                Form.Nummer.FormValue = nextFactuurNummer;
            }

            if (factuurSjabloonId.HasValue)
            {
                Form.FactuurSjabloon.SetSelectedById(factuurSjabloonId.ToString(), true);
            }

            if (nextRelatie.HasValue)
            {
                // Only the id is known here, so DisplayName stays empty. OnRelatieChanged uses
                // that empty name to know it must fill the name and extra info from the relatie.
                Form.Relatie.FormValue = new PickerItem {Id = nextRelatie.ToString()};
            }

            // The last used incl/excl choice is restored only for BTW-plichtig administraties.
            // Otherwise exclusief is always chosen.
            if (_preferences.Get("LastOfferteOrFactuurInclusiefBtw", false) && BtwPlichtig)
            {
                Form.InclusiefExclusiefBtw.SetSelectedById(((int)InclusiefExclusiefBtw.InclusiefBtw).ToString("D"), true);
            }
            else
            {
                Form.InclusiefExclusiefBtw.SetSelectedById(((int)InclusiefExclusiefBtw.ExclusiefBtw).ToString("D"), true);
            }

            await RaisePropertyChanged(nameof(IsInclusiefBtw));
            IncassoGegevensForm.OmschrijvingRegel1.FormValue = "Factuur: [FACTUUR]";
            // New invoices are processed in the books by default when the module exists.
            Form.VerwerkenInBoekhouding.FormValue = HasBoekhoudModule;
        }

        /// <summary>
        /// Opens a searchable picker on the hidden standaard factuur field. The choice then comes
        /// back through that field's OnValueChanged handler, OnStandaardFactuurSelected.
        /// </summary>
        private async Task SelectStandaardFactuur()
        {
            // We don't want to forward the Form.InclusiefExclusiefSelection since it may
            // have been changed by the user and it doesn't indicate whether the factuur regels are
            // inclusief or exclusief btw.
            var parameter = new SearchablePickerViewModel.ViewModelParameter
            {
                PickerFormField = _standaardFactuurFormField,
                Title = _standaardFactuurFormField.Label
            };
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<SearchablePickerViewModel, SearchablePickerViewModel.ViewModelParameter>(parameter);
        }

        /// <summary>
        /// Applies a chosen standaard factuur. It copies its sjabloon, its incl/excl setting and
        /// its lines, recalculates once, then clears the field. The early null return also covers
        /// that clearing.
        /// </summary>
        private async Task OnStandaardFactuurSelected()
        {
            if (_standaardFactuurFormField.FormValue == null)
            {
                return;
            }

            // Refused after manual lines were added, since copying would replace FactuurRegels.
            // The selection is cleared and a snackbar explains why.
            if (_didManuallyAddFactuurRegel)
            {
                _snackbar.ShowSnackbar(TextSource.GetText("DidSelectStandaardFactuurAfterRegelAdded"), SnackbarDuration.Long);
                _standaardFactuurFormField.FormValue = null;
                return;
            }

            // A non-numeric id is ignored, and the field is not cleared in that case.
            if (int.TryParse(_standaardFactuurFormField.FormValue.Id, out var id))
            {
                // Make sure we don't immediately try to recalculate factuur totals when updating inclusief btw value. We need to copy factuur regels first.
                Form.InclusiefExclusiefBtw.OnValueChanged = null;

                ServiceResult<StandaardFactuur> standaardFactuurResult = await _standaardFacturenService.GetDetails(id);
                if (!standaardFactuurResult.Success)
                {
                    ShowErrorResultIfUnsuccessful(standaardFactuurResult);
                    return;
                }

                StandaardFactuur standaardFactuur = standaardFactuurResult.Result;

                Form.FactuurSjabloon.SetSelectedById(standaardFactuur.FactuurSjabloonId.ToString(), true);
                // The standaard factuur's own setting is used, since it tells whether its lines
                // are inclusief or exclusief BTW.
                Form.InclusiefExclusiefBtw.SetSelectedById(((int)standaardFactuur.InclusiefExclusiefBtw).ToString("D"), true);
                await RaisePropertyChanged(nameof(IsInclusiefBtw));
                
                CopyStandaardFactuurFactuurRegels(standaardFactuur.FactuurRegels);
                
                await UpdateFactuurTotals();
                _standaardFactuurFormField.FormValue = null;
                // Restored last so later user changes to incl/excl trigger recalculation again.
                SetInclusiefExclusiefBtwChangedEvent();
            }
        }

        /// <summary>
        /// Swaps in a new collection through the property setter, so bindings see the new list.
        /// Then the lines are renumbered from 1.
        /// </summary>
        private void CopyStandaardFactuurFactuurRegels(IList<ProductDienstRegel> factuurRegels)
        {
            FactuurRegels = new MvxObservableCollection<ProductDienstRegel>(factuurRegels);
            UpdateFactuurRegelVolgorde();
        }

        /// <summary>
        /// Forces a refresh. A failed call counts as "no sjablonen" without showing an error.
        /// </summary>
        private async Task UpdateHasEmailFactuurSjablonen()
        {
            ServiceResult<IList<PickerItem>> serviceResult =
                await _pickerItemService.GetPickerItems(PickerItemType.EmailFactuurSjablonen, true);

            HasEmailFactuurSjablonen = serviceResult.Success && serviceResult.Result.Count > 0;
        }

        /// <summary>
        /// After a failure _factuurSettings stays unset and the debiteuren account is not searched.
        /// Otherwise an empty-query search lists all accounts.
        /// </summary>
        private async Task GetFactuurSettings()
        {
            var factuurSetttingsResult = await _facturenService.GetFactuurSettings();
            if (!factuurSetttingsResult.Success)
            {
                ShowErrorResultIfUnsuccessful(factuurSetttingsResult);
                return;
            }
            _factuurSettings = factuurSetttingsResult.Result;

            await RaisePropertyChanged(nameof(HasStandaardFacturen));

            IEnumerable<IPickerItem> debiteurenRekenigenSearchResult = await SearchDebiteurenRekeningen(string.Empty);
            // True unless exactly one account is found, so zero results also count as multiple.
            // The first result, or null when there is none, is preselected.
            HasMultipleDebiteurenRekeningen = debiteurenRekenigenSearchResult.Count() != 1;
            BoekhoudGegevensForm.DebiteurenRekening.FormValue = debiteurenRekenigenSearchResult.FirstOrDefault();
        }

        private async Task GetBtwCodes()
        {
            var btwCodesResult = await _btwCodesService.GetVerkoopBtwCodes(false);
            if (btwCodesResult.Success)
            {
                _btwCodes = btwCodesResult.Result;
            }
            else
            {
                ShowErrorResultIfUnsuccessful(btwCodesResult);
            }
        }

        private async Task GetEenheden()
        {
            var eenhedenResult = await _eenhedenService.GetEenheden(false);
            if (eenhedenResult.Success)
            {
                _eenheden = eenhedenResult.Result;
            }
            else
            {
                ShowErrorResultIfUnsuccessful(eenhedenResult);
            }
        }

        /// <summary>
        /// Runs when the relatie picker changes. A missing or non-numeric id, or a relatie that
        /// cannot be loaded, ends it without changes. Otherwise it fills in the picker's name and
        /// extra info when they are missing, then sets the payment term and the incasso fields from
        /// the relatie.
        /// </summary>
        private async Task OnRelatieChanged()
        {
            if (!int.TryParse(Form.Relatie.FormValue?.Id, out var relatieId))
            {
                return;
            }

            Relatie relatie = await GetRelatie(relatieId);
            if (relatie == null)
            {
                return;
            }

            // An empty name means the item carries only an id, as the one built by GetNextData
            // does. Items picked from search already have their details.
            if (string.IsNullOrEmpty(Form.Relatie.FormValue.DisplayName))
            {
                Form.Relatie.FormValue.DisplayName = relatie.Bedrijf;
                if (Form.Relatie.FormValue is PickerItem derelatie)
                {
                    derelatie.ExtraInfoValues = new List<PickerItemExtraInfoValue>
                    {
                        new PickerItemExtraInfoValue
                        {
                            Index = 0,
                            Value = relatie.Code,
                            PropertyName = nameof(Relatie.Code)
                        },
                        new PickerItemExtraInfoValue
                        {
                            Index = 1,
                            Value = relatie.Adres,
                            PropertyName = nameof(Relatie.Adres)
                        },
                        new PickerItemExtraInfoValue
                        {
                            Index = 2,
                            Value = $"{((relatie.Postcode ?? string.Empty) + " " + (relatie.Plaats ?? string.Empty)).Trim()}",
                            PropertyName = $"{nameof(Relatie.Postcode)}.{nameof(Relatie.Plaats)}"
                        }
                    }.Where(i => !string.IsNullOrWhiteSpace(i.Value)).ToList();
                }
            }

            SetRelatieMailAddress(relatie);

            // Update properties so that OnPropertyChanged is raised
            await Form.Relatie.RaisePropertyChanged(nameof(Form.Relatie.FormValue));

            // The relatie's own term wins. If it has none, the next-data term is used, which may
            // also be null.
            Form.BetalingstermijnDagen.FormValue = relatie.BetalingstermijnDagen ?? _nextBetalingsTermijn;

            // The IBAN is copied only when the relatie has a SEPA machtiging. Otherwise it is
            // cleared.
            IncassoGegevensForm.Iban.FormValue = relatie.HasSepaMachtiging ? relatie.Iban : null;
            IncassoGegevensForm.Naam.FormValue = relatie.Bedrijf;
            IncassoGegevensForm.Plaats.FormValue = relatie.Plaats;

            // The relatie's machtiging soort is used only when it has a machtiging and a soort.
            // Otherwise Eenmalig is used.
            IncassoGegevensForm.MachtigingSoort.SetSelectedById(
                relatie.HasSepaMachtiging && relatie.SepaMachtigingSoort.HasValue
                    ? ((int)relatie.SepaMachtigingSoort.Value).ToString("D")
                    : ((int)SepaMachtigingSoort.Eenmalig).ToString("D"), true);
            IncassoGegevensForm.MachtigingDatumOndertekening.FormValue = relatie.HasSepaMachtiging
                ? relatie.SepaMachtigingDatumOndertekening
                : DateTime.Now;
            IncassoGegevensForm.MachtigingKenmerk.FormValue =
                relatie.HasSepaMachtiging && !string.IsNullOrEmpty(relatie.SepaMachtigingId)
                    ? relatie.SepaMachtigingId
                    : _nextMachtigingsKenmerk;

            _relatieHasBetalingsTermijn = relatie.BetalingstermijnDagen.HasValue;
            await RaisePropertyChanged(nameof(BetalingsTermijnVisible));
        }

        /// <summary>
        /// When EmailFacturen is empty, Email is used even if it is also empty.
        /// </summary>
        private void SetRelatieMailAddress(Relatie relatie)
        {
            _relatieEmailAddress = !string.IsNullOrEmpty(relatie.EmailFacturen) ? relatie.EmailFacturen : relatie.Email;
        }

        /// <summary>
        /// Reads the local copy first and calls the service only when that copy is missing or
        /// incomplete. A failed call returns null without showing an error.
        /// </summary>
        private async Task<Relatie> GetRelatie(int relatieId)
        {
            Relatie relatie = _relatieService.GetItemByIdFromStorage(relatieId);
            if (relatie == null || !relatie.HasCompleteDetails)
            {
                ServiceResult<Relatie> getResult = await _relatieService.GetDetails(relatieId);
                if (!getResult.Success)
                {
                    return null;
                }

                relatie = getResult.Result;
            }

            return relatie;
        }

        private async Task<IEnumerable<IPickerItem>> SearchRelaties(string query)
        {
            ServiceResult<IList<PickerItem>> serviceResult =
                await _pickerItemService.SearchPickerItems(PickerItemType.Relaties, query);
            if (serviceResult.Success)
            {
                return serviceResult.Result;
            }

            ShowErrorResultIfUnsuccessful(serviceResult);
            return new List<IPickerItem>();
        }

        private async Task<IEnumerable<IPickerItem>> SearchDebiteurenRekeningen(string query)
        {
            ServiceResult<IList<PickerItem>> serviceResult =
                await _pickerItemService.SearchPickerItems(PickerItemType.GrootboekDebiteurenRekeningen, query);
            if (serviceResult.Success)
            {
                return serviceResult.Result;
            }

            ShowErrorResultIfUnsuccessful(serviceResult);
            return new List<IPickerItem>();
        }

        private async Task<IEnumerable<IPickerItem>> SearchStandaardFacturen(string query)
        {
            ServiceResult<IList<PickerItem>> serviceResult =
                await _pickerItemService.SearchPickerItems(PickerItemType.StandaardFacturen, query);
            if (serviceResult.Success)
            {
                return serviceResult.Result;
            }

            ShowErrorResultIfUnsuccessful(serviceResult);
            return new List<IPickerItem>();
        }

        private async Task<ValidationResult> ValidateIban(string iban, CancellationToken cancellationToken)
        {
            ServiceResult<IbanValidationResult> validationResult =
                await _validationService.ValidateIban(iban, cancellationToken);
            // A failed service call counts as an invalid IBAN rather than an error.
            return validationResult.Success ? validationResult.Result : ValidationResult.FromBool(false);
        }

        /// <summary>
        /// After a new relatie is added, navigation pops back to this form and the new relatie is
        /// selected with its id and name.
        /// </summary>
        private async Task OpenAddRelatieViewModel()
        {
            await PickerItemConfig.OpenAddRelatieViewModel(async (relatie, isLid) =>
            {
                if (relatie != null)
                {
                    await NavigationService.ChangePresentation(new MvxPopPresentationHint(typeof(FactuurFormViewModel)));
                    Form.Relatie.FormValue = new PickerItem { Id = relatie.Id.ToString(), DisplayName = relatie.Bedrijf };
                }
            });
        }

        /// <summary>
        /// Turns the loaded copy into a new invoice. It gets a fresh number and today's date, its
        /// Verwerkt state is cleared, and its own id and every line id become 0. Boekhouding stays
        /// on only if the original was processed and the module exists.
        /// </summary>
        private async Task InitializeDuplicate()
        {
            await GetNextFactuurNummer();
            Form.Datum.FormValue = DateTime.Today.Date;
            Form.VerwerkenInBoekhouding.FormValue = Factuur.Verwerkt != null && HasBoekhoudModule;
            Factuur.Verwerkt = null;
            Factuur.Id = 0;

            foreach (ProductDienstRegel factuurRegel in FactuurRegels)
            {
                factuurRegel.Id = 0;
            }
        }

        /// <summary>
        /// Reuses GetNextData and keeps only the invoice number, so the copy keeps its relatie,
        /// sjabloon and terms.
        /// </summary>
        private async Task GetNextFactuurNummer()
        {
            (string nextFactuurNummer, _, _, _, _) = await _facturenService.GetNextData();

            if (!string.IsNullOrEmpty(nextFactuurNummer))
            {
                Form.Nummer.FormValue = nextFactuurNummer;
            }

        }

        /// <summary>
        /// Any mode other than Edit or Duplicate gets the create title.
        /// </summary>
        private void SetTitle()
        {
            string title;
            switch (FormMode)
            {
                case FormMode.Create:
                    title = TextSource.GetText("AddTitle");
                    break;

                case FormMode.Edit:
                    title = TextSource.GetText("EditTitle");
                    break;

                case FormMode.Duplicate:
                    title = TextSource.GetText("DuplicateTitle");
                    break;

                default:
                    title = TextSource.GetText("AddTitle");
                    break;
            }

            Title = title;
        }

        /// <summary>
        /// Builds every field of the three forms, the direct-mail toggle and the hidden standaard
        /// factuur field. The PropertyName values are the keys that AddFieldValidationError matches
        /// against server error property names.
        /// </summary>
        private void CreateForm()
        {
            DirectMailenFormField = new FormField<bool>
            {
                PropertyName = nameof(DirectMailenFormField),
                Label = TextSource.GetText("DirectMailen"),
            };
            
            Form = new FactuurForm();
            Form.Relatie = new QueryablePickerFormField
            {
                PropertyName = nameof(Factuur.RelatieId),
                ValidationPropertyName = nameof(Factuur.RelatieId),
                Label = TextSource.GetText("RelatieNaam"),
                Validators = new List<FormFieldValidator<IPickerItem>> { FormFieldValidator.NotNullValidator<IPickerItem>() },
                QueryPickerItemsFunc = SearchRelaties,
                AddItemAllowed = PermissionChecker.HasPermission(PermissionKey.Relaties, PermissionType.Create),
                AddItemAction = OpenAddRelatieViewModel,
                PickerItemType = PickerItemType.Relaties
            };
            
            // Starts as inclusief, but GetNextData, the loaded invoice or a standaard factuur
            // overwrite this choice.
            Form.InclusiefExclusiefBtw = FormFieldHelper.EnumFormField("Deze factuur is", SharedTextSource,
                InclusiefExclusiefBtw.InclusiefBtw);
            // Until Initialize replaces it, this handler only updates IsInclusiefBtw and does not
            // recalculate.
            Form.InclusiefExclusiefBtw.OnValueChanged = () => RaisePropertyChanged(nameof(IsInclusiefBtw));
            
            Form.Nummer = new StringFormField
            {
                PropertyName = "FactuurNummer",
                Label = TextSource.GetText("FactuurNummer"),
                OnFieldUnfocused = RemoveSpacesFactuurNummer,
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.EmptyStringValidator(),
                    FormFieldValidator.MaxStringLengthValidator(FactuurForm.FactuurNummerMaxLength)
                }
            };
            Form.Datum = new DateFormField
            {
                PropertyName = "FactuurDatum",
                Label = TextSource.GetText("FactuurDatum"),
                FormValue = DateTime.Today.Date,
                Validators = new List<FormFieldValidator<DateTime?>>
                {
                    FormFieldValidator.NotNullValidator<DateTime?>(),
                    FormFieldValidator.MinimumDateValidator(ValidationConstants.MinimumDate),
                    FormFieldValidator.MaximumDateValidator(ValidationConstants.MaximumDate)
                }
            };
            Form.Kenmerk = new StringFormField
            {
                PropertyName = nameof(Factuur.Kenmerk),
                Label = TextSource.GetText("Kenmerk")
            };
            // Required and kept within the FactuurForm min and max, which is why
            // SwitchToAdvancedModeIfErrors treats it as a field that basic mode may hide.
            Form.BetalingstermijnDagen = new IntFormField
            {
                PropertyName = "BetalingsTermijn",
                Label = TextSource.GetText("BetalingsTermijn"),
                Validators = new List<FormFieldValidator<int?>>
                {
                    FormFieldValidator.NotNullValidator<int?>(),
                    FormFieldValidator.MaxNullableIntValidator(FactuurForm.MaxValueBetalingsTemrijn),
                    FormFieldValidator.MinNullableIntValidator(FactuurForm.MinValueBetalingsTermijn)
                }
            };
            Form.FactuurTekst = new StringFormField
            {
                PropertyName = nameof(Factuur.FactuurTekst),
                Label = TextSource.GetText("FactuurTekst"),
                Placeholder = TextSource.GetText("FactuurTekstPlaceholder"),
                Validators = new List<FormFieldValidator<string>>
                    { FormFieldValidator.MaxStringLengthValidator(FactuurForm.MaxLengthFactuurTekst) }
            };
            Form.FactuurSjabloon = new PickerFormField
            {
                PropertyName = nameof(Factuur.FactuurSjabloonId),
                ValidationPropertyName = nameof(Factuur.FactuurSjabloonId),
                Label = "Sjabloon",
                Validators = new List<FormFieldValidator<IPickerItem>> { FormFieldValidator.NotNullValidator<IPickerItem>() },
                PickerItemType = PickerItemType.FactuurSjablonen,
                Refreshable = true, 
                RefreshPickerItemsFunc = async forceRefresh =>
                {
                    return await GetFactuurSjablonen(forceRefresh);
                }
            };
            Form.Incasseren = new FormField<bool>
            {
                PropertyName = nameof(Factuur.Incasseren), 
                Label = TextSource.GetText("Incasseren"),
                DefaultValue = false
            };
            Form.Printen = new FormField<bool>
            {
                PropertyName = nameof(Factuur.Printen), 
                Label = TextSource.GetText("Printen"),
                DefaultValue = false
            };
            Form.Emailen = new FormField<bool>
            {
                PropertyName = nameof(Factuur.Emailen),
                Label = TextSource.GetText("Emailen"),
                DefaultValue = false
            };
            Form.VerwerkenInBoekhouding = new FormField<bool>
            {
                PropertyName = nameof(Factuur.VerwerkenInBoekhouding), 
                Label = TextSource.GetText("VerwerkenInBoekhouding"), 
                DefaultValue = false
            };

            IncassoGegevensForm = new FactuurIncassoGegevensForm();
            IncassoGegevensForm.MachtigingSoort = FormFieldHelper.EnumFormField(TextSource.GetText("MachtigingSoort"),
                TextSource, SepaMachtigingSoort.Eenmalig, null, nameof(FactuurIncassoGegevens.MachtigingSoort));
            IncassoGegevensForm.MachtigingKenmerk = new StringFormField
            {
                PropertyName = nameof(FactuurIncassoGegevens.MachtigingKenmerk),
                Label = TextSource.GetText("MachtigingKenmerk"),
                Validators = new List<FormFieldValidator<string>> { FormFieldValidator.MaxStringLengthValidator(FactuurIncassoGegevensForm.MaxLengthKenmerk) }
            };
            IncassoGegevensForm.MachtigingDatumOndertekening = new DateFormField
            {
                PropertyName = "DatumOndertekening",
                Label = TextSource.GetText("DatumOndertekening"),
                FormValue = DateTime.Today.Date,
                Validators = new List<FormFieldValidator<DateTime?>>
                {
                    FormFieldValidator.NotNullValidator<DateTime?>(
                        ShouldValidateSepaOndertekeningsDatum),
                    FormFieldValidator.MinimumDateValidator(ValidationConstants.MinimumDate),
                    FormFieldValidator.MaximumDateValidator(ValidationConstants.MaximumDate)
                }
            };
            IncassoGegevensForm.Iban = new StringFormField
            {
                PropertyName = nameof(FactuurIncassoGegevens.Iban),
                Label = TextSource.GetText("Iban"),
                LiveValidation = true,
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.MaxStringLengthValidator(FactuurIncassoGegevensForm.IbanMaxLength),
                    FormFieldValidator.RemoteStringValidator(ValidateIban, 
                        TextSource.GetText("InvalidIbanError"))
                }
            };
            IncassoGegevensForm.Naam = new StringFormField
            {
                PropertyName = nameof(FactuurIncassoGegevens.Naam),
                Label = TextSource.GetText("Naam"),
                Validators = new List<FormFieldValidator<string>>
                    { FormFieldValidator.MaxStringLengthValidator(FactuurIncassoGegevensForm.NaamMaxLength) }
            };
            IncassoGegevensForm.Plaats = new StringFormField
            {
                PropertyName = nameof(FactuurIncassoGegevens.Plaats),
                Label = TextSource.GetText("Plaats"),
                Validators = new List<FormFieldValidator<string>>
                    { FormFieldValidator.MaxStringLengthValidator(FactuurIncassoGegevensForm.PlaatsMaxLength) }
            };
            IncassoGegevensForm.OmschrijvingRegel1 = new StringFormField
            {
                PropertyName = nameof(FactuurIncassoGegevens.OmschrijvingRegel1),
                Label = TextSource.GetText("OmschrijvingRegel1"),
                Validators = new List<FormFieldValidator<string>>
                    { FormFieldValidator.MaxStringLengthValidator(FactuurIncassoGegevensForm.MaxLengthOmschrijvingRegel) }
            };
            IncassoGegevensForm.OmschrijvingRegel2 = new StringFormField
            {
                PropertyName = nameof(FactuurIncassoGegevens.OmschrijvingRegel2),
                Label = TextSource.GetText("OmschrijvingRegel2"),
                Validators = new List<FormFieldValidator<string>>
                    { FormFieldValidator.MaxStringLengthValidator(FactuurIncassoGegevensForm.MaxLengthOmschrijvingRegel) }
            };
            IncassoGegevensForm.OmschrijvingRegel3 = new StringFormField
            {
                PropertyName = nameof(FactuurIncassoGegevens.OmschrijvingRegel3),
                Label = TextSource.GetText("OmschrijvingRegel3"),
                Validators = new List<FormFieldValidator<string>>
                    { FormFieldValidator.MaxStringLengthValidator(FactuurIncassoGegevensForm.MaxLengthOmschrijvingRegel) }
            };
            BoekhoudGegevensForm = new BoekhoudGegevensForm();
            BoekhoudGegevensForm.MutatieOmschrijving = new StringFormField
            {
                PropertyName = nameof(FactuurBoekhoudGegevens.MutatieOmschrijving),
                Label = TextSource.GetText("MutatieOmschrijving"),
                Validators = new List<FormFieldValidator<string>>
                    { FormFieldValidator.MaxStringLengthValidator(BoekhoudGegevensForm.MaxLengthMutatieOmschrijving) }
            };
            BoekhoudGegevensForm.DebiteurenRekening = new QueryablePickerFormField
            {
                PropertyName = nameof(FactuurBoekhoudGegevens.DebiteurenRekeningId),
                ValidationPropertyName = nameof(BoekhoudGegevensForm.DebiteurenRekening),
                Label = TextSource.GetText("DebiteurenRekening"),
                Validators = new List<FormFieldValidator<IPickerItem>> { FormFieldValidator.NotNullValidator<IPickerItem>() },
                QueryPickerItemsFunc = SearchDebiteurenRekeningen,
                PickerItemType = PickerItemType.GrootboekDebiteurenRekeningen
            };
            // Has no PropertyName and is not added to any form.
            _standaardFactuurFormField = new QueryablePickerFormField
            {
                QueryPickerItemsFunc = SearchStandaardFacturen,
                Label = TextSource.GetText("SelectStandaardFactuur"),
                PickerItemType = PickerItemType.StandaardFacturen,
                OnValueChanged = async () => await OnStandaardFactuurSelected()
            };
        }

        /// <summary>
        /// Public way to choose a standaard factuur by id without the search screen. It fills the
        /// same hidden field that the picker writes to, with a generated display name.
        /// </summary>
        public void SelectStandaardFactuur(int id)
        {
            _standaardFactuurFormField.FormValue = new PickerItem
            {
                Id = id.ToString(),
                DisplayName = $"StandaardFact_{id}"
            };
        }

        private void RemoveSpacesFactuurNummer()
        {
            Form.Nummer.FormValue = Form.Nummer.FormValue?.Replace(" ", "");
        }

        /// <summary>
        /// Lets the signing-date validator require a value only when incasso is on.
        /// </summary>
        private bool ShouldValidateSepaOndertekeningsDatum()
        {
            return Form.Incasseren.FormValue;
        }

        protected override Forms.Form GetForm()
        {
            return Form;
        }
        #endregion

        /// <summary>
        /// FactuurId must be given for Edit and Duplicate modes. OnCompletionAction runs after a
        /// successful save.
        /// </summary>
        public class Parameter
        {
            public FactuurFormViewModel.OnSaveFactuurDelegate OnCompletionAction { get; set; }

            public int? FactuurId { get; set; }
            public FormMode FormMode { get; set; }
        }

        /// <summary>
        /// Receives the saved invoice, whether to mail it straight away and the relatie's preferred
        /// address, which may be null.
        /// </summary>
        public delegate void OnSaveFactuurDelegate(Factuur factuur, bool directMailen, string directMailenAanEmailAdres);
    }
}
