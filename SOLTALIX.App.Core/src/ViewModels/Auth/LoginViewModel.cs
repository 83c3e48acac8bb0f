/*
 * Login screen view model. Prepare resets the stored login and PIN state and keeps an optional
 * message, which ViewAppeared shows once as a long snackbar while online. LoginCommand first
 * checks that both fields are filled, then checks connectivity, shows a loading dialog and calls
 * the auth service. On success it clears the password and navigates either to the two-factor
 * screen, passing the username, or to PIN creation. On failure it puts the service's error message
 * into ErrorText. The password is also cleared when the view disappears or when the browser opens
 * the forgot or sign-up page.
 */
using System;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Commands;
using SOLTALIX.App.Core.ViewModels.Settings;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Localization;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.ViewModels.Auth
{
    public class LoginViewModel : BaseViewModel<LoginViewModel.Parameter>
    {
        /// <summary>
        /// Navigation parameter; a null parameter, or a null or blank MessageToShow, means no
        /// snackbar is shown.
        /// </summary>
        public class Parameter
        {
            public string MessageToShow { get; set; }
        }

        private readonly IAuthService _authService;
        private readonly IUserService _userService;
        private readonly IDeviceInfo _deviceInfo;
        private readonly ISnackbar _snackbar;
        private readonly IAppInfo _appInfo;

        private string _password;
        private string _username;
        private string _errorText;
        private string _messageToShow;
        /// <summary>
        /// Keeps the message from being shown again when the view appears a second time; reset to
        /// false in every Prepare.
        /// </summary>
        private bool _messageShown = false;

        public IMvxAsyncCommand LoginCommand { get; }
        public IMvxAsyncCommand ForgotCommand { get; }
        public IMvxAsyncCommand SignUpCommand { get; }
        public IMvxAsyncCommand SwitchEnvironmentCommand { get; }


        /// <summary>
        /// Fixed at false, so SwitchEnvironment and SaveEnvironment skip their bodies.
        /// </summary>
        public bool CanSwitchEnvironment => false;
        /// <summary>
        /// The "G" format yields the enum member name, or the number if the value is not a named
        /// member.
        /// </summary>
        public string Environment => Endpoints.CurrentEnvironment.Environment.ToString("G");
        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Auth");

        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public string ErrorText
        {
            get => _errorText;
            set
            {
                SetProperty(ref _errorText, value);
                // HasError derives from _errorText without its own field, so its change is raised
                // here for bindings.
                RaisePropertyChanged(nameof(HasError));
            }
        }

        public bool HasError => !string.IsNullOrEmpty(_errorText);

        /// <summary>
        /// On Android, version "2.1" with build "45" gives "v2.1.45"; other platforms show only the
        /// build, "v45".
        /// </summary>
        public string Version
        {
            get =>
                _deviceInfo.IsAndroid
                ? $"v{_appInfo.VersionString}.{_appInfo.BuildString}"
                : $"v{_appInfo.BuildString}";
        }

        public LoginViewModel(IAuthService authService, IUserService userService, IDeviceInfo deviceInfo, ISnackbar snackbar, IAppInfo appInfo)
        {
            _authService = authService;
            _userService = userService;
            _deviceInfo = deviceInfo;
            _snackbar = snackbar;
            _appInfo = appInfo;
            LoginCommand = new AsyncCommand(Login);
            SwitchEnvironmentCommand = new MvxAsyncCommand(SwitchEnvironment);
            ForgotCommand = new MvxAsyncCommand(OpenForgotPage);
            SignUpCommand = new MvxAsyncCommand(OpenSignUpPage);
        }

        public override void Prepare(Parameter parameter)
        {
            // Runs on every Prepare, before the optional message is stored, so each visit to the
            // login screen starts from a reset login and PIN state.
            _userService.ResetLoginAndPin(false);
            _messageToShow = parameter?.MessageToShow;
            _messageShown = false;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // If offline, _messageShown stays false, so the message is tried again on the next
            // appearance.
            if (CheckInternetConnection() && !_messageShown && !string.IsNullOrWhiteSpace(_messageToShow))
            {
                _snackbar.ShowSnackbar(_messageToShow, SnackbarDuration.Long);
                _messageShown = true;
            }
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            // Clear password
            Password = string.Empty;
        }

        async Task Login()
        {
            LogService.Info(this, "Start", nameof(Login));

            // Clear previous errors
            ErrorText = null;

            LogService.Info(this, "login clicked", nameof(Login));

            // validate
            if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
            {
                // notify errors
                ErrorText = TextSource.GetText("UsernameAndPasswordRequired");
            }
            else
            {
                // Validation runs before the connectivity check, so empty fields report an error
                // even when offline. When offline the method returns before the loading dialog is
                // shown.
                if (!await CheckInternetConnectionAsync())
                    return;

                await UserDialogs.ShowDefaultLoading();

                // Persists the current environment before the request is sent, and only when
                // switching is allowed.
                SaveEnvironment();
                var loginResult = await _authService.Login(Username, Password);
                if (loginResult.Success)
                {
                    // Clear password
                    Password = string.Empty;

                    // Navigate
                    if (loginResult.Result.TwoFactorCodeRequired)
                    {
                        // On this path the loading dialog is hidden only after navigation
                        // completes, while the PIN path hides it before navigating.
                        await NavigationService.Navigate<TwoFactorCodeViewModel, TwoFactorCodeViewModel.Params>(new TwoFactorCodeViewModel.Params() { Username = Username });
                        UserDialogs.HideLoading();
                    }
                    else
                    {
                        UserDialogs.HideLoading();

                        var navigationAttribute = NavigationConstants.ContentPageBundle(true, false);
                        // After a password login without two-factor, the user is sent to create a
                        // new PIN in Create mode.
                        await NavigationService.Navigate<PincodeViewModel, PincodeViewModel.Params>(
                            new PincodeViewModel.Params
                            {
                                PincodeViewType = PincodeViewModel.PincodeViewType.Create
                            }, navigationAttribute);
                        LogService.Info(this, "Login Successful", nameof(Login));
                    }
                }
                else
                {
                    UserDialogs.HideLoading();
                    LogService.Info(this, $"Login error: {loginResult.ErrorMessage}", nameof(Login));
                    // HasError becomes true unless the service returned a null or empty message.
                    ErrorText = loginResult.ErrorMessage;

                    LogService.Info(this, "Login Failed", nameof(Login));
                }
            }
        }

        async Task SwitchEnvironment()
        {
            if (CanSwitchEnvironment)
            {
                await NavigationService.Navigate<EnvironmentViewModel, BooleanResult>();
                await RaisePropertyChanged(nameof(Environment));
            }
        }

        void SaveEnvironment()
        {
            if (CanSwitchEnvironment)
                EnvironmentHelper.SaveEnvironment(Endpoints.CurrentEnvironment.Environment);
        }

        Task OpenForgotPage()
        {
            // Cleared before the browser opens, so the typed password is gone when the user comes
            // back.
            Password = string.Empty;
            return Browser.OpenAsync(Endpoints.Account.ForgotUsernamePassword, Endpoints.DefaultBrowserLaunchOptions);
        }

        Task OpenSignUpPage()
        {
            Password = string.Empty;
            return Browser.OpenAsync(Endpoints.Account.SignUp, Endpoints.DefaultBrowserLaunchOptions);
        }
    }
}
