/*
 * Edits an existing MutatieRegel or creates a new one in a form, then hands it to the caller
 * through a callback. Prepare copies the navigation parameters into fields and builds the form.
 * Initialize then loads settings, Kostenplaatsen and, when a VAT option is requested, the Btw
 * codes. After that it fills the form from the given line, or starts a new line that preselects
 * the last Tegenrekening. VAT is recalculated when the amount loses focus or the code changes, and
 * a hand-entered VAT amount that does not fit the rate switches the code to an "AFW" one. Saving
 * recalculates VAT, validates the form, writes it into the model, invokes the callback and closes
 * the view.
 */
using Acr.UserDialogs;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.ViewModels.Mutaties
{
    public class MutatieRegelFormViewModel : BaseViewModel<MutatieRegelFormViewModel.Parameter>
    {
        /// <summary>
        /// A new binder is created on every access, and it looks up texts under "SOLTALIX.App" /
        /// "Mutaties".
        /// </summary>
        public override IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", "Mutaties");

        public MutatieRegelForm Form { get; protected set; }

        public MutatieRegel MutatieRegel { get; private set; }

        public IMvxAsyncCommand SaveCommand { get; }

        public string Title { get; set; }

        public bool HasBtwOption { get; set; }

        private readonly IPickerItemService _pickerItemService;

        private readonly IKostenplaatsService _kostenplaatsService;

        private readonly ISettingsService _settingsService;

        private readonly IGrootboekService _grootboekService;

        private readonly IBtwCodesService _btwCodesService;

        private MutatieSoort _mutatieSoort;

        private Action<MutatieRegel> _onCompletionAction;

        private bool _useKostenplaatsen;

        public bool UseKostenplaatsen
        {
            get => _useKostenplaatsen;
            private set
            {
                SetProperty(ref _useKostenplaatsen, value);
            }
        }

        /// <summary>
        /// Used only when no MutatieRegel is passed in, to preselect the Tegenrekening of a new
        /// line.
        /// </summary>
        private int? _lastGrootboekTegenrekeningId;

        /// <summary>
        /// Compared with each code's Einddatum in GetActiveBtwPickerItems. While null, every code
        /// that has an Einddatum is filtered out, because a lifted comparison with null is false.
        /// </summary>
        private DateTime? _mutatieDatum;

        /// <summary>
        /// Chooses between the gross formula (amount includes VAT) and the net formula in both VAT
        /// calculations.
        /// </summary>
        private bool _inclusiefBtw;

        /// <summary>
        /// Id of the Btwcode to preselect. When it is null, the first loaded code is selected.
        /// </summary>
        public string _lastBtwCodeId;

        public MutatieRegelFormViewModel(IPickerItemService pickerItemService,
            IKostenplaatsService kostenplaatsService, ISettingsService settingsService,
            IGrootboekService grootboekService, IBtwCodesService btwCodesService)
        {
            _pickerItemService = pickerItemService;
            _kostenplaatsService = kostenplaatsService;
            _settingsService = settingsService;
            _grootboekService = grootboekService;
            _btwCodesService = btwCodesService;

            SaveCommand = new MvxAsyncCommand(SaveMutatieRegel);
        }

        /// <summary>
        /// Runs before Initialize, so the form already exists when Initialize fills it. A null
        /// MutatieRegel means add mode, which selects the title text.
        /// </summary>
        public override void Prepare(Parameter parameter)
        {
            _mutatieSoort = parameter.Soort;
            _onCompletionAction = parameter.OnCompletionAction;
            _lastGrootboekTegenrekeningId = parameter.LastGrootboekTegenrekeningId;
            _mutatieDatum = parameter.MutatieDatum;
            _inclusiefBtw = parameter.IsInclusiefBtw;
            _lastBtwCodeId = parameter.LastBtwCodeId;

            MutatieRegel = parameter.MutatieRegel;
            HasBtwOption = parameter.HasBtwOptions;

            Title = parameter.MutatieRegel != null ?
                TextSource.GetText("MutatieRegelBewerken") :
                TextSource.GetText("MutatieRegelToevoegen");

            CreateForm();
        }

        public override async Task Initialize()
        {
            var administratieSettings = await _settingsService.GetAdministratieSettingsFromCache();
            // Missing settings count as not using Kostenplaatsen. This must be set before
            // GetKostenplaatsen, which does nothing while it is false.
            UseKostenplaatsen = administratieSettings?.UseKostenplaatsen ?? false;

            await GetKostenplaatsen();

            if (HasBtwOption)
            {
                await SetupBtwFormFields();
            }

            if (MutatieRegel != null)
            {
                // The passed instance stays in MutatieRegel, so saving updates that same object.
                Form.UpdateForm(MutatieRegel);
            }
            else
            {
                MutatieRegel = new MutatieRegel();

                if (_lastGrootboekTegenrekeningId.HasValue)
                {
                    // Only the code and description are fetched, to rebuild the picker display
                    // text. For example, "8000" and "Omzet" become "8000 - Omzet".
                    var (grootboekCode, grootboekOmschrijving) =
                        await _grootboekService.GetGrootboekData(_lastGrootboekTegenrekeningId.Value);
                    var lastGrootboekTegenrekeningDisplayName = grootboekCode + " - " + grootboekOmschrijving;
                    // The Id is the account number as text, for example 42 becomes "42", matching
                    // the string ids the picker uses.
                    Form.Tegenrekening.FormValue = new PickerItem
                    {
                        Id = _lastGrootboekTegenrekeningId.ToString(),
                        DisplayName = lastGrootboekTegenrekeningDisplayName
                    };
                }
            }
        }

        private void CreateForm()
        {
            Form = new MutatieRegelForm(TextSource, _mutatieSoort);

            // The Tegenrekening picker searches on demand, and the Btwcode picker shows only codes
            // still valid on the mutation date.
            Form.Tegenrekening.QueryPickerItemsFunc = SearchTegenrekening;
            Form.Btwcode.GetActivePickerItemsFunc = GetActiveBtwPickerItems;
        }

        private async Task SetBtwCodes()
        {
            var btwCodes = await GetBtwCodes();
            if (btwCodes.Success)
            {
                // On failure the picker keeps whatever items it had.
                Form.Btwcode.PickerItems = btwCodes.Result;
            }
            else
            {
                ShowErrorResultIfUnsuccessful(btwCodes);
            }
        }

        private async Task<ServiceResult<IList<BtwCode>>> GetBtwCodes()
        {
            // GeldOntvangen and FactuurVerstuurd load sales codes, while GeldUitgegeven and
            // FactuurOntvangen load purchase codes. Any other soort throws, and that exception
            // reaches whichever caller asked for codes.
            switch (_mutatieSoort)
            {
                case MutatieSoort.GeldOntvangen:
                case MutatieSoort.FactuurVerstuurd:
                    return await _btwCodesService.GetVerkoopBtwCodes();

                case MutatieSoort.GeldUitgegeven:
                case MutatieSoort.FactuurOntvangen:
                    return await _btwCodesService.GetInkoopBtwCodes();

                default:
                    throw new NotImplementedException($"Btwcodes for {_mutatieSoort} not specified");
            }
        }

        private async Task<IEnumerable<IPickerItem>> SearchTegenrekening(string query)
        {
            var tegenrekeningen = await _pickerItemService.SearchMutatieGrootboekTegenRekeningen(_mutatieSoort, query);

            if (tegenrekeningen.Success)
            {
                return tegenrekeningen.Result;
            }

            // An empty list lets the picker show no results after the error message instead of
            // failing the search.
            ShowErrorResultIfUnsuccessful(tegenrekeningen);
            return new List<IPickerItem>();
        }

        private async Task GetKostenplaatsen()
        {
            if (UseKostenplaatsen)
            {
                var kostenplaatsenResult = await _kostenplaatsService.GetKostenplaatsen();
                if (kostenplaatsenResult.Success)
                {
                    Form.Kostenplaats.Kostenplaatsen = kostenplaatsenResult.Result;
                }
                else
                {
                    ShowErrorResultIfUnsuccessful(kostenplaatsenResult);
                }
            }
        }

        private async Task SetupBtwFormFields()
        {
            await SetBtwCodes();

            if (HasBtwOption)
            {
                // Marks the amount label so the user knows whether the amount is entered including
                // or excluding VAT.
                Form.Bedrag.Label += _inclusiefBtw ? " (incl)" : " (excl)";
            }

            if (_lastBtwCodeId != null)
            {
                Form.Btwcode.SetSelectedById(_lastBtwCodeId);
            }
            else
            {
                // If loading failed or returned no codes, a null id is passed.
                Form.Btwcode.SetSelectedById(Form.Btwcode.PickerItems?.FirstOrDefault()?.Id);
            }

            // Both triggers recalculate VAT, so changing either the amount or the code keeps the
            // VAT field in step.
            Form.Bedrag.OnFieldUnfocused = CalculateBtw;
            Form.Btwcode.OnValueChanged = CalculateBtw;
            Form.Btwcode.Refreshable = false;
            Form.Btwcode.Validators = new List<FormFieldValidator<IPickerItem>>
            {
                FormFieldValidator.NotNullValidator<IPickerItem>()
            };

            Form.Btw.Validators = new List<FormFieldValidator<double?>>
            {
                FormFieldValidator.NotNullValidator<double?>()
            };
            // Only a direct edit of the VAT amount runs the deviation check.
            Form.Btw.OnFieldUnfocused = async () => await BtwBedragChanged();
        }

        /// <summary>
        /// When BTW value changed, calculate an BTW tariff and the Btwcode should match.
        /// If not calculated result in an afwijking tariff 
        /// </summary>
        private async Task BtwBedragChanged()
        {
            // For example, at 21% with an exclusive amount of 100, a VAT of 21 gives 21 / 21 * 100
            // = 100, which matches. A VAT of 20 gives 95.24, which differs. If the percentage is
            // null, the calculated base is null and differs from any non-null amount.
            var btwPercentage = await GetCurrentBtwPercentage();
            var berekendBasisBedrag = Form.Btw.FormValue / btwPercentage * 100;
            // With VAT included, the base is the amount minus VAT, so 121 with VAT 21 gives 100.
            var basisBedrag = _inclusiefBtw ? Form.Bedrag.FormValue - Form.Btw.FormValue : Form.Bedrag.FormValue;

            // The values are compared as exact doubles, so a rounding difference also counts as a
            // deviation.
            if (berekendBasisBedrag != basisBedrag)
            {
                // The first code whose id contains "AFW" is taken. If there is none, the selection
                // stays unchanged.
                var afwijkingCode = Form.Btwcode.PickerItems?.FirstOrDefault(x => x.Id.Contains("AFW"));
                if (afwijkingCode != null)
                {
                    Form.Btwcode.SetSelectedById(afwijkingCode.Id);
                }
            }
        }

        /// <summary>
        /// Awaits the percentage lookup. When an "AFW" code is selected, the VAT field holds a
        /// manually entered value and is left as is.
        /// </summary>
        private async void CalculateBtw()
        {
            await CalculateBtwAsync();
        }

        private async Task CalculateBtwAsync()
        {
            // The lookup runs before the "AFW" check, so a failed code load still shows its error.
            var btwPercentage = await GetCurrentBtwPercentage();
            var totaalBedrag = Form.Bedrag.FormValue;

            if (Form.Btwcode.FormValue?.Id?.Contains("AFW") == true)
            {
                // do not calculate btw because form field is used to give a value in
                // bookkeeping administration.
                return;
            }

            // A missing percentage also clears VAT to 0, which covers codes that are unmatched or
            // not selected.
            if (btwPercentage is null or 0)
            {
                Form.Btw.FormValue = 0;
                return;
            }

            if (_inclusiefBtw)
            {
                // Gross formula: 121 / (100 + 21) * 21 = 21.
                Form.Btw.FormValue = Form.Bedrag.FormValue / (100 + btwPercentage) * btwPercentage;
            }
            else
            {
                // Net formula: 100 / 100 * 21 = 21. A null amount gives a null VAT through lifted
                // arithmetic.
                Form.Btw.FormValue = totaalBedrag / 100 * btwPercentage;
            }
        }

        /// <summary>
        /// Fetches the code list again on every call and matches the selected picker id against
        /// BtwCode.Code. Returns null if the lookup fails, nothing is selected or nothing matches.
        /// </summary>
        private async Task<double?> GetCurrentBtwPercentage()
        {
            var btwCodes = await GetBtwCodes();
            if (!btwCodes.Success)
            {
                ShowErrorResultIfUnsuccessful(btwCodes);
                return null;
            }

            return btwCodes.Result?.FirstOrDefault(c => c.Code == Form.Btwcode.FormValue?.Id)
                ?.Percentage;
        }

        private IEnumerable<IPickerItem> GetActiveBtwPickerItems(IEnumerable<IPickerItem> pickerItems)
        {
            // Each item is cast to BtwCode to read Einddatum. Codes without an end date are always
            // kept, and dated codes are kept only if they end after _mutatieDatum.
            return pickerItems.Select(x => x as BtwCode).Where(x =>
            {
                if (x.Einddatum != null)
                {
                    return x.Einddatum > _mutatieDatum;
                }

                return true;
            });
        }

        private async Task SaveMutatieRegel()
        {
            // The amount triggers a recalculation only when it loses focus, so VAT is recomputed
            // here in case the user saves straight from that field.
            if (HasBtwOption)
            {
                await CalculateBtwAsync();
            }

            var formIsValid = await Form.Validate();

            if (!formIsValid)
            {
                // Live validation makes fields revalidate as the user corrects them, and the view
                // stays open.
                Form.SetLiveValidation(true);
                return;
            }

            try
            {
                UserDialogs.ShowLoading();
                // The model is written before the callback, so the caller receives the updated
                // values in the same instance.
                Form.UpdateModel(MutatieRegel);

                _onCompletionAction?.Invoke(MutatieRegel);

                await NavigationService.Close(this);
            }
            catch (EbValidationException valEx)
            {
                // An error tied to a known property is shown on that field. Otherwise it is shown
                // as an alert.
                var fieldValidationErrorAdded = Form.AddFieldValidationError(valEx.PropertyName, valEx.Message);

                if (fieldValidationErrorAdded)
                {
                    Form.SetLiveValidation(true);
                }
                else
                {
                    UserDialogs.Alert(valEx.Message);
                }
            }
            finally
            {
                // Runs on every path, including after the view has closed, so the loading
                // indicator never stays up.
                UserDialogs.HideLoading();
            }
        }

        /// <summary>
        /// Carries everything Prepare reads. A null MutatieRegel opens the form in add mode.
        /// </summary>
        public class Parameter
        {
            public Action<MutatieRegel> OnCompletionAction { get; set; }

            public MutatieSoort Soort { get; set; }

            public MutatieRegel MutatieRegel { get; set; }

            public int? LastGrootboekTegenrekeningId { get; set; }

            public DateTime? MutatieDatum { get; set; }

            public bool IsInclusiefBtw { get; set; }

            public bool HasBtwOptions { get; set; }

            public string LastBtwCodeId { get; set; }
        }

        public class MutatieRegelForm : Form<MutatieRegel>
        {
            private MutatieSoort _mutatieSoort;

            public MutatieRegelForm(IMvxLanguageBinder textSource, MutatieSoort mutatieSoort)
                : base(textSource)
            {
                _mutatieSoort = mutatieSoort;
            }

            protected override void InitializeForm(IMvxLanguageBinder textSource)
            {
                Bedrag.Label = "Bedrag";
                // The amount is required and must lie between -99999999999 and 999999999999.
                Bedrag.Validators = new List<FormFieldValidator<double?>>()
                {
                    FormFieldValidator.NotNullValidator<double?>(),
                    FormFieldValidator.MinDoubleValidator(-99999999999),
                    FormFieldValidator.MaxDoubleValidator(999999999999)
                };

                // Only FactuurOntvangen uses the purchase picker type, and every other soort uses
                // the sales type.
                if (_mutatieSoort == MutatieSoort.FactuurOntvangen)
                {
                    Btwcode.PickerItemType = PickerItemType.InkoopBtwCodes;
                }
                else
                {
                    Btwcode.PickerItemType = PickerItemType.VerkoopBtwCodes;
                }

                Btwcode.Label = "Btw-code";
                Btwcode.CanClearValue = false;
                Btwcode.Refreshable = false;

                Tegenrekening.Label = "Tegenrekening";
                Tegenrekening.Validators = new List<FormFieldValidator<IPickerItem>>
                {
                    FormFieldValidator.NotNullValidator<IPickerItem>()
                };
                Tegenrekening.PickerItemType = PickerItemType.MutatieGrootboekTegenrekeningen;

                Kostenplaats.Label = "Kostenplaats";
                // Both names point at KostenplaatsId, so validation errors reported for that
                // property land on this field.
                Kostenplaats.PropertyName = "KostenplaatsId";
                Kostenplaats.ValidationPropertyName = "KostenplaatsId";
                Kostenplaats.CanClearValue = true;
            }

            /// <summary>
            /// Each field is fetched by the name of the MutatieRegel property it maps to, which
            /// ties form fields to model properties.
            /// </summary>
            public CurrencyFormField Bedrag => GetTypedFormField<CurrencyFormField>(nameof(MutatieRegel.Bedrag));
            public QueryablePickerFormField Tegenrekening => GetQueryablePickerFormField(nameof(MutatieRegel.TegenrekeningId));
            public KostenplaatsPickerFormField Kostenplaats => GetKostenplaatsPickerFormField(nameof(MutatieRegel.KostenplaatsId));
            public PickerFormField Btwcode => GetPickerFormField(nameof(MutatieRegel.BtwCode));
            public CurrencyFormField Btw => GetTypedFormField<CurrencyFormField>(nameof(MutatieRegel.Btw));
        }
    }
}
