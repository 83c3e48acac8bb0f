/*
 * Drives a five-digit pin screen in one of three modes, chosen by Prepare before the view appears:
 * checking the stored pin at login, creating a new pin, or changing it. Digit and backspace
 * commands edit EnteredPincode, and reaching five digits hands the entry to the mode's handler.
 * Creating asks twice and saves the pin once both entries match; changing first checks the current
 * pin and then reuses the creation steps. A successful login, by pin or biometrics, passes through
 * NavigateToNextStep, which checks connectivity, API version and the current administratie before
 * moving on to the walkthrough, an administratie choice or the main tabs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Models;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Services;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders.Interfaces;
using SOLTALIX.App.Core.ViewModels.Commands;
using SOLTALIX.App.Core.ViewModels.Settings;
using SOLTALIX.App.Core.ViewModels.Utility;
using SOLTALIX.App.Core.Wrappers.Biometric;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SnackbarDuration = SOLTALIX.App.Core.Wrappers.Interfaces.SnackbarDuration;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Exceptions;
using IUserService = SOLTALIX.App.Core.Services.Interfaces.IUserService;

namespace SOLTALIX.App.Core.ViewModels.Auth
{
    /// <summary>
    /// Prepare receives the Params class declared below through the MvvmCross navigation interface.
    /// </summary>
    [TextResource]
    public class PincodeViewModel : BaseBiometricViewModel, IMvxViewModel<PincodeViewModel.Params>
    {
        /// <summary>
        /// The environment label is hidden in production and on the change screen.
        /// </summary>
        public bool ShowEnvironment => Type != PincodeViewType.Change && Endpoints.CurrentEnvironment.Environment != EnvironmentType.Production;
        public string Environment => Endpoints.CurrentEnvironment.Environment.ToString("G");
        public string Title
        {
            get
            {
                switch (Type)
                {
                    case PincodeViewType.Validate:
                        return TextSource.GetText("TitleValidate");
                    case PincodeViewType.Create:
                        return TextSource.GetText("TitleCreate");
                    case PincodeViewType.Change:
                        return TextSource.GetText("TitleChange");
                    default:
                        return string.Empty;
                }
            }
        }

        public PincodeViewType Type { get; private set; }
        /// <summary>
        /// Other members read _enteredPincode directly; it holds the same value, and this setter
        /// also raises the change notification.
        /// </summary>
        public string EnteredPincode { get => _enteredPincode; set => SetProperty(ref _enteredPincode, value); }
        public string Explanation { get => _explanation; set => SetProperty(ref _explanation, value); }

        /// <summary>
        /// Copied from Params and read only by ShouldAuthenticateUsingBiometricOnViewAppeared.
        /// </summary>
        private bool _activateBiometricOnAppear;
        /// <summary>
        /// Entry stops growing at this length and is processed exactly when the length is reached.
        /// </summary>
        private const int PincodeLength = 5;
        private readonly IAuthService _authService;
        private readonly ISnackbar _snackbar;
        private readonly IWalkthroughService _walkthroughService;
        private readonly IApiVersionService _apiVersionService;
        private string _explanation;
        private string _enteredPincode;
        /// <summary>
        /// Holds the first entry while the user confirms a new pin; RestartCreatePincode clears it.
        /// </summary>
        private string _firstEnteredPincode;
        private bool _isInValidationMode;
        /// <summary>
        /// True between the first and second entry of a new pin. It has no notifying setter, so
        /// code that changes it raises ShowIntro by hand.
        /// </summary>
        private bool _isConfirmingPincode;
        /// <summary>
        /// Used in Change mode only: false until the current pin has been validated, after which
        /// five-digit entries go to CreatePin. Nothing sets it back to false.
        /// </summary>
        private bool _validatedForPinChange;

        public bool IsInValidationMode
        {
            get => _isInValidationMode;
            // ShowIntro depends on this value, so its change is announced too.
            set { SetProperty(ref _isInValidationMode, value); RaisePropertyChanged(() => ShowIntro); }
        }

        public bool BiometricLoginAvailable => BiometricAvailable && Type == PincodeViewType.Validate;
        public bool ShowIntro => !IsInValidationMode && !_isConfirmingPincode && Type != PincodeViewType.Change;

        /// <summary>
        /// Empty when no user is logged in.
        /// </summary>
        public string UserName => UserService.LoggedInUser?.Name ?? string.Empty;

        public IMvxCommand OptionsCommand { get; }

        public IMvxAsyncCommand<string> NumberButtonCommand { get; }

        public IMvxAsyncCommand BiometricButtonCommand { get; }

        public IMvxCommand BackspaceCommand { get; }

        public PincodeViewModel(
            IUserService userService,
            IAuthService authService,
            IBiometricAuthenticationService biometricAuthenticationService,
            ISnackbar snackbar,
            IWalkthroughService walkthroughService,
            IApiVersionService apiVersionService) : base(
            userService,
            biometricAuthenticationService)
        {
            EnteredPincode = string.Empty;
            OptionsCommand = new MvxCommand(ShowOptions);
            NumberButtonCommand = new AsyncCommand<string>(NumberPinButtonClicked);
            BackspaceCommand = new MvxAsyncCommand(
                BackspaceButtonClicked);
            BiometricButtonCommand = new MvxAsyncCommand(AuthenticateUsingBiometricIfEnabled);

            _authService = authService;
            _snackbar = snackbar;
            _walkthroughService = walkthroughService;
            _apiVersionService = apiVersionService;
        }

        public void Prepare(Params parameter)
        {
            // Type is set here and read by many other members, so Prepare has to run before any
            // command is used.
            Type = parameter.PincodeViewType;
            _activateBiometricOnAppear = parameter.ActivateBiometricOnAppear;

            // Only the login check starts in validation mode.
            IsInValidationMode = Type == PincodeViewType.Validate;

            switch (Type)
            {
                case PincodeViewType.Change:
                    Explanation = TextSource.GetText("EnterPincodeForChange");
                    break;
                case PincodeViewType.Validate:
                    Explanation = TextSource.GetText("EnterPincode");
                    break;
                case PincodeViewType.Create:
                    Explanation = TextSource.GetText("CreatePincode");
                    break;
            }
        }

        public override void ViewAppeared()
        {
            // In Change mode the base class's appear handling is skipped, and only the log line
            // runs.
            if (Type != PincodeViewType.Change)
            {
                base.ViewAppeared();
            }
            LogService.Info(this, $"View type: {Type:G}");
        }
        /// <summary>
        /// The automatic biometric prompt is wanted only on the login check, and only when the
        /// caller asked for it in Params.
        /// </summary>
        protected override bool ShouldAuthenticateUsingBiometricOnViewAppeared => Type == PincodeViewType.Validate && _activateBiometricOnAppear;

        protected override async Task AuthenticateUsingBiometricIfEnabled()
        {
            LogService.Info(this, "start");
            // Biometrics are tried only with a connection, and only when biometric login is both
            // enabled and available.
            if (await CheckInternetConnectionAsync(null) && BiometricLoginEnabled && BiometricAvailable)
            {
                if (!BiometricAvailable || !BiometricLoginEnabled)
                {
                    return;
                }

                // A fresh token source lets a digit press, the options sheet or navigation cancel
                // the pending prompt.
                CancellationTokenSource = new System.Threading.CancellationTokenSource();

                var result = await BiometricAuthenticationService.Authenticate($"Login via {BiometricMethodName}", CancellationTokenSource.Token);

                if (result.Authenticated)
                {
                    LogService.Info(this, "authenticated");
                    CancellationTokenSource = null;
                    LogService.Info(this, "Biometric returned with success");

                    try
                    {
                        await UserDialogs.ShowDefaultLoading();
                        var refreshResult = await _authService.RefreshTokenAndUser();

                        // Loading is hidden by hand before each early return, because this block
                        // has no finally.
                        if (!refreshResult.Success)
                        {
                            UserDialogs.HideLoading();
                            ShowErrorResultIfUnsuccessful(refreshResult);
                            return;
                        }
                    }
                    catch (EbServiceException exception)
                    {
                        UserDialogs.HideLoading();
                        await HandleUserRefreshServiceException(exception);
                        return;
                    }
                    UserDialogs.HideLoading();

                    AnalyticsService.TrackEvent(AnalyticsEvents.Login.Biometric);
                    LogService.Info(this, $"NavigateToNextStep");
                    await NavigateToNextStep();
                }
                else if (result.Status == BiometricAuthenticationResultStatus.BiometricSettingsChanged)
                {
                    // Changed device biometrics turn biometric login off before the user is told.
                    BiometricLoginEnabled = false;
                    ShowBiometricSettingsChangedDialog();
                }

                LogService.Info(this, $"Biometric returned without success, result: {result.Status}: {result.ErrorMessage}");
            }
        }

        private async Task NumberPinButtonClicked(string number)
        {
            // Typing a digit dismisses a pending biometric prompt.
            CancellationTokenSource?.Cancel();

            // Digits beyond five are dropped. With 1234 entered, pressing 5 gives 12345, which is
            // then processed; a further press leaves 12345 as it is and processes it again.
            if (EnteredPincode.Length < PincodeLength)
            {
                EnteredPincode = _enteredPincode + number;
            }

            await ValidatePinLength();
        }

        private async Task BackspaceButtonClicked()
        {
            // Backspace on an empty entry changes nothing.
            if (EnteredPincode.Length >= 1)
            {
                EnteredPincode = _enteredPincode.Substring(0, _enteredPincode.Length - 1);
            }

            // When creating, backspace on an empty confirmation field returns to the first step
            // with the first pin shown again. For example, a first entry of 12345 with the
            // confirmation cleared to empty is restored to 12345, and the screen asks to create
            // again. The early return keeps that restored entry from being processed at once.
            if (Type == PincodeViewType.Create && EnteredPincode.Length == 0)
            {
                if (_firstEnteredPincode?.Length == PincodeLength)
                {
                    // Pincode has to be confirmed, but user want do go back to creating the pincode, so reset.
                    var temp = _firstEnteredPincode;
                    RestartCreatePincode();

                    // copy first entered pincode to entered pincode.
                    EnteredPincode = temp;
                    return;
                }
            }

            await ValidatePinLength();
        }

        private async Task ValidatePinLength()
        {
            if (EnteredPincode.Length == PincodeLength)
            {
                await ProcessPin();
            }
        }

        private async Task ProcessPin()
        {
            // The mode alone decides how a complete entry is handled.
            if (Type == PincodeViewType.Create)
            {
                await CreatePin();
            }
            else if (Type == PincodeViewType.Validate)
            {
                await ValidatePin();
            }
            else if (Type == PincodeViewType.Change)
            {
                await ProcessChangePin();
            }
        }

        private async Task ProcessChangePin()
        {
            // The first complete entry in Change mode is checked against the current pin without a
            // connection check or token refresh; later entries choose the new pin.
            if (!_validatedForPinChange)
            {
                await ValidatePin(false);
            }
            else
            {
                await CreatePin();
            }
        }

        private async Task ValidatePin(bool refreshUser = true)
        {
            LogService.Info(this, "Start");
            if (refreshUser && !await CheckInternetConnectionAsync(null))
            {
                // When the user comes back online, the pincode must be filled in again
                EnteredPincode = string.Empty;
                return;
            }

            // The finally block hides this loading indicator on every way out of the try,
            // including the early returns.
            await UserDialogs.ShowDefaultLoading();

            try
            {
                var pincodeResult = await UserService.ValidatePincode(_enteredPincode);

                if (pincodeResult.Success)
                {
                    if (refreshUser)
                    {
                        var refreshResult = await _authService.RefreshTokenAndUser();

                        UserDialogs.HideLoading();

                        if (!refreshResult.Success)
                        {
                            // Credential or renewal failures mean the session cannot be refreshed,
                            // so login and pin are reset with the expired-login text; other
                            // failures are only shown.
                            if (refreshResult.Error == ServiceErrorType.InvalidCredentials || refreshResult.Error == ServiceErrorType.AppRenewFailed)
                            {
                                await ResetLoginAndPin(true);
                                return;
                            }

                            ShowErrorResultIfUnsuccessful(refreshResult);
                            return;
                        }
                    }

                    AnalyticsService.TrackEvent(AnalyticsEvents.Login.Pin);
                    await NavigateToNextStep();
                }
                else if (!pincodeResult.LockedOut)
                {
                    EnteredPincode = string.Empty;

                    // An AttemptsLeft above one picks the plural text with the count filled in,
                    // for example 3; one or fewer uses the singular text.
                    await UserDialogs.AlertAsync(pincodeResult.AttemptsLeft > 1
                        ? string.Format(TextSource.GetText("ValidateFailedPlural"), pincodeResult.AttemptsLeft)
                        : TextSource.GetText("ValidateFailed"),
                        TextSource.GetText("ValidateFailedTitle"));
                }
                else
                {
                    // When locked out, the entry is cleared and only the lockout text is shown.
                    EnteredPincode = string.Empty;

                    await UserDialogs.AlertAsync(TextSource.GetText("LockedOut"));
                }
            }
            catch (EbServiceException exception)
            {
                await HandleUserRefreshServiceException(exception);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
            LogService.Info(this, "End");
        }

        private async Task CreatePin()
        {
            LogService.Info(this, "Start");
            // Second pass of pin creation: the confirmation must equal the first entry, otherwise
            // both entries are discarded and the user starts again.
            if (_isConfirmingPincode)
            {
                LogService.Info(this, "IsConfirming");
                if (_enteredPincode != _firstEnteredPincode)
                {
                    RestartCreatePincode();
                    await UserDialogs.AlertAsync(TextSource.GetText("ConfirmFailed"), TextSource.GetText("ConfirmFailedTitle"));
                    return;
                }

                LogService.Info(this, "UserService.SetPincode");
                await UserService.SetPincode(_enteredPincode);
                // Biometric setup is offered only when creating, not after changing a pin.
                if (Type == PincodeViewType.Create && BiometricAvailable)
                {
                    await SetupBiometricLogin();
                }

                LogService.Info(this, "NavigateToNextStep");
                await NavigateToNextStep();
            }
            else
            {
                // First pass: the entry is kept as the pin to confirm, and the field is cleared
                // for the second entry.
                _isConfirmingPincode = true;
                Explanation = TextSource.GetText("ConfirmPincode");
                _firstEnteredPincode = EnteredPincode;
                EnteredPincode = string.Empty;
                await RaisePropertyChanged(() => ShowIntro);
            }
        }

        private void RestartCreatePincode()
        {
            _isConfirmingPincode = false;
            EnteredPincode = string.Empty;
            _firstEnteredPincode = string.Empty;
            // The explanation follows the mode. In Change mode a restart happens only after the
            // current pin was accepted, so it asks for a new pin.
            Explanation = TextSource.GetText(Type == PincodeViewType.Validate ? "EnterPincode" : Type == PincodeViewType.Change ? "ChooseNewPin" : "CreatePincode");
            RaisePropertyChanged(() => ShowIntro);
        }

        private async Task NavigateToNextStep()
        {
            LogService.Info(this, $"View type: {Type:G}");
            // Change mode never leaves the screen through the login path below.
            if (Type == PincodeViewType.Change)
            {
                await PinChangeNextStep();
                return;
            }

            CancellationTokenSource?.Cancel();

            // Without a connection the user stays on the screen with the entry as it is.
            if (!await CheckInternetConnectionAsync(null))
            {
                LogService.Info(this, $"{Type:G} - No Internet");
                return;
            }

            var serviceResult = await _apiVersionService.ValidateApiVersion();

            if (!serviceResult.Success)
            {
                // A failed API version check resets the entry state and keeps the user on this
                // screen.
                RestartCreatePincode();
                return;
            }

            // An administratie without a Rekeningschema blocks login: after the alert, a fresh
            // login-check screen opens with biometrics off. Having no current administratie lets
            // login continue.
            if (UserService.LoggedInUser.CurrentAdministratie != null && !UserService.LoggedInUser.CurrentAdministratie.HasRekeningschema)
            {
                await UserDialogs.AlertAsync(TextSource.GetText("GeenRekeningSchemaMessage"), TextSource.GetText("GeenRekeningSchemaTitle"));

                await NavigationService.Navigate<PincodeViewModel, Params>(
                    new Params {ActivateBiometricOnAppear = false, PincodeViewType = PincodeViewType.Validate});

                return;
            }

            // The session count goes up only after all the checks above have passed.
            UserService.UpSessionCount();

            if (await _walkthroughService.NewAvailable())
            {
                // The walkthrough gets NextStep as its completion task, so the flow ends the same
                // way with or without it.
                var param = new WalkthroughViewModel.Parameter {OnCompletionTask = NextStep};
                await NavigationService.Navigate<WalkthroughViewModel, WalkthroughViewModel.Parameter>(param);
            }
            else
            {
                await NextStep();
            }
        }

        private async Task PinChangeNextStep()
        {
            // Called twice in Change mode. After the current pin is accepted it switches to
            // choosing a new one, and after the new pin is saved it closes the screen and confirms
            // with a snackbar.
            if (!_validatedForPinChange)
            {
                _validatedForPinChange = true;
                EnteredPincode = string.Empty;
                Explanation = TextSource.GetText("ChooseNewPin");
            }
            else
            {
                await NavigationService.Close(this);

                _snackbar.ShowSnackbar(TextSource.GetText("PinChanged"), SnackbarDuration.Long);
            }
            LogService.Info(this, $"{Type:G}");
        }

        private async Task NextStep()
        {
            UserDialogs.ShowLoading();

            var administratieService = MvvmCross.Mvx.IoCProvider.Resolve<IAdministratieService>();

            LogService.Info(this, $"ShouldChooseAdministatie - {Type:G}");
            // Loading stays visible during navigation and is hidden after either destination is
            // reached.
            if (await administratieService.ShouldChooseAdministatie())
            {
                LogService.Info(this, $"Navigate to SwitchAdministratieViewModel - {Type:G}");
                await NavigationService.Navigate<SwitchAdministratieViewModel>();
                UserDialogs.HideLoading();
                return;
            }

            LogService.Info(this, $"Navigate to TabContainer - {Type:G}");
            await NavigationService.NavigateToTabContainer();
            UserDialogs.HideLoading();
        }

        private void ShowOptions()
        {
            // Opening the options cancels a pending biometric prompt and discards the partial
            // entry.
            CancellationTokenSource?.Cancel();
            EnteredPincode = "";
            // Both options end in the same reset and differ only in the analytics event they
            // track.
            var actionSheetConfig = new ActionSheetConfig
            {
                UseBottomSheet = true,
                Options = new List<ActionSheetOption>
                {
                    new ActionSheetOption(TextSource.GetText("ForgetPincode"), async () => await ForgotPincode()),
                    new ActionSheetOption(TextSource.GetText("LoginAgain"), async () => await LoginDifferentUser()),
                }
            };

            UserDialogs.ActionSheet(actionSheetConfig);
        }

        public enum PincodeViewType
        {
            Validate,
            Create,
            Change
        }

        public class Params
        {
            public PincodeViewType PincodeViewType { set; get; }
            public bool ActivateBiometricOnAppear { set; get; }
        }

        private async Task LoginDifferentUser()
        {
            AnalyticsService.TrackEvent(AnalyticsEvents.Logout.DifferentUser);
            await ResetLoginAndPin(false);
        }

        private async Task ForgotPincode()
        {
            AnalyticsService.TrackEvent(AnalyticsEvents.Logout.ForgotPincode);
            await ResetLoginAndPin(false);
        }

        private async Task HandleUserRefreshServiceException(EbServiceException exception)
        {
            // Hides loading itself because the biometric path calls this method outside any
            // finally block. It then shows the service's user message with a fixed retry sentence
            // appended.
            UserDialogs.HideLoading();
            await UserDialogs.AlertAsync(exception.UserMessage + " Probeer opnieuw in te loggen");
        }

        private async Task ResetLoginAndPin(bool isExpiredLogin)
        {
            // Only the credential failure in ValidatePin passes true, which adds the expired-login
            // text; the two options pass no message.
            var message = isExpiredLogin
                ? MvvmCross.Mvx.IoCProvider.Resolve<ISharedTextProvider>().GetErrorText("LoginExpired")
                : null;
            await UserService.ResetLoginAndPin(true, message);
        }
    }
}
