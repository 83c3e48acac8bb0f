/*
 * A reusable address form control that can fill its bound address fields from a postcode and
 * house-number lookup. The host binds four FormField<string> values for street, postcode, city and
 * country, while the control owns two search fields of its own. The toggle command switches
 * between search mode and manual entry and moves focus to the entry for the mode being entered.
 * The search command validates the two search fields, asks the relatie service for an address,
 * copies the result into the bound fields and leaves search mode. Validation or lookup failures
 * return early and leave the bound fields unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.Interfaces;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressFormView : ContentView
    {
        /// <summary>
        /// Defaults to true, so the control starts in search mode until a search succeeds or the
        /// toggle command flips it.
        /// </summary>
        public static readonly BindableProperty PostcodeSearchEnabledProperty = BindableProperty.Create(nameof(PostcodeSearchEnabled), typeof(bool), typeof(AddressFormView), true, BindingMode.OneWay);
        public bool PostcodeSearchEnabled
        {
            get => (bool)GetValue(PostcodeSearchEnabledProperty);
            set => SetValue(PostcodeSearchEnabledProperty, value);
        }

        /// <summary>
        /// Supplied by the host. A successful Search writes street and house number here, so this
        /// and the other three bound fields must be set before a search can complete.
        /// </summary>
        public static readonly BindableProperty AdresFieldProperty = BindableProperty.Create(nameof(AdresField), typeof(FormField<string>), typeof(AddressFormView), default, BindingMode.OneWay);
        public FormField<string> AdresField
        {
            get => (FormField<string>)GetValue(AdresFieldProperty);
            set => SetValue(AdresFieldProperty, value);
        }

        public static readonly BindableProperty PostcodeFieldProperty = BindableProperty.Create(nameof(PostcodeField), typeof(FormField<string>), typeof(AddressFormView), default, BindingMode.OneWay);
        public FormField<string> PostcodeField
        {
            get => (FormField<string>)GetValue(PostcodeFieldProperty);
            set => SetValue(PostcodeFieldProperty, value);
        }

        public static readonly BindableProperty PlaatsFieldProperty = BindableProperty.Create(nameof(PlaatsField), typeof(FormField<string>), typeof(AddressFormView), default, BindingMode.OneWay);
        public FormField<string> PlaatsField
        {
            get => (FormField<string>)GetValue(PlaatsFieldProperty);
            set => SetValue(PlaatsFieldProperty, value);
        }

        public static readonly BindableProperty LandFieldProperty = BindableProperty.Create(nameof(LandField), typeof(FormField<string>), typeof(AddressFormView), default, BindingMode.OneWay);
        public FormField<string> LandField
        {
            get => (FormField<string>)GetValue(LandFieldProperty);
            set => SetValue(LandFieldProperty, value);
        }

        /// <summary>
        /// Created in the constructor rather than bound. Both are cleared after a successful
        /// search.
        /// </summary>
        public FormField<string> SearchPostcodeField { get; set; }
        public FormField<string> SearchHuisnummerField { get; set; }

        public IMvxCommand TogglePostcodeSearchEnabledCommand { get; private set; }
        public IMvxAsyncCommand SearchCommand { get; private set; }

        /// <summary>
        /// The constructor reads labels and messages through this binder. As a property
        /// initializer, it is assigned before the constructor body runs.
        /// </summary>
        public IMvxLanguageBinder TextSource { get; } = new MvxLanguageBinder("SOLTALIX.App", "Relatie");

        private readonly IRelatieService _relatieService;

        public AddressFormView()
	    {
            // Both search fields reject an empty value with their own message and hide the
            // required marker in the hint label.
            SearchPostcodeField = new FormField<string>
            {
                PropertyName = nameof(SearchPostcodeField),
                Label = TextSource.GetText("Postcode"),
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.EmptyStringValidator(errorMessage: TextSource.GetText("PostcodeRequiredForSearch"))
                },
                ShowRequiredInHintLabel = false
            };

            SearchHuisnummerField = new FormField<string>
            {
                PropertyName = nameof(SearchHuisnummerField),
                Label = TextSource.GetText("Huisnummer"),
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.EmptyStringValidator(errorMessage: TextSource.GetText("HuisnummerRequiredForSearch"))
                },
                ShowRequiredInHintLabel = false
            };

            TogglePostcodeSearchEnabledCommand = new MvxCommand(TogglePostcodeSearchEnabled);
            SearchCommand = new MvxAsyncCommand(Search);

	        // Resolved from the MvvmCross container during construction, so IRelatieService must
	        // be registered before this view is created.
	        _relatieService = Mvx.IoCProvider.Resolve<IRelatieService>();

            // Runs last, after the search fields and commands are assigned, so the XAML bindings
            // find them already set.
            InitializeComponent();
        }

        private async Task Search()
        {
            SearchHuisnummerEntryField.UnfocusEntry();
            SearchPostcodeEntryField.UnfocusEntry();

            // Both fields are validated before either result is checked, so each can show its own
            // error even when the other also fails.
            await SearchHuisnummerField.Validate(true);
            await SearchPostcodeField.Validate(true);

            if (!SearchHuisnummerField.Valid || !SearchPostcodeField.Valid)
            {
                return;
            }

            var adresResult = await _relatieService.GetAddress(SearchPostcodeField.FormValue, SearchHuisnummerField.FormValue);
            if (!adresResult.Success)
            {
                // A failed lookup shows the service's message and title in an alert. The search
                // inputs are kept so the user can correct them and retry.
                Mvx.IoCProvider.Resolve<IUserDialogs>().Alert(adresResult.ErrorMessage, adresResult.ErrorTitle);

                return;
            }

            var adres = adresResult.Result;
            // Street and house number are joined with one space, e.g. "Dorpsstraat" and "12"
            // become "Dorpsstraat 12". The postcode is only reformatted when present, and a null
            // postcode stays null.
            AdresField.FormValue = adres.Straat + " " + adres.Huisnummer;
            LandField.FormValue = adres.Land;
            PlaatsField.FormValue = adres.Plaats;
            PostcodeField.FormValue = adres.Postcode?.FormatAsPostcode();

            // Search mode ends and the inputs are cleared only on success, after every bound field
            // has been filled.
            PostcodeSearchEnabled = false;
            SearchHuisnummerField.FormValue = string.Empty;
            SearchPostcodeField.FormValue = string.Empty;
        }

        private void TogglePostcodeSearchEnabled()
        {
            // Focus moves before the flag flips. Turning search off focuses the manual address
            // entry, and turning it on focuses the search postcode entry.
            if (PostcodeSearchEnabled)
            {
                AdresEntryField.FocusEntry();
            }
            else
            {
                SearchPostcodeEntryField.FocusEntry();
            }

            PostcodeSearchEnabled = !PostcodeSearchEnabled;
        }
    }
}
