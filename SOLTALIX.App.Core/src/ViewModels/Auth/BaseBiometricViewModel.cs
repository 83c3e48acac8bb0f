/*
 * Base for sign-in view models that offer biometric login. When the view appears, it asks the
 * biometric service for the device's availability and copies the result into bindable properties:
 * the enabled flag, whether any sensor exists, the icon name and the method name. If the settings
 * have changed it also shows an alert. Only after that refresh, and only when connected and the
 * subclass opts in, does it call the subclass's AuthenticateUsingBiometricIfEnabled.
 * SetupBiometricLogin is a separate user-driven path: a confirm dialog, then the service call with
 * a fresh cancellation token source, then an alert on failure. Every localized message reads
 * BiometricMethodName as last refreshed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.ViewModels.Auth
{
    public abstract class BaseBiometricViewModel : BaseViewModel
    {
        protected readonly IBiometricAuthenticationService BiometricAuthenticationService;
        protected readonly IUserService UserService;
        /// <summary>
        /// Holds a source only while SetupBiometricLogin's service call is running and is reset to
        /// null when the call returns, so readers must expect null.
        /// </summary>
        protected CancellationTokenSource CancellationTokenSource;

        private bool _biometricAvailable;
        private bool _biometricLoginEnabled;
        private string _biometricIconSource;
        private string _biometricMethodName;

        /// <summary>
        /// Read only after availability has been refreshed and only when connected, so an
        /// implementation can rely on BiometricLoginEnabled being current.
        /// </summary>
        protected abstract bool ShouldAuthenticateUsingBiometricOnViewAppeared { get; }

        protected abstract Task AuthenticateUsingBiometricIfEnabled();

        /// <summary>
        /// A new binder is created on each access, reading texts from the "Biometric" section.
        /// </summary>
        public IMvxLanguageBinder BiometricTextSource => new MvxLanguageBinder("SOLTALIX.App", "Biometric");

        public bool BiometricAvailable
        {
            get => _biometricAvailable;
            set => SetProperty(ref _biometricAvailable, value);
        }

        public bool BiometricLoginEnabled
        {
            get => _biometricLoginEnabled;
            set => SetProperty(ref _biometricLoginEnabled, value);
        }

        public string BiometricIconSource
        {
            get => _biometricIconSource;
            set => SetProperty(ref _biometricIconSource, value);
        }

        public string BiometricMethodName
        {
            get => _biometricMethodName;
            set
            {
                SetProperty(ref _biometricMethodName, value);
                // SignInUsingBiometricText is computed from this name and has no backing field, so
                // its change is raised here by hand; without it, bound labels would keep the old
                // method name.
                RaisePropertyChanged(nameof(SignInUsingBiometricText));
            }
        }

        public string SignInUsingBiometricText
        {
            // The "SignInUsing" text is a format string whose placeholder receives the method
            // name; a null name is inserted as an empty string by string.Format.
            get => string.Format(BiometricTextSource.GetText("SignInUsing"), BiometricMethodName);
        }

        protected BaseBiometricViewModel(IUserService userService,
            IBiometricAuthenticationService biometricAuthenticationService)
        {
            UserService = userService;
            BiometricAuthenticationService = biometricAuthenticationService;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // The returned task is not awaited, so ViewAppeared returns at once and the refresh
            // and any authentication run afterwards.
            OnViewAppeardImpl().ConfigureAwait(false);
        }

        protected async Task OnViewAppeardImpl()
        {
            // Refreshing first makes the enabled flag and method name current before the subclass
            // decides whether to authenticate.
            await UpdateBiometricAvailibility();

            
            // The && short-circuits, so with no connection the subclass flag is never read and no
            // authentication is attempted.
            if (CheckInternetConnection() && ShouldAuthenticateUsingBiometricOnViewAppeared)
            {
                await AuthenticateUsingBiometricIfEnabled();
            }
        }

        protected async Task UpdateBiometricAvailibility()
        {
            var availibilty = await BiometricAuthenticationService.GetAvailibilty();
            BiometricLoginEnabled = availibilty.BiometricLoginEnabled;
            // Available when either sensor exists. The icon prefers face recognition when both
            // exist and falls back to the fingerprint icon even when neither does.
            BiometricAvailable = availibilty.IsFaceRecognitionAvailable || availibilty.IsFingerprintAvailable;
            BiometricIconSource = availibilty.IsFaceRecognitionAvailable ? "faceid_icon" : "fingerprint_icon";
            BiometricMethodName = availibilty.AuthenticationMethodName;

            // Checked after the properties are set, so the alert text already carries the new
            // method name.
            if (availibilty.Availability == Wrappers.Biometric.BiometricAvailability.BiometricSettingsChanged)
            {
                ShowBiometricSettingsChangedDialog();
            }
        }

        protected void ShowBiometricSettingsChangedDialog()
        {
            var changedMessage = string.Format(BiometricTextSource.GetText("SettingsChanged"), BiometricMethodName);
            UserDialogs.Alert(changedMessage, okText: "Ok");
        }

        public async Task<bool> SetupBiometricLogin()
        {
            LogService.Info(this, "Start", nameof(SetupBiometricLogin));
            var confirmation = await UserDialogs.ConfirmAsync(
                string.Format(BiometricTextSource.GetText("BiometricConfirmMessage"), BiometricMethodName),
                BiometricMethodName.FirstCharToUpper(),
                okText: SharedTextSource.GetText("Yes"),
                cancelText: SharedTextSource.GetText("No"));

            if (!confirmation)
            {
                LogService.Info(this, "ConfirmDialogResult false", nameof(SetupBiometricLogin));
                return false;
            }

            LogService.Info(this, "Start biometric authentication", nameof(SetupBiometricLogin));
            // A new source is created for each attempt, so a token cancelled during an earlier
            // attempt cannot cancel this one.
            CancellationTokenSource = new CancellationTokenSource();
            var success = await BiometricAuthenticationService.SetupBiometricLogin(CancellationTokenSource.Token);
            CancellationTokenSource = null;

            if (success)
            {
                return true;
            }
            else
            {
                // A null method name gives an empty alert title instead of null.
                await UserDialogs.AlertAsync(
                    string.Format(BiometricTextSource.GetText("BiometricFailedMessage"), BiometricMethodName),
                    BiometricMethodName ?? string.Empty);
                LogService.Info(this, "Biometric failed", nameof(SetupBiometricLogin));
                return false;
            }
        }
    }
}
