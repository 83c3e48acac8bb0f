/*
 * Drives the add/edit screen for one invoice or quotation line. Prepare stores the navigation
 * parameter and builds the form, and Initialize then loads settings, units, sales VAT codes and
 * cost centres before it either fills the form from an existing line or applies defaults
 * remembered in preferences. While the user edits, the exclusive and inclusive unit prices are
 * kept in step through the invoice service, and _lastChangedPrijsPerEenheid decides which price is
 * derived from the other. Picking a standard product copies its data into the fields. Saving
 * validates, can create a product, remembers defaults for the next line, hands the line to the
 * caller's callback and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.ViewModels.Facturen
{
    public class FactuurRegelFormViewModel : BaseViewModel<FactuurRegelFormViewModel.Parameter>
    {
        /// <summary>
        /// Holds nameof(PrijsPerEenheidIncl) or nameof(PrijsPerEenheidExcl) once a price field gets
        /// focus or is recalculated from, and stays null until then. It sets the direction of
        /// recalculation when the VAT code changes or the line is saved, and whether the product
        /// created on save treats the inclusive price as leading.
        /// </summary>
        private string _lastChangedPrijsPerEenheid;
        private IUserService _userService;
        private readonly IGrootboekService _grootboekService;
        private readonly IFacturenService _facturenService;
        private readonly IBtwCodesService _btwCodesService;
        private readonly IPreferences _preferences;
        private IPickerItemService _pickerItemService;
        private IEenhedenService _eenhedenService;
        private IKostenplaatsService _kostenplaatsService;
        private bool _useKostenplaatsen;
        private ISettingsService _settingsService;
        private IArtikelenService _artikelenService;
        /// <summary>
        /// Caller callbacks: save passes the finished line to the first one, and a confirmed delete
        /// invokes the second.
        /// </summary>
        private Action<ProductDienstRegel> _onCompletionAction;
        private Action _OnDeleteAction;
        /// <summary>
        /// Invoice-level inclusive/exclusive setting, read only in OnBtwPercentageChanged while no
        /// price has been touched yet.
        /// </summary>
        private InclusiefExclusiefBtw _factuurInclusiefBtwSetting;
        /// <summary>
        /// Invoice date. A VAT code whose Einddatum is on or before this date is left out of the
        /// active VAT picker items.
        /// </summary>
        private DateTime _factuurDatum;
        /// <summary>
        /// True when Prepare received an existing line. It picks the title and decides whether a
        /// delete toolbar item is added.
        /// </summary>
        private bool _edit;
        private bool _hasStandaardProducten;

        public bool VerenigingOfStichting => _userService.LoggedInUser.CurrentAdministratie.Soort ==
                                             AdministratieSoort.VerenigingOfStichting;

        public override IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", "Facturen");

        public string Title => !_edit ? TextSource.GetText("AddRegelTitle") : TextSource.GetText("EditRegelTitle");

        public FactuurRegelForm Form { get; protected set; }

        public IMvxAsyncCommand SaveCommand { get; }
        public IMvxAsyncCommand DeleteFactuurRegelCommand { get; private set; }

        public bool BtwPlichtig { get; private set; }

        public int ColumnSpanPrijsPerEenheidExcl { get; private set; }
        /// <summary>
        /// The line being edited. It is the caller's instance in edit mode. For a new line it is
        /// null after Prepare and becomes a fresh ProductDienstRegel at the end of Initialize. Save
        /// writes the form into it and passes this same reference to the callback.
        /// </summary>
        public ProductDienstRegel FactuurRegel { get; private set; }

        public bool UseKostenplaatsen
        {
            get => _useKostenplaatsen;
            private set => SetProperty(ref _useKostenplaatsen, value);
        }

        public bool HasStandaardProducten
        {
            get => _hasStandaardProducten;
            set => SetProperty(ref _hasStandaardProducten, value);
        }

        public bool IsOfferteRegel { get; private set; }

        /// <summary>
        /// Depends on a form field rather than on a property of this class, so it is raised by hand
        /// after Initialize and after every standard product change.
        /// </summary>
        public bool ShowSaveStandaardProduct =>
            PermissionChecker.HasPermission(PermissionKey.Artikelen, PermissionType.Create) &&
            Form.StandaardProduct.FormValue == null;

        /// <summary>
        /// Set from the view; both calls go through ?.Execute, so scrolling is skipped while it is
        /// unset.
        /// </summary>
        public IMvxCommand<IFormField> ScrollToCommand { get; set; }
        public IMvxCommand ScrollToBottomCommand { get; set; }

        public FactuurRegelFormViewModel(
            IUserService userService,
            IPickerItemService pickerItemService,
            IEenhedenService eenhedenService,
            IKostenplaatsService kostenplaatsService,
            ISettingsService settingsService,
            IArtikelenService artikelenService,
            IGrootboekService grootboekService,
            IFacturenService facturenService,
            IBtwCodesService btwCodesService,
            IPreferences preferences)
        {
            _userService = userService;
            _pickerItemService = pickerItemService;
            _eenhedenService = eenhedenService;
            _kostenplaatsService = kostenplaatsService;
            _settingsService = settingsService;
            _artikelenService = artikelenService;
            _grootboekService = grootboekService;
            _facturenService = facturenService;
            _btwCodesService = btwCodesService;
            _preferences = preferences;
            // Only the save command is built here; the delete command is built in
            // InitializeCommands.
            SaveCommand = new MvxAsyncCommand(SaveFactuurRegel);
        }

        public override void Prepare(Parameter parameter)
        {
            _onCompletionAction = parameter.OnCompletionAction;
            _OnDeleteAction = parameter.OnDeleteAction;
            _factuurInclusiefBtwSetting = parameter.FactuurInclusiefBtwSetting;
            FactuurRegel = parameter.FactuurRegel;
            _factuurDatum = parameter.FactuurDatum;

            // A null line means a new line is being added.
            _edit = FactuurRegel != null;

            BtwPlichtig = _userService.LoggedInUser.CurrentAdministratie.IsBtwPlichtig;
            // Fixed once in Prepare from the administration's VAT liability: 1 when liable,
            // otherwise 2.
            ColumnSpanPrijsPerEenheidExcl = BtwPlichtig ? 1 : 2;

            IsOfferteRegel = parameter.IsOfferteRegel;

            // The form has to exist before Initialize runs, because Initialize loads picker items
            // into its fields and fills them.
            CreateForm();

            base.Prepare();
        }

        public override async Task Initialize()
        {
            var administratieSettings = await _settingsService.GetAdministratieSettingsFromCache();
            // Missing settings count as not using cost centres. This has to be set before the
            // Task.WhenAll below, because GetKostenplaatsen reads UseKostenplaatsen.
            UseKostenplaatsen = administratieSettings?.UseKostenplaatsen ?? false;

            // An empty query lists the standard products and only their count is used. A failed
            // search returns an empty list, so HasStandaardProducten becomes false.
            var standaardProducten = await SearchArtikelen(string.Empty);
            HasStandaardProducten = standaardProducten.Count() > 0;

            // Units, VAT codes and cost centres load in parallel. SetDefaultData reads the VAT
            // picker items, so it must come after this.
            await Task.WhenAll(Form.Eenheid.RefreshPickerItems(false), GetVerkoopBtwCodes(), GetKostenplaatsen());

            if (FactuurRegel != null)
            {
                // An existing line fills the form. A new line gets the remembered defaults and
                // then an empty line object, which save fills.
                Form.UpdateForm(FactuurRegel);
            }
            else
            {
                await SetDefaultData();
                FactuurRegel = new ProductDienstRegel();
            }

            // These two handlers are attached only after the form has been filled. Loading values
            // therefore cannot start a product lookup or a price recalculation.
            Form.StandaardProduct.OnValueChanged = async () => await OnStandaardProductChanged();
            Form.BtwPercentage.OnValueChanged = async () => await OnBtwPercentageChanged();

            await RaisePropertyChanged(() => ShowSaveStandaardProduct);

            await base.Initialize();
        }

        private async Task SetDefaultData()
        {
            // The VAT default applies only to VAT-liable administrations. The remembered code wins
            // when it is non-empty; otherwise the first picker item's id is used, or null when the
            // list is empty.
            if (BtwPlichtig)
            {
                var defaultBtwCode = Form.BtwPercentage.PickerItems.FirstOrDefault()?.Id;
                var btwCodeFromCache = _preferences.Get("Factureren.RegelBtwCode", default(string));
                var btwCode = string.IsNullOrEmpty(btwCodeFromCache) ? defaultBtwCode : btwCodeFromCache;
                Form.BtwPercentage.SetSelectedById(btwCode, false);
            }

            // 0 means no ledger account is remembered. The remembered id becomes a picker item
            // with only an Id, and OnTegenrekeningChanged fills in its display name.
            var cachedTegenrekeningId = _preferences.Get("Factureren.RegelTegenrekening", 0);
            if (cachedTegenrekeningId != 0)
            {
                Form.Tegenrekening.FormValue = new PickerItem {Id = cachedTegenrekeningId.ToString()};
            }
            else
            {
                // With nothing remembered, the first result of an empty-query search is taken. It
                // is null when the search returns nothing or fails.
                Form.Tegenrekening.FormValue = (await SearchTegenrekening(string.Empty))?.FirstOrDefault();
            }

            // The discount type is stored as an int. When none is stored it defaults to 1 and is
            // cast back to KortingSoort before selection.
            var lastKortingSoort = (KortingSoort) _preferences.Get("LastKortingSoort", 1);
            Form.KortingSoort.SetSelectedById(((int) lastKortingSoort).ToString());
        }

        protected override IList<IMvxCommand> InitializeCommands()
        {
            var commands = base.InitializeCommands();

            // Added to the list the base class receives, next to its own commands.
            DeleteFactuurRegelCommand = new MvxAsyncCommand(async () => await DeleteFactuurRegel());
            commands.Add(DeleteFactuurRegelCommand);

            return commands;
        }

        protected override void InitializeToolbarItems()
        {
            // A new line has nothing to delete, so only edit mode gets the delete item.
            if (!_edit)
                return;

            var toolbarItemConfigs = new List<ToolbarItemConfig>
            {
                new ToolbarItemConfig {Name = SharedTextSource.GetText("Delete"), Icon = "delete_icon", Command = DeleteFactuurRegelCommand},
            };

            ToolbarItems.AddRange(toolbarItemConfigs);
        }

        /// <summary>
        /// After the user confirms, loading is shown and the caller's delete action runs; removing
        /// the line is left to that action. The screen then closes. HideLoading in finally also
        /// runs when the user cancels.
        /// </summary>
        private async Task DeleteFactuurRegel()
        {
            try
            {
                var dialogResult =
                    await UserDialogs.ConfirmAsync(TextSource.GetText("ConfirmDeleteRegelMessage"));
                if (dialogResult)
                {
                    await UserDialogs.ShowDefaultLoading();
                    _OnDeleteAction.Invoke();

                    await NavigationService.Close(this);
                }
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        private async Task OnPrijsPerEenheidInclChanged()
        {
            // Without VAT liability the inclusive price is not maintained, so typing in it changes
            // nothing.
            if (!BtwPlichtig)
                return;

            _lastChangedPrijsPerEenheid = nameof(ProductDienstRegel.PrijsPerEenheidIncl);
            await CalculatePrijsExcl();
        }

        private async Task OnPrijsPerEenheidExclChanged()
        {
            // The exclusive price is recorded even when not VAT-liable, so save later re-runs
            // CalculatePrijsIncl.
            _lastChangedPrijsPerEenheid = nameof(ProductDienstRegel.PrijsPerEenheidExcl);

            await CalculatePrijsIncl();
        }

        private async Task OnBtwPercentageChanged()
        {
            // Attached in Initialize and detached while a standard product is being applied.
            if (!BtwPlichtig)
                return;

            // With no price edited yet, an invoice set to inclusive VAT recalculates the exclusive
            // price from the inclusive one; otherwise the price the user last edited is kept and
            // the other one is derived from it. Because && binds tighter than ||, the first two
            // tests form one group.
            if (_lastChangedPrijsPerEenheid == null && _factuurInclusiefBtwSetting == InclusiefExclusiefBtw.InclusiefBtw ||
                _lastChangedPrijsPerEenheid == nameof(ProductDienstRegel.PrijsPerEenheidIncl))
                await CalculatePrijsExcl();
            else
                await CalculatePrijsIncl();
        }

        /// <summary>
        /// Derives the inclusive price from the exclusive price and the selected VAT code id. It
        /// does nothing when the selected code has no percentage among the sales codes. An empty
        /// exclusive price clears the inclusive one so the pair never shows a stale value. When the
        /// service fails, the error is shown and the old inclusive value stays.
        /// </summary>
        private async Task CalculatePrijsIncl()
        {
            var currentPercentage = await GetCurrentBtwPercentage();

            if (currentPercentage == null)
                return;

            if (Form.PrijsPerEenheidExcl.FormValue == null)
            {
                Form.PrijsPerEenheidIncl.FormValue = null;
                return;
            }

            // FormValue is known to be non-null here, so GetValueOrDefault never falls back to 0.
            // The percentage above is only a presence check; the service gets the code id.
            var calculationResult =
                await _facturenService.CalculatePrijsIncl(Form.PrijsPerEenheidExcl.FormValue.GetValueOrDefault(),
                    Form.BtwPercentage.FormValue.Id);

            if (!calculationResult.Success)
            {
                ShowErrorResultIfUnsuccessful(calculationResult);
                return;
            }

            Form.PrijsPerEenheidIncl.FormValue = calculationResult.Result;
        }

        /// <summary>
        /// Mirror of CalculatePrijsIncl: derives the exclusive price from the inclusive one, with
        /// the same no-percentage, empty-value and failure handling.
        /// </summary>
        private async Task CalculatePrijsExcl()
        {
            var currentPercentage = await GetCurrentBtwPercentage();

            if (currentPercentage == null)
                return;

            if (Form.PrijsPerEenheidIncl.FormValue == null)
            {
                Form.PrijsPerEenheidExcl.FormValue = null;
                return;
            }

            var calculationResult =
                await _facturenService.CalculatePrijsExcl(Form.PrijsPerEenheidIncl.FormValue.GetValueOrDefault(),
                    Form.BtwPercentage.FormValue.Id);

            if (!calculationResult.Success)
            {
                ShowErrorResultIfUnsuccessful(calculationResult);
                return;
            }

            Form.PrijsPerEenheidExcl.FormValue = calculationResult.Result;
        }

        /// <summary>
        /// Finds the selected code among the sales VAT codes and returns its Rekenpercentage. It
        /// returns null when nothing is selected or the code is not in the list.
        /// </summary>
        private async Task<double?> GetCurrentBtwPercentage()
        {
            var btwCodes = await _btwCodesService.GetVerkoopBtwCodes(false);
            return btwCodes.Result
                .FirstOrDefault(c => c.Code == Form.BtwPercentage.FormValue?.Id)?.Rekenpercentage;
        }

        /// <summary>
        /// Serves both the product picker's queries and the count in Initialize. On failure it
        /// shows the error and returns an empty list rather than null, so callers can enumerate it.
        /// </summary>
        private async Task<IEnumerable<IPickerItem>> SearchArtikelen(string query)
        {
            var result = await _pickerItemService.SearchPickerItems(PickerItemType.Artikelen, query);
            if (!result.Success)
            {
                ShowErrorResultIfUnsuccessful(result);
                return new List<IPickerItem>();
            }

            return result.Result;
        }

        private async Task OnStandaardProductChanged()
        {
            // Clearing the product leaves the copied fields as they are and only refreshes
            // ShowSaveStandaardProduct.
            if (Form.StandaardProduct.FormValue != null)
            {
                var artikelId = int.Parse(Form.StandaardProduct.FormValue.Id);
                var artikelResult = await _artikelenService.GetArtikel(artikelId);

                if (artikelResult.Success)
                {
                    // The VAT handler is detached while the product's VAT code is set, so its
                    // recalculation cannot run with the half-filled fields. It is reattached after
                    // the single CalculatePrijsIncl below.
                    Form.BtwPercentage.OnValueChanged = null;

                    Form.BtwPercentage.SetSelectedById(artikelResult.Result.BtwCode, false);
                    Form.Code.FormValue = artikelResult.Result.Code;
                    Form.Eenheid.SetSelectedById(artikelResult.Result.EenheidId.ToString());
                    Form.Omschrijving.FormValue = artikelResult.Result.Omschrijving;
                    Form.PrijsPerEenheidExcl.FormValue = artikelResult.Result.PrijsExclusief;

                    if (BtwPlichtig)
                        Form.PrijsPerEenheidIncl.FormValue = artikelResult.Result.PrijsInclusief;

                    // Only the id is known here; OnTegenrekeningChanged adds the display name.
                    Form.Tegenrekening.FormValue =
                        new PickerItem {Id = artikelResult.Result.GrootboekrekeningId.ToString()};

                    if (UseKostenplaatsen)
                        Form.KostenPlaats.SetSelectedById(artikelResult.Result.KostenplaatsId);

                    await CalculatePrijsIncl();

                    Form.BtwPercentage.OnValueChanged = async () => await OnBtwPercentageChanged();
                }
            }

            await RaisePropertyChanged(() => ShowSaveStandaardProduct);
        }

        /// <summary>
        /// Acts only on id-only picker items, those with an empty DisplayName, as set from
        /// preferences or a product. When both parts of the ledger data are null, the account is
        /// treated as unknown and cleared. Otherwise the name is built as "Item1 - Item2"; for
        /// example, A and B give "A - B".
        /// </summary>
        private async Task OnTegenrekeningChanged()
        {
            if (Form.Tegenrekening.FormValue != null && string.IsNullOrEmpty(Form.Tegenrekening.FormValue.DisplayName))
            {
                var result = await _grootboekService.GetGrootboekData(int.Parse(Form.Tegenrekening.FormValue.Id));
                if (result.Item1 == null && result.Item2 == null)
                {
                    Form.Tegenrekening.FormValue = null;
                    return;
                }

                Form.Tegenrekening.FormValue.DisplayName = result.Item1 + " - " + result.Item2;

                // DisplayName was changed on the same FormValue instance, so the change is raised
                // by hand for the view to pick it up.
                await Form.Tegenrekening.RaisePropertyChanged(() => Form.Tegenrekening.FormValue);
            }
        }

        /// <summary>
        /// Refresh function for the unit picker. It returns null instead of an empty list when
        /// loading fails.
        /// </summary>
        private async Task<IEnumerable<IPickerItem>> GetEenheden(bool forceRefresh)
        {
            var result = await _eenhedenService.GetEenheden(forceRefresh);

            if (result.Success)
            {
                return result.Result;
            }

            ShowErrorResultIfUnsuccessful(result);
            return null;
        }

        /// <summary>
        /// Query function for the ledger account picker, also used for the default in
        /// SetDefaultData. On failure it returns an empty list.
        /// </summary>
        private async Task<IEnumerable<IPickerItem>> SearchTegenrekening(string query)
        {
            var result =
                await _pickerItemService.SearchPickerItems(PickerItemType.GrootboekTegenrekeningen, query);

            if (result.Success)
                return result.Result;
            else
                ShowErrorResultIfUnsuccessful(result);

            return new List<IPickerItem>();
        }

        private async Task GetVerkoopBtwCodes()
        {
            // Forces a refresh at load time; the percentage lookup in GetCurrentBtwPercentage
            // passes false instead.
            var btwCodes = await _btwCodesService.GetVerkoopBtwCodes(true);
            if (btwCodes.Success)
            {
                Form.BtwPercentage.PickerItems = btwCodes.Result;
            }
            else
            {
                ShowErrorResultIfUnsuccessful(btwCodes);
            }
        }

        private async Task GetKostenplaatsen()
        {
            // Cost centres load only when the administration uses them; otherwise the picker stays
            // empty.
            if (UseKostenplaatsen)
            {
                var result = await _kostenplaatsService.GetKostenplaatsen();
                if (result.Success)
                    Form.KostenPlaats.Kostenplaatsen = result.Result;
                else
                    ShowErrorResultIfUnsuccessful(result);
            }
        }

        /// <summary>
        /// Filters the VAT picker items to codes without an end date or ending after the invoice
        /// date. A code ending on the invoice date itself is dropped, and one ending a day later
        /// stays.
        /// </summary>
        private IEnumerable<IPickerItem> GetActiveBtwPickerItems(IEnumerable<IPickerItem> pickerItems)
        {
            return pickerItems
                .Select(x => x as BtwCode)
                .Where(x => x.Einddatum == null || x.Einddatum > _factuurDatum);
        }

        private async Task SaveFactuurRegel()
        {
            // Without VAT liability the inclusive price copies the exclusive one and the code
            // "GEEN" is selected. The required inclusive price and VAT fields then have values
            // before validation.
            if (!BtwPlichtig)
            {
                Form.PrijsPerEenheidIncl.FormValue = Form.PrijsPerEenheidExcl.FormValue;
                Form.BtwPercentage.SetSelectedById("GEEN");
            }

            // Quotation lines are saved without a discount amount.
            if (IsOfferteRegel)
            {
                Form.Korting.FormValue = null;
            }

            // Recalculates the derived price from the last-touched one before validation, so the
            // saved pair matches the current VAT code even if no unfocus handler ran for the last
            // edit.
            if (_lastChangedPrijsPerEenheid != null)
            {
                if (_lastChangedPrijsPerEenheid == nameof(ProductDienstRegel.PrijsPerEenheidIncl))
                    await OnPrijsPerEenheidInclChanged();
                else
                    await OnPrijsPerEenheidExclChanged();
            }

            // On invalid input, live validation is switched on and the view scrolls to the first
            // error. The method returns before any loading is shown.
            if (!await Form.Validate())
            {
                Form.SetLiveValidation(true);
                ScrollToFirstError();
                return;
            }

            try
            {
                await UserDialogs.ShowDefaultLoading();

                Form.UpdateFactuurRegel(FactuurRegel);

                // When asked, a standard product is created from the line first. If that fails,
                // the error is shown and the method returns without calling back or closing. On
                // success the line is linked to the new product's id.
                if (Form.SaveStandaardProduct.FormValue)
                {
                    var createArtikelResult =
                        await _artikelenService.Create(FactuurRegel,
                            _lastChangedPrijsPerEenheid == nameof(ProductDienstRegel.PrijsPerEenheidIncl));
                    if (!createArtikelResult.Success)
                    {
                        ShowErrorResultIfUnsuccessful(createArtikelResult);
                        return;
                    }

                    FactuurRegel.ArtikelId = createArtikelResult.Result.Id;
                }

                // Only an active VAT code is remembered as the default for the next new line. The
                // ledger account and discount type are always stored; SetDefaultData reads all
                // three back.
                if (Form.BtwPercentage.FormValue.IsActive)
                    _preferences.Set("Factureren.RegelBtwCode", FactuurRegel.BtwCode);

                _preferences.Set("Factureren.RegelTegenrekening", FactuurRegel.TegenrekeningId);
                _preferences.Set("LastKortingSoort", (int) FactuurRegel.KortingSoort);

                // The caller receives the filled line before the screen closes.
                _onCompletionAction.Invoke(FactuurRegel);

                await NavigationService.Close(this);
            }
            catch (Exceptions.EbValidationException exception)
            {
                if (Form.AddFieldValidationError(exception.PropertyName, exception.Message))
                {
                    Form.SetLiveValidation(true);
                    ScrollToFirstError();
                }
                else
                    UserDialogs.Alert(exception.Message);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        private void ScrollToFirstError()
        {
            // The form is enumerated as key/value pairs of fields. First throws when no field is
            // invalid, so this is only called after validation has failed or a field error was
            // added.
            var firstInvalidField = Form.First(x => !x.Value.Valid).Value;
            ScrollToCommand?.Execute(firstInvalidField);
        }

        /// <summary>
        /// Builds every field with its property name, label and validators. Each price field
        /// records itself as last changed on focus and recalculates the other price on unfocus. The
        /// VAT picker is not refreshable; its items come from GetVerkoopBtwCodes and are narrowed
        /// by GetActiveBtwPickerItems.
        /// </summary>
        private void CreateForm()
        {
            Form = new FactuurRegelForm();

            Form.StandaardProduct = new QueryablePickerFormField
            {
                PropertyName = nameof(ProductDienstRegel.ArtikelId),
                ValidationPropertyName = nameof(ProductDienstRegel.ArtikelId),
                Label = TextSource.GetText("StandaardProduct"),
                QueryPickerItemsFunc = SearchArtikelen,
                CanClearValue = true,
                PickerItemType = PickerItemType.Artikelen
            };

            // The quantity defaults to 1 and is required, with a minimum of -999999999 and a
            // maximum of 1000000000.
            Form.Aantal = new DoubleFormField
            {
                PropertyName = nameof(ProductDienstRegel.Aantal),
                Label = TextSource.GetText("Aantal"),
                FormValue = 1,
                Validators =
                {
                    FormFieldValidator.NotNullValidator<double?>(),
                    FormFieldValidator.MinDoubleValidator(-999999999L),
                    FormFieldValidator.MaxDoubleValidator(1000000000L,
                        TextSource.GetText("MaxValueAantal"))
                }
            };

            Form.Eenheid = new PickerFormField
            {
                PropertyName = "EenheidId",
                ValidationPropertyName = "EenheidId",
                Label = TextSource.GetText("Eenheid"),
                CanClearValue = true,
                PickerItemType = PickerItemType.Eenheid,
                RefreshPickerItemsFunc = GetEenheden
            };

            Form.Code = new StringFormField
            {
                PropertyName = nameof(ProductDienstRegel.Code),
                Label = SharedTextSource.GetText("Code"),
                Validators =
                {
                    FormFieldValidator.MaxStringLengthValidator(20)
                }
            };

            // The description is required and limited to 8000 characters.
            Form.Omschrijving = new StringFormField
            {
                PropertyName = nameof(ProductDienstRegel.Omschrijving),
                Label = SharedTextSource.GetText("Description"),
                Validators =
                {
                    FormFieldValidator.MaxStringLengthValidator(8000),
                    FormFieldValidator.NotNullValidator<string>()
                }
            };

            var prijsPerEenheidExclLabel = TextSource.GetText("PrijsPerEenheidExcl");
            Form.PrijsPerEenheidExcl = new CurrencyFormField
            {
                PropertyName = nameof(ProductDienstRegel.PrijsPerEenheidExcl),
                Label = prijsPerEenheidExclLabel,
                Validators =
                {
                    FormFieldValidator.NotNullValidator<double?>(),
                },
                OnFieldUnfocused = async () => await OnPrijsPerEenheidExclChanged(),
                OnFieldFocused = () => _lastChangedPrijsPerEenheid =
                    nameof(ProductDienstRegel.PrijsPerEenheidExcl)
            };

            Form.PrijsPerEenheidIncl = new CurrencyFormField
            {
                PropertyName = nameof(ProductDienstRegel.PrijsPerEenheidIncl),
                Label = TextSource.GetText("PrijsPerEenheidIncl"),
                Validators =
                {
                    FormFieldValidator.NotNullValidator<double?>()
                },
                OnFieldUnfocused = async () => await OnPrijsPerEenheidInclChanged(),
                OnFieldFocused = () => _lastChangedPrijsPerEenheid =
                    nameof(ProductDienstRegel.PrijsPerEenheidIncl)
            };

            Form.BtwPercentage = new PickerFormField
            {
                PropertyName = nameof(ProductDienstRegel.BtwCode),
                Label = TextSource.GetText("BtwPercentage"),
                ValidationPropertyName = nameof(ProductDienstRegel.BtwCode),
                GetActivePickerItemsFunc = GetActiveBtwPickerItems,
                Refreshable = false,
                Validators =
                {
                    FormFieldValidator.NotNullValidator<IPickerItem>()
                },
                PickerItemType = PickerItemType.VerkoopBtwCodes,
            };

            // Searched through SearchTegenrekening. Its value-changed handler is set here, unlike
            // the product and VAT handlers, so id-only values get named as soon as they are set.
            Form.Tegenrekening = new QueryablePickerFormField
            {
                PropertyName = nameof(ProductDienstRegel.TegenrekeningId),
                Label = TextSource.GetText("Tegenrekening"),
                ValidationPropertyName = nameof(ProductDienstRegel.TegenrekeningId),
                Validators =
                {
                    FormFieldValidator.NotNullValidator<IPickerItem>()
                },
                QueryPickerItemsFunc = SearchTegenrekening,
                PickerItemType = PickerItemType.GrootboekTegenrekeningen,
                OnValueChanged = async () => await OnTegenrekeningChanged()
            };

            Form.KostenPlaats = new KostenplaatsPickerFormField
            {
                PropertyName = nameof(ProductDienstRegel.KostenplaatsId),
                ValidationPropertyName = nameof(ProductDienstRegel.KostenplaatsId),
                Label = TextSource.GetText("Kostenplaats"),
                CanClearValue = true
            };

            // Not copied onto the line; SaveFactuurRegel reads it directly to decide whether to
            // create a product.
            Form.SaveStandaardProduct = new FormField<bool>
            {
                PropertyName = "OpslaanStandaardProduct",
                Label = TextSource.GetText("SaveStandaardProduct"),
            };

            Form.Korting = new CurrencyFormField
            {
                PropertyName = nameof(ProductDienstRegel.Korting),
                Label = TextSource.GetText("Korting")
            };

            // Defaults to Percentage. SetDefaultData overrides this for new lines with the
            // remembered type.
            Form.KortingSoort =
                FormFieldHelper.EnumFormField<KortingSoort>("Soort", TextSource, KortingSoort.Percentage, null,
                    nameof(ProductDienstRegel.KortingSoort));
        }

        /// <summary>
        /// Navigation argument. A null FactuurRegel opens the screen for a new line.
        /// </summary>
        public class Parameter
        {
            public ProductDienstRegel FactuurRegel { get; set; }
            public Action<ProductDienstRegel> OnCompletionAction { get; set; }
            public Action OnDeleteAction { get; set; }
            public InclusiefExclusiefBtw FactuurInclusiefBtwSetting { get; set; }
            public DateTime FactuurDatum { get; set; }
            public bool IsOfferteRegel { get; set; }
        }
    }
}
