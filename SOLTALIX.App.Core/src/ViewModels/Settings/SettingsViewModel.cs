/*
 * Drives the settings screen: a version label, a biometric login switch, and commands for
 * switching administratie, logging out, changing the PIN, and opening the walkthrough, support and
 * feedback pages. Initialize runs its loads through TaskHelper.WhenAll. Those loads fill the
 * administratie flag, the walkthrough availability and the stored biometric state. The biometric
 * switch is gated on CancellationTokenSource, which this class cancels on Close, before the
 * administratie switch, before logout and before a PIN change. A switch change runs the base
 * biometric setup, and the stored value is updated only when that setup finishes.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.Auth;
using SOLTALIX.App.Core.ViewModels.Utility;
using SOLTALIX.App.Core.Wrappers;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.Settings
{
    [TextResource]
    public class SettingsViewModel : BaseBiometricViewModel
    {
        private readonly IAdministratieService _administratieService;
        private readonly IWalkthroughService _walkthroughService;
        private readonly IAppInfo _appInfo;
        private readonly IPreferences _preferences;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IAnalyticsService _analyticsService;
        private bool _hasMultipleAdministraties;
        /// <summary>
        /// Holds the confirmed biometric state. Initialize and SetupBiometricLogin write it
        /// directly, so the public setter's toggle logic does not run for them.
        /// </summary>
        private bool _biometricEnabled;
        private bool _walkthroughAvailable;


        public IMvxAsyncCommand AdministratieCommand { get; }
        public IMvxAsyncCommand LogoutCommand { get; }

        public IMvxAsyncCommand ChangePinCommand { get; }

        public IMvxAsyncCommand WalkthroughCommand { get; }

        public IMvxAsyncCommand SupportCommand { get; }
        public IMvxAsyncCommand FeedbackCommand { get; }

        /// <summary>
        /// Non-Android devices show only the build. For example, VersionString "2.1" with
        /// BuildString "45" gives "v45" on other platforms and "v2.1.45" on Android.
        /// </summary>
        public string Version
        {

            get
            {
                if (!_deviceInfo.IsAndroid)
                {
                    return $"v{_appInfo.BuildString}";
                }

                return $"v{_appInfo.VersionString}.{_appInfo.BuildString}";
            }
        }

        public bool HasMultipleAdministraties
        {
            get => _hasMultipleAdministraties;
            set => SetProperty(ref _hasMultipleAdministraties, value);
        }

        public bool WalkthroughAvailable
        {
            get => _walkthroughAvailable;
            set
            {
                SetProperty(ref _walkthroughAvailable, value);
                // After storing the value, bindings are told to re-query whether the walkthrough
                // command can run.
                WalkthroughCommand.RaiseCanExecuteChanged();
            }
        }

        public bool BiometricEnabled
        {
            get => _biometricEnabled;
            set
            {
                // A change goes through only when it differs from the stored value and
                // CancellationTokenSource is null or already cancelled. A non-null, uncancelled
                // source blocks it.
                if (value == _biometricEnabled
                    || CancellationTokenSource?.IsCancellationRequested == false
                   )
                {
                    // The field is left unchanged, so this notification makes the bound switch
                    // re-read and snap back to the stored value.
                    RaisePropertyChanged(nameof(BiometricEnabled));
                    return;
                }

                // The field still holds the old value, so the switch shows the old state until
                // setup completes and notifies again.
                RaisePropertyChanged(nameof(BiometricEnabled));
                // The setup is not awaited. The setter returns immediately, and
                // SetupBiometricLogin(bool) updates the field when it finishes.
                SetupBiometricLogin(value).ConfigureAwait(false);
            }
        }

        protected override bool ShouldAuthenticateUsingBiometricOnViewAppeared => false;

        /// <summary>
        /// This screen only sets biometric login up; it never signs in with it.
        /// </summary>
        protected override Task AuthenticateUsingBiometricIfEnabled() => Task.CompletedTask;

        public SettingsViewModel(
            IUserService userService,
            IAdministratieService administratieService,
            IBiometricAuthenticationService biometricAuthenticationService,
            IWalkthroughService walkthroughService,
            IAppInfo appInfo,
            IPreferences preferences,
            IDeviceInfo deviceInfo,
            IAnalyticsService analyticsService)
            : base(userService, biometricAuthenticationService)
        {
            _administratieService = administratieService;
            _walkthroughService = walkthroughService;
            _appInfo = appInfo;
            _preferences = preferences;
            _deviceInfo = deviceInfo;
            _analyticsService = analyticsService;

            AdministratieCommand = new MvxAsyncCommand(OpenAdministratieSwitch);
            LogoutCommand = new MvxAsyncCommand(Logout);
            ChangePinCommand = new MvxAsyncCommand(ChangePin);
            WalkthroughCommand = new MvxAsyncCommand(OpenWalkthrough);
            SupportCommand = new MvxAsyncCommand(OpenSupportPage);
            FeedbackCommand = new MvxAsyncCommand(OpenFeedbackForm);
        }


        public override async Task Initialize()
        {
            await base.Initialize();
            await TaskHelper.WhenAll(
                async () =>
                {
                    await OnViewAppeardImpl();
                    // The value is written to the field rather than through BiometricEnabled, so
                    // loading the stored state does not start a setup.
                    _biometricEnabled = BiometricLoginEnabled;
                    await RaisePropertyChanged(nameof(BiometricEnabled));
                },
                async () => { HasMultipleAdministraties = await _administratieService.HasMultipleAdministaties(false); },
                async () => { WalkthroughAvailable = await _walkthroughService.Available(); },
                async () => { HasMultipleAdministraties = await _administratieService.HasMultipleAdministaties(true); }
            );



        }

        /// <summary>
        /// The empty body keeps the base ViewAppeared logic from running on this screen. Initialize
        /// calls OnViewAppeardImpl itself.
        /// </summary>
        public override void ViewAppeared()
        {
        }

        public override Task Close()
        {
            // The source is cancelled before closing, which also lets later BiometricEnabled
            // changes pass the gate.
            CancellationTokenSource?.Cancel();
            return base.Close();
        }

        private async Task OpenAdministratieSwitch()
        {
            CancellationTokenSource?.Cancel();
            await NavigationService.NavigateAsModal<SwitchAdministratieViewModel>();
        }

        private async Task Logout()
        {
            CancellationTokenSource?.Cancel();
            // Declining the confirmation returns without logging out, but the source has already
            // been cancelled at that point.
            var answer = await UserDialogs.ConfirmAsync(TextSource.GetText("LogoutConfirmation"));
            if (!answer)
            {
                return;
            }

            // Closing the screen and logging out run together. The user service is resolved from
            // the container here instead of using the base UserService.
            await Task.WhenAll(Close(), Mvx.IoCProvider.Resolve<IUserService>().Logout(false));
        }

        private async Task ChangePin()
        {
            CancellationTokenSource?.Cancel();
            // The PIN screen opens as a modal in Change mode, with biometric activation on appear
            // turned off.
            await NavigationService.NavigateAsModal<PincodeViewModel, PincodeViewModel.Params>(
                new PincodeViewModel.Params
                {
                    ActivateBiometricOnAppear = false,
                    PincodeViewType = PincodeViewModel.PincodeViewType.Change
                });
        }
        private async Task OpenWalkthrough()
        {
            var bundle = NavigationConstants.ModalPageBundle();
            var parameter = new WalkthroughViewModel.Parameter
            {
                Mode = WalkthroughViewModel.WalkthroughMode.UserInitiated
            };
            // The walkthrough opens with the modal bundle and in user-initiated mode. Unlike the
            // other navigation methods here, it does not cancel the source first.
            await NavigationService.Navigate<WalkthroughViewModel, WalkthroughViewModel.Parameter>(parameter, bundle);
        }

        /// <summary>
        /// Turning the switch off disables biometric login in the user service and clears the state
        /// at once.
        /// </summary>
        private async Task SetupBiometricLogin(bool toggle)
        {
            if (!toggle)
            {
                await UserService.SetBiometricLoginEnabled(false);
                _biometricEnabled = false;
                await RaisePropertyChanged(nameof(BiometricEnabled));
                return;
            }

            // Turning it on stores the result of the base SetupBiometricLogin, true or false, as
            // the new state, so a false result leaves the switch off.
            _biometricEnabled = await SetupBiometricLogin();
            await RaisePropertyChanged(nameof(BiometricEnabled));
        }

        private async Task OpenFeedbackForm()
        {
            await NavigationService.Navigate<FeedbackFormViewModel>();
        }

        private async Task OpenSupportPage()
        {
            await NavigationService.Navigate<SupportViewModel>();
        }
    }
}
