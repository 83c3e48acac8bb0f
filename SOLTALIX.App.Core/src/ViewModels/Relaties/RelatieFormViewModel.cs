/*
 * Drives the screen for creating or editing a Relatie, which is a relation or, when IsLid is set,
 * a member. Prepare takes the navigation Parameter, picks create or edit mode, resolves the
 * matching presentation and builds the RelatieForm. Initialize then adds custom fields, loads the
 * mailing lists when permitted, and either copies an existing Relatie into the form or fills a new
 * code and defaults. On save, the overrides validate the form, copy its values back into Relatie
 * and hand it to the presentation through SaveCreate or SaveEdit. OnSaveCompleted closes the view
 * and reports the result through the parameter's callback. In edit mode, when the relation has
 * subscriptions with incasso, changes to payment-related fields show an extra before-save option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.Validation;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.Relaties
{
    /// <summary>
    /// Relatie is the result type of SaveCreate and SaveEdit and is passed to OnSaveCompleted.
    /// MvvmCross calls Prepare with the Parameter before Initialize, and Initialize relies on the
    /// Presentation and Form that Prepare sets up.
    /// </summary>
    public class RelatieFormViewModel : BaseFormViewModel<Relatie>, IMvxViewModel<RelatieFormViewModel.Parameter>
    {
        /// <summary>
        /// Navigation argument. A null EditRelatieId opens the form in create mode; a value opens
        /// that relation for editing.
        /// </summary>
        public class Parameter
        {
            /// <summary>
            /// Selects ILedenPresentation instead of IRelatiePresentation, the member titles and
            /// the "Lidnummer" label for the Code field.
            /// </summary>
            public bool IsLid { get; set; }
            /// <summary>
            /// Invoked after the view has closed, with the saved Relatie and IsLid; it may be left
            /// null because OnSaveCompleted calls it with ?.
            /// </summary>
            public Action<Relatie, bool> OnCompletionAction { get; set; }
            public int? EditRelatieId { get; set; }
        }

        /// <summary>
        /// Key prefix for the dynamic custom fields; a custom field with Index 3 gets the form key
        /// "CustomField-3", and CustomFieldFormFields finds them again by this prefix.
        /// </summary>
        private const string CustomFieldPrefix = "CustomField";

        /// <summary>
        /// In edit mode this is the cached entity; in create mode it is a fresh instance. KvkSearch
        /// and PrepareSave write into it, and OnBetalingsGegevensChanged compares the form against
        /// it.
        /// </summary>
        private Relatie _relatie;

        /// <summary>
        /// Custom field definitions from the presentation, set in Prepare or Initialize; the ??
        /// fallback keeps it non-null once it has been assigned.
        /// </summary>
        private IList<RelatieCustomField> _customFields;
        /// <summary>
        /// Navigation argument stored by Prepare; IsLid, IsInEditMode decisions and the completion
        /// callback all read from it.
        /// </summary>
        private Parameter _parameter;

        /// <summary>
        /// Both postcode-search flags start true only when creating; the vestigingsadres flag is
        /// turned off again once a KvK result has filled the address.
        /// </summary>
        private bool _vestigingsAdresPostcodeSearchEnabled;
        private bool _postAdresPostcodeSearchEnabled;
        private IList<PickerItem> _nieuwsbriefGroepen;
        /// <summary>
        /// Created once in CreateForm and kept so OnBedrijfParticulierChanged can detach it from
        /// Bedrijf and reattach the same instance.
        /// </summary>
        private FormFieldAction _kvkSearchFormFieldAction;
        /// <summary>
        /// True only in edit mode, when the user may update FactuurAbonnementen and the service
        /// reports an incasso subscription; it gates change tracking and the MachtigingDoorvoeren
        /// flag in SaveEdit.
        /// </summary>
        private bool _hasAbonnementenWithIncasso;

        /// <summary>
        /// Services supplied through the constructor by the container.
        /// </summary>
        private readonly IPickerItemService _pickerItemService;
        private readonly IUserService _userService;
        private readonly IAbonnementenService _abonnementenService;
        private readonly IValidationService _validationService;

        /// <summary>
        /// Bound to taps on a newsletter group; each tap flips that item's IsSelected.
        /// </summary>
        public IMvxCommand<PickerItem> NieuwsbriefGroepTappedCommand { get; private set; }
        /// <summary>
        /// Also run from the Bedrijf field's trailing action through ExecuteKvkSearch.
        /// </summary>
        public IMvxAsyncCommand KvkSearchCommand { get; private set; }

        public RelatieForm Form { get; protected set; }

        /// <summary>
        /// Chooses one of four text keys from IsLid and the form mode; for example, editing a
        /// non-member gives "EditRelatieTitle".
        /// </summary>
        public string Title
        {
            get
            {
                if (!IsLid)
                {
                    return !IsInEditMode
                        ? TextSource.GetText("AddRelatieTitle")
                        : TextSource.GetText("EditRelatieTitle");
                }

                return !IsInEditMode
                    ? TextSource.GetText("AddLidTitle")
                    : TextSource.GetText("EditLidTitle");
            }
        }

        /// <summary>
        /// Reads _parameter directly, so it can only be used after Prepare has run.
        /// </summary>
        public bool IsLid => _parameter.IsLid;

        /// <summary>
        /// The enum form field identifies options by the enum's numeric value as a string ("D"
        /// format), so the selected Id is compared with Particulier formatted the same way.
        /// Null-conditionals make it false when no form or selection exists.
        /// </summary>
        public bool IsParticulier => Form?.BedrijfOfParticulier?.FormValue?.Id == BedrijfParticulier.Particulier.ToString("D");

        /// <summary>
        /// Form enumerates key/field pairs; a new list is built on every read, so the view sees
        /// added fields after the property change raised in AddCustomFieldsToForm.
        /// </summary>
        public List<KeyValuePair<string, IFormField>> CustomFieldFormFields => Form.Where(f => f.Key.StartsWith(CustomFieldPrefix)).ToList();

        public Relatie Relatie
        {
            get => _relatie;
            set => SetProperty(ref _relatie, value);
        }

        public override IMvxLanguageBinder TextSource { get; } = new EbLanguageBinder("SOLTALIX.App", "Relatie");

        /// <summary>
        /// The Inactief switch can only be changed when editing a non-member.
        /// </summary>
        public bool InactiefFieldEnabled => IsInEditMode && !IsLid;

        /// <summary>
        /// Set once in Initialize without change notification, so bindings read it only after
        /// initialization.
        /// </summary>
        public bool HasNieuwbriefGroepPermission { get; private set; }

        /// <summary>
        /// Hidden both without permission and when the fetched list is empty or failed to load.
        /// </summary>
        public bool ShowNieuwsbriefGroepen => HasNieuwbriefGroepPermission && NieuwsbriefGroepen?.Any() == true;

        /// <summary>
        /// Chosen in Prepare by IsLid; all loading and saving of the Relatie goes through it.
        /// </summary>
        public IRelatieBasePresentation Presentation { get; private set; }

        public IList<PickerItem> NieuwsbriefGroepen
        {
            get => _nieuwsbriefGroepen;
            set => SetProperty(ref _nieuwsbriefGroepen, value);
        }

        public bool VestigingsAdresPostcodeSearchEnabled
        {
            get => _vestigingsAdresPostcodeSearchEnabled;
            set => SetProperty(ref _vestigingsAdresPostcodeSearchEnabled, value);
        }

        public bool PostAdresPostcodeSearchEnabled
        {
            get => _postAdresPostcodeSearchEnabled;
            set => SetProperty(ref _postAdresPostcodeSearchEnabled, value);
        }

        protected override string AnalyticsEventForm => AnalyticsEvents.Relatie.Form;

        protected override bool CanAskForUserFeedback => true;

        /// <summary>
        /// Only commands and services are set up here; the form is built in Prepare, because its
        /// labels need IsLid and the logged-in user.
        /// </summary>
        public RelatieFormViewModel(
            IPickerItemService pickerItemService,
            IUserService userService, IAbonnementenService abonnementenService,
            IValidationService validationService)
        {
            NieuwsbriefGroepTappedCommand = new MvxCommand<PickerItem>(NieuwsbriefGroepTapped);
            KvkSearchCommand = new MvxAsyncCommand(KvkSearch);
            _pickerItemService = pickerItemService;
            _userService = userService;
            _abonnementenService = abonnementenService;
            _validationService = validationService;
        }

        /// <summary>
        /// The order of steps matters: _parameter must be stored before FormMode, IsLid or
        /// IsInEditMode are read, and the form must exist before custom fields are added to it.
        /// </summary>
        public void Prepare(Parameter parameter)
        {
            _parameter = parameter;
            // FormMode drives IsInEditMode, which the following lines and Initialize depend on.
            FormMode = _parameter.EditRelatieId.HasValue ? FormMode.Edit : FormMode.Create;
            VestigingsAdresPostcodeSearchEnabled = !IsInEditMode;
            PostAdresPostcodeSearchEnabled = !IsInEditMode;

            // Resolved from the IoC container at each Prepare; IsInitialized on the result decides
            // whether custom fields can be added here or must wait for Initialize.
            Presentation = !IsLid ? Mvx.IoCProvider.Resolve<IRelatiePresentation>() : Mvx.IoCProvider.Resolve<ILedenPresentation>();

            CreateForm();
            // When the presentation is already initialized, the custom fields are added
            // synchronously, so they exist before the view binds; otherwise Initialize adds them
            // after awaiting initialization.
            if (Presentation.IsInitialized)
            {
                _customFields = Presentation.CustomFields ?? new List<RelatieCustomField>();
                AddCustomFieldsToForm();
            }
        }

        /// <summary>
        /// Each branch below builds on the previous step: custom fields and mailing lists must be
        /// present before an existing Relatie is copied into them in edit mode.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            // Reset so that no incasso-based change tracking applies unless the edit path below
            // sets it again.
            _hasAbonnementenWithIncasso = false;
            if (!Presentation.IsInitialized)
            {
                await Presentation.Initialize();
                _customFields = Presentation.CustomFields ?? new List<RelatieCustomField>();
                AddCustomFieldsToForm();
            }

            HasNieuwbriefGroepPermission = PermissionChecker.HasPermission(PermissionKey.NieuwbriefGroepenBeheren, PermissionType.View);
            // Set to an empty list first, so SetSelectedMailingList, SaveEdit and
            // ShowNieuwsbriefGroepen never meet null, even without permission or after a failed
            // fetch.
            NieuwsbriefGroepen = new List<PickerItem>();

            if (HasNieuwbriefGroepPermission)
            {
                var pickerItemsResult = await _pickerItemService.GetPickerItems(PickerItemType.MailingLijsten, false);

                if (pickerItemsResult.Success)
                {
                    NieuwsbriefGroepen = pickerItemsResult.Result;
                }
                else
                {
                    ShowErrorResultIfUnsuccessful(pickerItemsResult);
                }
            }

            // Edit path: load the relation, decide on incasso tracking, then fill the form. An
            // error result shows a message and returns, leaving Relatie unassigned.
            if (IsInEditMode)
            {
                var relatieResult = await Presentation.GetFromCache(_parameter.EditRelatieId.Value, true);

                if (!relatieResult.Success)
                {
                    ShowErrorResultIfUnsuccessful(relatieResult);
                    return;
                }

                Relatie = relatieResult.Result;
                // Without update permission on invoice subscriptions the flag stays false, so the
                // payment-change prompt never appears.
                if (PermissionChecker.HasPermission(PermissionKey.FactuurAbonnementen, PermissionType.Update))
                {
                    _hasAbonnementenWithIncasso = await _abonnementenService.HasAbonnementWithIncasso(Relatie.Id);
                }

                // The form and custom fields are filled before the change handlers are attached
                // below, so loading the values cannot invoke OnBetalingsGegevensChanged.
                Form.UpdateForm(Relatie, false);
                // Needs NieuwsbriefGroepen, which was loaded above.
                SetSelectedMailingList();
                UpdateFormCustomFieldValues();

                if (_hasAbonnementenWithIncasso)
                {
                    AddOnBetalingsGegevensChangedEvent();
                }
            }
            else
            {
                // Create path: a blank Relatie is combined with the next code and the
                // Bedrijf/Particulier kind that the presentation proposes.
                Relatie = new Relatie();

                var next = await Presentation.GetNextData();
                // Item2 is cast to its numeric value and turned into a string to match the enum
                // field's option ids; Item1 becomes the initial Code.
                Form.BedrijfOfParticulier.SetSelectedById(((int)next.Item2).ToString(), true);
                Form.Code.FormValue = next.Item1;
                // New relations default to a one-off SEPA mandate, selected by the enum's numeric
                // string.
                Form.SepaMachtigingSoort.SetSelectedById(SepaMachtigingSoort.Eenmalig.ToString("D"), true);
            }
        }

        /// <summary>
        /// Turns the selected picker items into MailingLijst objects; the query is deferred, so it
        /// runs when the presentation enumerates it. int.Parse throws if a picker Id is not
        /// numeric.
        /// </summary>
        private IEnumerable<MailingLijst> GetSelectedMailinglijsten()
        {
            if (!HasNieuwbriefGroepPermission)
            {
                return new List<MailingLijst>();
            }

            return NieuwsbriefGroepen
                .Where(i => i.IsSelected)
                .Select(x => new MailingLijst
                {
                    Id = int.Parse(x.Id),
                    Naam = x.DisplayName
                });
        }

        /// <summary>
        /// Save continues when Validate succeeds, or when every invalid field is BtwNummer; an
        /// invalid VAT number alone does not block saving. Because of &amp;&amp; short-circuiting,
        /// the Any check only runs after a failed Validate.
        /// </summary>
        protected override async Task<bool> PrepareSave()
        {
            if (!await Form.Validate() && Form.Any(x => !x.Value.Valid && x.Value != Form.BtwNummer))
            {
                // Live validation is switched on so each field re-checks itself while the user
                // corrects it.
                Form.SetLiveValidation(true);
                ScrollToFirstError();
                return false;
            }

            // Only reached after validation: form values and custom field values are written into
            // the same Relatie instance that the save methods send.
            Form.UpdateRelatie(Relatie, IsLid);
            UpdateRelatieCustomFieldValues();

            return true;
        }

        /// <summary>
        /// Mailing lists go along with the create call; on failure the error is shown and (false,
        /// null) tells the base class that nothing was saved.
        /// </summary>
        protected override async Task<(bool success, Relatie result)> SaveCreate()
        {
            var result = await Presentation.Create(Relatie, GetSelectedMailinglijsten());

            if (result.Success)
            {
                return (true, result.Result);
            }

            ShowErrorResultIfUnsuccessful(result);

            return (false, null);
        }

        /// <summary>
        /// After a successful update, the mailing lists are stored in a second call; a failure
        /// there only shows an error, and the save still counts as successful.
        /// </summary>
        protected override async Task<(bool success, Relatie result)> SaveEdit()
        {
            // True only when incasso tracking is active, the before-save options are shown and the
            // user kept MachtigingDoorvoeren checked; its default from CreateForm is true.
            var machtigingDoorvoeren =
                _hasAbonnementenWithIncasso
                && ShowBeforeSaveActions
                && (BeforeSaveActions as BeforeSaveRelatieActionsForm).MachtigingDoorvoeren.FormValue;

            var result = await Presentation.Update(Relatie, machtigingDoorvoeren);

            if (result.Success)
            {
                // Skipped without permission or when no groups were loaded, so an empty list never
                // overwrites the relation's subscriptions.
                if (HasNieuwbriefGroepPermission && NieuwsbriefGroepen.Any())
                {
                    var formResult = await Presentation.UpdateMailingLijst(Relatie.Id, GetSelectedMailinglijsten());
                    if (!formResult.Success)
                    {
                        ShowErrorResultIfUnsuccessful(formResult);
                    }

                    await RaisePropertyChanged(nameof(ShowNieuwsbriefGroepen));
                }

                // Returns the locally edited Relatie, not an object from the update result.
                return (true, Relatie);
            }

            ShowErrorResultIfUnsuccessful(result);

            return (false, null);
        }

        /// <summary>
        /// Closes the view first, then reports the result; a missing parameter or callback is
        /// skipped.
        /// </summary>
        protected override async Task OnSaveCompleted(Relatie result)
        {
            await NavigationService.Close(this);
            _parameter?.OnCompletionAction?.Invoke(result, IsLid);
        }

        protected override Forms.Form GetForm() => Form;

        /// <summary>
        /// Adapts the async command to the synchronous Action that FormFieldAction expects; the
        /// command is started without being awaited here.
        /// </summary>
        private void ExecuteKvkSearch()
        {
            KvkSearchCommand.Execute();
        }

        /// <summary>
        /// Only flips the flag; the selection is read at save time by GetSelectedMailinglijsten.
        /// </summary>
        private void NieuwsbriefGroepTapped(PickerItem nieuwsbriefGroep)
        {
            nieuwsbriefGroep.IsSelected = !nieuwsbriefGroep.IsSelected;
        }

        /// <summary>
        /// Does nothing for private persons. Otherwise it opens the KvK search with the current
        /// Bedrijf text as query and awaits a Relatie; a null result leaves the form unchanged.
        /// </summary>
        private async Task KvkSearch()
        {
            if (IsParticulier)
            {
                return;
            }

            var searchResult = await NavigationService.Navigate<KvkSearchViewModel, string, Relatie>(Form.Bedrijf.FormValue);

            if (searchResult != null)
            {
                Relatie.Bedrijf = searchResult.Bedrijf;
                Relatie.KvkNummer = searchResult.KvkNummer;
                Relatie.Adres = searchResult.Adres;
                // Postcode is formatted only when present; a null postcode stays null.
                Relatie.Postcode = searchResult.Postcode?.FormatAsPostcode();
                Relatie.Plaats = searchResult.Plaats;
                Relatie.Land = searchResult.Land;
                // The found values are copied into Relatie first and then pushed to the form, so
                // both hold the same company data.
                Form.UpdateForm(Relatie, true);
                // ??= fills the code from the search only when the form's code is null; an
                // existing code, even an empty string, is kept.
                Form.Code.FormValue ??= searchResult.Code;

                // The vestigingsadres now comes from the search result, so its postcode lookup is
                // switched off.
                VestigingsAdresPostcodeSearchEnabled = false;
            }
        }

        /// <summary>
        /// Each custom field becomes a StringFormField keyed prefix-index, added in ascending Index
        /// order whatever the order of the source list, with the shared custom-field length limit.
        /// </summary>
        private void AddCustomFieldsToForm()
        {
            foreach (var customField in _customFields.OrderBy(f => f.Index))
            {
                var propName = GetFieldNameForCustomField(customField);

                Form.Add(propName, new StringFormField()
                {
                    PropertyName = propName,
                    Label = customField.Name,
                    Validators = new List<FormFieldValidator<string>>() { FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLengthCustomFields) },
                });
            }

            RaisePropertyChanged(nameof(CustomFieldFormFields));
        }

        /// <summary>
        /// Values are matched to definitions by Index. For example, with no stored value for Index
        /// 2 and the form holding "abc", an entry {Index = 2, Value = "abc"} is added.
        /// </summary>
        private void UpdateRelatieCustomFieldValues()
        {
            Relatie.CustomFieldValues ??= new List<RelatieCustomFieldValue>();

            foreach (var customField in _customFields)
            {
                var propName = GetFieldNameForCustomField(customField);

                // Existing values are overwritten, also with a blank value when the field was
                // cleared. A new value is only added when it is non-blank.
                if (Form[propName] is StringFormField formField)
                {
                    var customFieldValue = Relatie.CustomFieldValues.FirstOrDefault(v => v.Index == customField.Index);
                    if (customFieldValue != null)
                    {
                        customFieldValue.Value = formField.FormValue;
                    }
                    else if (!string.IsNullOrWhiteSpace(formField.FormValue))
                    {
                        Relatie.CustomFieldValues.Add(new RelatieCustomFieldValue { Index = customField.Index, Value = formField.FormValue });
                    }
                }
            }
        }

        /// <summary>
        /// The reverse of UpdateRelatieCustomFieldValues: each field gets the stored value with the
        /// same Index, or null when there is none or the relation has no value list.
        /// </summary>
        private void UpdateFormCustomFieldValues()
        {
            foreach (var customField in _customFields)
            {
                var propName = GetFieldNameForCustomField(customField);

                // The pattern match skips any key whose field is not a StringFormField.
                if (Form[propName] is StringFormField formField)
                {
                    formField.FormValue = Relatie.CustomFieldValues?.FirstOrDefault(v => v.Index == customField.Index)?.Value;
                }
            }
        }

        /// <summary>
        /// Must match CustomFieldPrefix and the filter in CustomFieldFormFields; for example, Index
        /// 5 gives "CustomField-5".
        /// </summary>
        private string GetFieldNameForCustomField(RelatieCustomField customField)
        {
            return $"{CustomFieldPrefix}-{customField.Index}";
        }

        /// <summary>
        /// Marks groups whose string Id equals a stored list Id; for example, MailingLijst Id 7
        /// matches picker Id "7". It only selects groups and never clears a selection.
        /// </summary>
        private void SetSelectedMailingList()
        {
            // Guarantees a list for the Any check below and for later use in the session.
            Relatie.Mailinglijsten ??= new List<MailingLijst>();

            foreach (var nieuwsbriefGroep in NieuwsbriefGroepen)
            {
                if (Relatie.Mailinglijsten.Any(x => x.Id.ToString() == nieuwsbriefGroep.Id))
                {
                    nieuwsbriefGroep.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Query function for the ledger account picker; on a failed search it shows the error in
        /// an alert and returns an empty list, so the picker still gets a result.
        /// </summary>
        private async Task<IEnumerable<IPickerItem>> SearchGrootboekRekeningen(string query)
        {
            var pickerItemsResult = await _pickerItemService.SearchPickerItems(PickerItemType.GrootboekTegenrekeningen, query);

            if (pickerItemsResult.Success)
            {
                return pickerItemsResult.Result;
            }

            UserDialogs.Alert(pickerItemsResult.ErrorMessage);
            return new List<IPickerItem>();
        }

        /// <summary>
        /// Runs whenever BedrijfOfParticulier changes: the label becomes "Naam" for a private
        /// person, and the KvK lookup is offered only for businesses.
        /// </summary>
        private void OnBedrijfParticulierChanged()
        {
            RaisePropertyChanged(nameof(IsParticulier));

            Form.Bedrijf.Label = IsParticulier ? TextSource.GetText("Naam") : TextSource.GetText("Bedrijf");
            // The same two validators are installed in both modes, as fresh instances that replace
            // the previous list.
            Form.Bedrijf.Validators = new List<FormFieldValidator<string>>
            {
                FormFieldValidator.EmptyStringValidator(),
                FormFieldValidator.MaxStringLengthValidator(RelatieForm.BedrijfMaxLength)
            };

            Form.Bedrijf.TrailingAction = IsParticulier ? null : _kvkSearchFormFieldAction;
        }

        /// <summary>
        /// Any of the seven compared values differing from the loaded Relatie shows the before-save
        /// options; outside edit mode or without incasso they are always hidden.
        /// </summary>
        private void OnBetalingsGegevensChanged()
        {
            if (!IsInEditMode || !_hasAbonnementenWithIncasso)
            {
                ShowBeforeSaveActions = false;
                return;
            }

            // The option Id is the enum's numeric string, which Enum.TryParse maps back to the
            // member. It becomes null when nothing is selected or parsing fails, and is then
            // compared as a nullable enum.
            SepaMachtigingSoort? formSepaMachtigngSoort = Form.SepaMachtigingSoort.FormValue != null
                && Enum.TryParse<SepaMachtigingSoort>(Form.SepaMachtigingSoort.FormValue.Id, out var sepaMachtigingSoort)
                ? sepaMachtigingSoort
                : null;

            // Strings are compared by value, so a field cleared to "" still differs from a null
            // value on Relatie and counts as a change.
            ShowBeforeSaveActions =
                Form.VestigingsAdresPlaats.FormValue != Relatie.Plaats
                || Form.Bedrijf.FormValue != Relatie.Bedrijf
                || Form.HasSepaMachtiging.FormValue != Relatie.HasSepaMachtiging
                || Form.SepaMachtigingId.FormValue != Relatie.SepaMachtigingId
                || Form.SepaMachtigingDatumOndertekening.FormValue != Relatie.SepaMachtigingDatumOndertekening
                || formSepaMachtigngSoort != Relatie.SepaMachtigingSoort
                || Form.Iban.FormValue != Relatie.Iban;
        }

        /// <summary>
        /// Builds the before-save options, with MachtigingDoorvoeren checked by default, and one
        /// form field per Relatie property. The post address and SEPA id length checks run only
        /// under ShouldValidatePostAdres and ShouldValidateSepaMachtigingId, BtwNummer is checked
        /// remotely only when non-blank, and Iban uses ValidateIban. The MenH labels need a
        /// logged-in user with a current administratie.
        /// </summary>
        private void CreateForm()
        {
            BeforeSaveActions = new BeforeSaveRelatieActionsForm
            {
                MachtigingDoorvoeren = new FormField<bool>
                {
                    PropertyName = nameof(BeforeSaveRelatieActionsForm.MachtigingDoorvoeren),
                    Label = TextSource.GetText("MachtigingDoorvoeren"),
                    FormValue = true
                }
            };

            Form = new RelatieForm
            {
                BedrijfOfParticulier = FormFieldHelper.EnumFormField(TextSource.GetText("BedrijfOfParticulier"), TextSource,
                    BedrijfParticulier.Bedrijf, null, nameof(RelatieForm.BedrijfOfParticulier)),
                Geslacht = FormFieldHelper.EnumFormField(TextSource.GetText("Geslacht"), TextSource, Geslacht.Man, null, nameof(RelatieForm.Geslacht)),
                Code = new StringFormField
                {
                    PropertyName = nameof(Relatie.Code),
                    Label = IsLid ? TextSource.GetText("Lidnummer") : SharedTextSource.GetText("Code"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.EmptyStringValidator(),
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.CodeMaxLength)
                    }
                },
                Bedrijf = new StringFormField
                {
                    PropertyName = nameof(Relatie.Bedrijf),
                    Label = TextSource.GetText("Bedrijf"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.EmptyStringValidator(),
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.BedrijfMaxLength)
                    }
                },
                Inactief = new FormField<bool>
                {
                    PropertyName = nameof(Relatie.Inactief),
                    Label = TextSource.GetText("Inactief"),
                    DefaultValue = false
                },
                KvkNummer = new StringFormField
                {
                    PropertyName = nameof(Relatie.KvkNummer),
                    Label = TextSource.GetText("KvkNummer"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.KvkMaxLength)
                    }
                },
                Contactpersoon = new StringFormField
                {
                    PropertyName = nameof(RelatieForm.Contactpersoon),
                    Label = TextSource.GetText("Contactpersoon"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50)
                    }
                },
                Aanhef = new StringFormField
                {
                    PropertyName = nameof(Relatie.Aanhef),
                    Label = TextSource.GetText("Aanhef"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50)
                    }
                },
                VestigingsAdresAdres = new StringFormField
                {
                    PropertyName = nameof(Relatie.Adres),
                    Label = TextSource.GetText("Adres"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50)
                    }
                },
                VestigingsAdresPostcode = new StringFormField
                {
                    PropertyName = nameof(Relatie.Postcode),
                    Label = TextSource.GetText("Postcode"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50)
                    }
                },
                VestigingsAdresPlaats = new StringFormField
                {
                    PropertyName = nameof(Relatie.Plaats),
                    Label = TextSource.GetText("Plaats"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50)
                    }
                },
                VestigingsAdresLand = new StringFormField
                {
                    PropertyName = nameof(Relatie.Land),
                    Label = TextSource.GetText("Land"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50)
                    }
                },
                PostAdresIsVestigingsAdres = new FormField<bool>
                {
                    PropertyName = nameof(RelatieForm.PostAdresIsVestigingsAdres),
                    Label = TextSource.GetText("PostAdresIsVestigingsAdres"),
                    DefaultValue = true
                },
                PostAdresAdres = new StringFormField
                {
                    PropertyName = nameof(Relatie.PostAdresAdres),
                    Label = TextSource.GetText("PostAdresAdres"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50, validate: ShouldValidatePostAdres)
                    }
                },
                PostAdresPostcode = new StringFormField
                {
                    PropertyName = nameof(Relatie.PostAdresPostcode),
                    Label = TextSource.GetText("PostAdresPostcode"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50, validate: ShouldValidatePostAdres)
                    }
                },
                PostAdresPlaats = new StringFormField
                {
                    PropertyName = nameof(Relatie.PostAdresPlaats),
                    Label = TextSource.GetText("PostAdresPlaats"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50, validate: ShouldValidatePostAdres)
                    }
                },
                PostAdresLand = new StringFormField
                {
                    PropertyName = nameof(Relatie.PostAdresLand),
                    Label = TextSource.GetText("PostAdresLand"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50, validate: ShouldValidatePostAdres)
                    }
                },
                Telefoonnummer = new StringFormField
                {
                    PropertyName = nameof(RelatieForm.Telefoonnummer),
                    Label = TextSource.GetText("Telefoonnummer"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50)
                    }
                },
                MobielNummer = new StringFormField
                {
                    PropertyName = nameof(Relatie.MobielNummer),
                    Label = TextSource.GetText("MobielNummer"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50)
                    }
                },
                FaxNummer = new StringFormField
                {
                    PropertyName = nameof(Relatie.FaxNummer),
                    Label = TextSource.GetText("FaxNummer"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50)
                    }
                },

                Email = new StringFormField
                {
                    PropertyName = nameof(Relatie.Email),
                    Label = TextSource.GetText("Email"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.EmailMaxLength)
                    }
                },
                EmailFacturen = new StringFormField
                {
                    PropertyName = nameof(RelatieForm.EmailFacturen),
                    ValidationPropertyName = "EmailFactuur",
                    Label = TextSource.GetText("EmailFacturen"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.EmailMaxLength)
                    }
                },
                EmailHerinneringen = new StringFormField
                {
                    PropertyName = nameof(RelatieForm.EmailHerinneringen),
                    ValidationPropertyName = "EmailHerinnering",
                    Label = TextSource.GetText("EmailHerinneringen"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.EmailMaxLength)
                    }
                },

                Website = new StringFormField
                {
                    PropertyName = nameof(Relatie.Website),
                    Label = TextSource.GetText("Website"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50)
                    }
                },

                Iban = new StringFormField()
                {
                    PropertyName = nameof(Relatie.Iban),
                    Label = TextSource.GetText("Iban"),
                    LiveValidation = true,
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50),
                        FormFieldValidator.RemoteStringValidator(ValidateIban, TextSource.GetText("InvalidIbanError"))
                    }
                },
                Bic = new StringFormField
                {
                    PropertyName = nameof(Relatie.Bic),
                    Label = TextSource.GetText("Bic"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.BicMaxLength)
                    }
                },
                HasSepaMachtiging = new FormField<bool>
                {
                    PropertyName = nameof(Relatie.HasSepaMachtiging),
                    Label = TextSource.GetText("HasSepaMachtiging"),
                    DefaultValue = false
                },
                SepaMachtigingSoort = FormFieldHelper.EnumFormField(TextSource.GetText("SepaMachtigingSoort"), TextSource,
                    SepaMachtigingSoort.Eenmalig, null, nameof(RelatieForm.SepaMachtigingSoort)),
                SepaMachtigingId = new StringFormField
                {
                    PropertyName = nameof(Relatie.SepaMachtigingId),
                    Label = TextSource.GetText("SepaMachtigingId"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50, validate: ShouldValidateSepaMachtigingId)
                    }
                },
                SepaMachtigingDatumOndertekening = new DateFormField
                {
                    PropertyName = nameof(Relatie.SepaMachtigingDatumOndertekening),
                    Label = TextSource.GetText("SepaMachtigingDatumOndertekening"),
                    Validators = new List<FormFieldValidator<DateTime?>>
                    {
                        FormFieldValidator.MinimumDateValidator(ValidationConstants.MinimumDate),
                        FormFieldValidator.MaximumDateValidator(ValidationConstants.MaximumDate)
                    }
                },
                BtwNummer = new StringFormField
                {
                    PropertyName = nameof(Relatie.BtwNummer),
                    Label = TextSource.GetText("BtwNummer"),
                    LiveValidation = true,
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50),
                        FormFieldValidator.RemoteStringValidator(
                            Endpoints.Relaties.ValidateBtw,
                            () => !string.IsNullOrWhiteSpace(Form.BtwNummer.FormValue),
                            TextSource.GetText("BtwInvalidError"))
                    }
                },
                Soort = new StringFormField
                {
                    PropertyName = nameof(Relatie.Soort),
                    Label = TextSource.GetText("Soort"),
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.MaxLength50)
                    }
                },
                StandaardGrootboekRekening = new QueryablePickerFormField
                {
                    PropertyName = nameof(Relatie.StandaardGrootboekRekeningOmschrijving),
                    Label = TextSource.GetText("StandaardGrootboekRekeningOmschrijving"),
                    QueryPickerItemsFunc = SearchGrootboekRekeningen,
                    PickerItemType = PickerItemType.GrootboekTegenrekeningen,
                    CanClearValue = true
                },
                BetalingsTermijnDagen = new IntFormField
                {

                    PropertyName = "BetalingstermijnDagen",
                    Label = TextSource.GetText("BetalingstermijnDagen"),
                    Validators = new List<FormFieldValidator<int?>>
                    {
                        FormFieldValidator.MaxNullableIntValidator(RelatieForm.MaxValueBetalingsTemrijn),
                        FormFieldValidator.MinNullableIntValidator(RelatieForm.MinValueBetalingsTermijn)
                    }
                },
                MenhAllowMail = new FormField<bool>
                {
                    PropertyName = nameof(Relatie.MenHAllowMail),
                    Label = string.Format(TextSource.GetText("HenhMailText"), _userService.LoggedInUser.CurrentAdministratie.Id)
                },
                MenhAllowHerken = new FormField<bool>
                {
                    PropertyName = nameof(Relatie.MenHAllowHerken),
                    Label = string.Format(TextSource.GetText("MenhHerkenText"), _userService.LoggedInUser.CurrentAdministratie.Id)
                },
                Notitie = new StringFormField
                {
                    PropertyName = nameof(Relatie.Notitie),
                    Label = TextSource.GetText("Notitie"),
                    MaxLength = RelatieForm.NotitieMaxLength,
                    Validators = new List<FormFieldValidator<string>>
                    {
                        FormFieldValidator.MaxStringLengthValidator(RelatieForm.NotitieMaxLength)
                    }
                },
                GeenEmail = new FormField<bool>
                {
                    PropertyName = nameof(Relatie.GeenEmail),
                    Label = TextSource.GetText("GeenEmail"),
                }
            };

            // Created after Form exists and stored, so the Bedrijf trailing action can be removed
            // and restored with the same instance.
            _kvkSearchFormFieldAction = new FormFieldAction
            {
                Glyph = "\uE8B6",
                Action = ExecuteKvkSearch
            };
            // The form starts as Bedrijf (the default of BedrijfOfParticulier), so the KvK action
            // is shown from the start.
            Form.Bedrijf.TrailingAction = _kvkSearchFormFieldAction;

            // Keeps the Bedrijf label, validators and trailing action in step with the selected
            // kind.
            Form.BedrijfOfParticulier.OnValueChanged = OnBedrijfParticulierChanged;
            Form.Geslacht.CanClearValue = true;

            // Set default values
            Form.PostAdresIsVestigingsAdres.FormValue = true;
        }

        /// <summary>
        /// Called only in edit mode when _hasAbonnementenWithIncasso is true; each assignment
        /// replaces any earlier OnValueChanged handler on these seven fields instead of adding to
        /// it.
        /// </summary>
        private void AddOnBetalingsGegevensChangedEvent()
        {
            Form.Bedrijf.OnValueChanged = OnBetalingsGegevensChanged;
            Form.VestigingsAdresPlaats.OnValueChanged = OnBetalingsGegevensChanged;
            Form.SepaMachtigingSoort.OnValueChanged = OnBetalingsGegevensChanged;
            Form.SepaMachtigingId.OnValueChanged = OnBetalingsGegevensChanged;
            Form.SepaMachtigingDatumOndertekening.OnValueChanged = OnBetalingsGegevensChanged;
            Form.HasSepaMachtiging.OnValueChanged = OnBetalingsGegevensChanged;
            Form.Iban.OnValueChanged = OnBetalingsGegevensChanged;
        }

        /// <summary>
        /// Post address length checks apply only when the post address is not the same as the
        /// vestigingsadres.
        /// </summary>
        private bool ShouldValidatePostAdres()
        {
            return !Form.PostAdresIsVestigingsAdres.FormValue;
        }

        /// <summary>
        /// The mandate id length is checked only while a SEPA mandate is ticked.
        /// </summary>
        private bool ShouldValidateSepaMachtigingId()
        {
            return Form.HasSepaMachtiging.FormValue;
        }

        /// <summary>
        /// Blank input counts as valid without a service call. Otherwise the service result is
        /// returned, and a failed call counts as invalid.
        /// </summary>
        private async Task<ValidationResult> ValidateIban(string iban, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrWhiteSpace(iban))
            {
                return ValidationResult.FromBool(true);
            }

            var result = await _validationService.ValidateIban(iban, cancellationToken);

            if (result.Success && result.Result.IsValid)
            {
                // Side effect of a valid IBAN: the BIC field is filled from the response, with an
                // empty string when none is given.
                Form.Bic.FormValue = result.Result.Bic ?? string.Empty;
            }

            return result.Success ? result.Result : ValidationResult.FromBool(false);
        }
    }
}
