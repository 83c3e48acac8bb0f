/*
 * Builds and submits a form that creates a new Activiteit. Prepare stores the caller's completion
 * callback and builds every form field, so the form exists before Initialize fills its pickers.
 * Initialize loads the sales VAT codes and, only when the cached administration settings enable
 * Kostenplaatsen, the Kostenplaats list. Saving validates the form and copies the fields into an
 * Activiteit; invoice-related values are kept only when Facturabel is set. It then calls the
 * activity service, and on success closes the view and passes the created record to the callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.UrenConfiguratie
{
    [TextResource]
    [PermissionRequired(PermissionKey.UrenConfiguratie, PermissionType.View)]
    public class ActiviteitFormViewModel : BaseViewModel<ActiviteitFormViewModel.Parameter>
    {
        /// <summary>
        /// Navigation parameter whose only content is the callback that receives the created
        /// Activiteit after a successful save.
        /// </summary>
        public class Parameter
        {
            public Action<Activiteit> OnCompletionAction { get; set; }
        }

        /// <summary>
        /// Copied from the parameter in Prepare and invoked directly after a successful save, so
        /// callers must supply a non-null action.
        /// </summary>
        private Action<Activiteit> _onCompletionAction;
        /// <summary>
        /// Stays false until GetKostenplaatsen reads the settings. It also decides whether
        /// SaveActiviteit sends a KostenplaatsId at all.
        /// </summary>
        private bool _useKostenplaatsen;

        private readonly IActiviteitenService _activiteitenService;
        private readonly IPickerItemService _pickerItemService;
        private readonly ISettingsService _settingsService;
        private readonly IKostenplaatsService _kostenplaatsService;

        /// <summary>
        /// Replaced as a whole by CreateForm. The loaders, validators and SaveActiviteit all reach
        /// the fields through this instance.
        /// </summary>
        public ActiviteitForm Form { get; private set; }

        public IMvxAsyncCommand SaveCommand { get; }
        /// <summary>
        /// Goes through SetProperty, so bindings are notified when the settings turn the feature
        /// on.
        /// </summary>
        public bool UseKostenplaatsen
        {
            get => _useKostenplaatsen;
            private set => SetProperty(ref _useKostenplaatsen, value);
        }

        public ActiviteitFormViewModel(IActiviteitenService activiteitenService, IPickerItemService pickerItemService, ISettingsService settingsService, IKostenplaatsService kostenplaatsService)
        {
            _activiteitenService = activiteitenService;
            _pickerItemService = pickerItemService;
            _settingsService = settingsService;
            _kostenplaatsService = kostenplaatsService;
            SaveCommand = new MvxAsyncCommand(SaveActiviteit);
        }

        public override void Prepare(Parameter parameter)
        {
            // Prepare runs before Initialize, so CreateForm here guarantees Form and its fields
            // exist when the loaders assign picker items.
            _onCompletionAction = parameter.OnCompletionAction;

            CreateForm();
        }

        public override async Task Initialize()
        {
            // Both loads run concurrently. Each one shows its own error for an unsuccessful result
            // instead of throwing, so one failed load does not stop the other.
            await Task.WhenAll(GetVerkoopBtwCodes(), GetKostenplaatsen());
        }

        private async Task GetKostenplaatsen()
        {
            var settings = await _settingsService.GetAdministratieSettingsFromCache();
            // Missing settings count as disabled, and the Kostenplaats list is then never
            // requested.
            UseKostenplaatsen = settings?.UseKostenplaatsen ?? false;

            if (UseKostenplaatsen)
            {
                await GetKostenplaatsenImpl();
            }
        }

        private async Task GetVerkoopBtwCodes()
        {
            var result = await _pickerItemService.GetPickerItems(Constants.Enums.PickerItemType.VerkoopBtwCodes);

            if (result.Success)
            {
                // On failure the BtwCode field keeps no picker items, and the error is shown
                // instead.
                Form.BtwCode.PickerItems = result.Result;
            }
            else
            {
                ShowErrorResultIfUnsuccessful(result);
            }
        }

        private async Task GetKostenplaatsenImpl()
        {
            var kostenplaatsenResult = await _kostenplaatsService.GetKostenplaatsen();

            if (kostenplaatsenResult.Success)
            {
                // Fills the list that the Kostenplaats picker offers; it is reached only when
                // UseKostenplaatsen is true.
                Form.Kostenplaats.Kostenplaatsen = kostenplaatsenResult.Result;
            }
            else
            {
                ShowErrorResultIfUnsuccessful(kostenplaatsenResult);
            }
        }

        /// <summary>
        /// Supplied as QueryPickerItemsFunc to the Tegenrekening field. It returns an empty list on
        /// failure, so the picker always receives a sequence and never null.
        /// </summary>
        private async Task<IEnumerable<IPickerItem>> SearchTegenrekening(string query)
        {
            var result = await _pickerItemService.SearchPickerItems(Constants.Enums.PickerItemType.GrootboekTegenrekeningen, query);

            if (result.Success)
            {
                return result.Result;
            }

            ShowErrorResultIfUnsuccessful(result);

            return new List<IPickerItem>();
        }

        private async Task SaveActiviteit()
        {
            // On failed validation, live validation is switched on and the method returns before
            // the loading indicator or the service call.
            if (!await Form.Validate())
            {
                Form.SetLiveValidation();
                return;
            }

            try
            {
                // The finally block hides this indicator on every path, including success, an
                // unsuccessful result and a caught exception.
                await UserDialogs.ShowDefaultLoading(0);

                var facturabel = Form.Facturabel.FormValue;
                var activiteit = new Activiteit()
                {
                    Actief = true,
                    Facturabel = facturabel,
                    Naam = Form.Naam.FormValue,
                    Omschrijving = Form.Omschrijving.FormValue,
                    Uurtarief = Form.UurTarief.FormValue,
                    Kilometertarief = Form.KilometerTarief.FormValue
                };

                // Example: with Facturabel off, FactuurOmschrijving, BtwCode, KostenplaatsId and
                // GrootboekRekeningId are all sent as null, even when those fields were filled in.
                activiteit.FactuurOmschrijving = facturabel ? Form.FactuurOmschrijving.FormValue : null;
                // Reads Id without a null check. This relies on the BtwCode NotNullValidator,
                // which requires a value whenever Facturabel is set.
                activiteit.BtwCode = facturabel ? Form.BtwCode.FormValue.Id : null;
                // KostenplaatsId needs both Facturabel and the Kostenplaatsen setting, and an
                // empty picker gives null.
                activiteit.KostenplaatsId = facturabel && UseKostenplaatsen
                    ? Form.Kostenplaats.FormValue?.Id
                    : null;
                activiteit.GrootboekRekeningId = facturabel
                    ? Form.Tegenrekening.FormValue?.Id.ToNullableInt()
                    : null;

                var result = await _activiteitenService.CreateActiviteit(activiteit);

                if (result.Success)
                {
                    // Closes first and only then hands the created record to the callback.
                    await Close();
                    _onCompletionAction.Invoke(result.Result);
                }
                else
                {
                    ShowErrorResultIfUnsuccessful(result);
                }
            }
            catch (EbValidationException validationException)
            {
                // A field-level validation error is attached to the form when
                // AddFieldValidationError accepts its PropertyName. Otherwise the message falls
                // back to an alert.
                if (Form.AddFieldValidationError(validationException.PropertyName, validationException.Message))
                {
                    Form.SetLiveValidation();
                }
                else
                {
                    UserDialogs.Alert(validationException.Message);
                }
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        private void CreateForm()
        {
            // Each field's PropertyName is the name that validation errors from SaveActiviteit are
            // matched against.
            Form = new ActiviteitForm();

            Form.Naam = new StringFormField
            {
                MaxLength = ActiviteitForm.NaamMaxLength,
                Label = "Naam",
                PropertyName = "Naam",
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.EmptyStringValidator(),
                    FormFieldValidator.MaxStringLengthValidator(ActiviteitForm.NaamMaxLength)
                }
            };

            Form.Omschrijving = new StringFormField
            {
                PropertyName = "Omschrijving",
                Label = "Omschrijving"
            };

            Form.Facturabel = new FormField<bool>
            {
                PropertyName = "Facturabel",
                Label = TextSource.GetText("Facturabel")
            };

            // The tariff validators require at least one tariff when Facturabel is set. Example:
            // Facturabel on with both tariffs empty makes both fields fail with the same message;
            // filling Kilometertarief makes the Uurtarief condition false. With Facturabel off,
            // neither tariff is required, and both stay capped at MaxValueTarief.
            Form.UurTarief = new CurrencyFormField
            {
                PropertyName = "Uurtarief",
                Label = "Uurtarief",
                ShowRequiredInHintLabel = false,
                Validators = new List<FormFieldValidator<double?>>()
                {
                    FormFieldValidator.NotNullValidator<double?>(() => Form.Facturabel.FormValue && !Form.KilometerTarief.HasValue, TextSource.GetText("UurOrKilometerTariefRequiredValidator")),
                    FormFieldValidator.MaxDoubleValidator(ActiviteitForm.MaxValueTarief, string.Format(TextSource.GetText("MaxValueValidatorUurTarief"), ActiviteitForm.MaxValueTarief))
                }
            };

            Form.KilometerTarief = new CurrencyFormField
            {
                PropertyName = "Kilometertarief",
                Label = "Kilometertarief",
                ShowRequiredInHintLabel = false,
                Validators = new List<FormFieldValidator<double?>>()
                {
                    FormFieldValidator.NotNullValidator<double?>(() => Form.Facturabel.FormValue && !Form.UurTarief.HasValue, TextSource.GetText("UurOrKilometerTariefRequiredValidator")),
                    FormFieldValidator.MaxDoubleValidator(ActiviteitForm.MaxValueTarief)
                }
            };

            Form.FactuurOmschrijving = new StringFormField()
            {
                PropertyName = "FactuurOmschrijving",
                Label = "Factuuromschrijving",
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.MaxStringLengthValidator(ActiviteitForm.FactuurOmschrijvingMaxLength),
                }
            };

            // Required only while Facturabel is set, which keeps the unchecked Id read in
            // SaveActiviteit from seeing null.
            Form.BtwCode = new PickerFormField()
            {
                PropertyName = "BtwCode",
                ValidationPropertyName = "BtwCode",
                Label = "Btw-code",
                Validators = new List<FormFieldValidator<IPickerItem>> { FormFieldValidator.NotNullValidator<IPickerItem>(() => Form.Facturabel.FormValue) },
                PickerItemType = Constants.Enums.PickerItemType.VerkoopBtwCodes,
            };

            // Items come from the server search in SearchTegenrekening rather than a preloaded
            // list. The field is also required only while Facturabel is set.
            Form.Tegenrekening = new QueryablePickerFormField()
            {
                PropertyName = "GrootboekRekeningId",
                ValidationPropertyName = "GrootboekRekeningId",
                Label = "Tegenrekening",
                Validators = new List<FormFieldValidator<IPickerItem>> { FormFieldValidator.NotNullValidator<IPickerItem>(() => Form.Facturabel.FormValue) },
                QueryPickerItemsFunc = SearchTegenrekening,
                PickerItemType = Constants.Enums.PickerItemType.GrootboekTegenrekeningen,
            };

            // Has no validators, so the Kostenplaats is optional. Its list is filled by
            // GetKostenplaatsenImpl.
            Form.Kostenplaats = new KostenplaatsPickerFormField()
            {
                PropertyName = "KostenplaatsId",
                ValidationPropertyName = "KostenplaatsId",
                Label = "Kostenplaats"
            };
        }

        /// <summary>
        /// Typed accessors over the base Form's field storage, with each getter looking up its
        /// field by the property's own name. The constants are the limits used by the validators in
        /// CreateForm.
        /// </summary>
        public class ActiviteitForm : Form
        {
            public const int NaamMaxLength = 50;
            public const int FactuurOmschrijvingMaxLength = 50;
            public const int MaxValueTarief = 100000;

            public FormField<string> Naam
            {
                get => GetFormField<string>(nameof(Naam));
                set => SetFormField(value);
            }

            public FormField<string> Omschrijving
            {
                get => GetFormField<string>(nameof(Omschrijving));
                set => SetFormField(value);
            }

            public CurrencyFormField UurTarief
            {
                get => GetTypedFormField<CurrencyFormField>(nameof(UurTarief));
                set => SetFormField(value);
            }

            public CurrencyFormField KilometerTarief
            {
                get => GetTypedFormField<CurrencyFormField>(nameof(KilometerTarief));
                set => SetFormField(value);
            }

            public FormField<bool> Facturabel
            {
                get => GetFormField<bool>(nameof(Facturabel));
                set => SetFormField(value);
            }

            public FormField<string> FactuurOmschrijving
            {
                get => GetFormField<string>(nameof(FactuurOmschrijving));
                set => SetFormField(value);
            }

            public PickerFormField BtwCode
            {
                get => GetPickerFormField(nameof(BtwCode));
                set => SetFormField(value);
            }

            public QueryablePickerFormField Tegenrekening
            {
                get => GetQueryablePickerFormField(nameof(Tegenrekening));
                set => SetFormField(value);
            }

            public KostenplaatsPickerFormField Kostenplaats
            {
                get => GetTypedFormField<KostenplaatsPickerFormField>(nameof(Kostenplaats));
                set => SetFormField(value);
            }
        }
    }
}
