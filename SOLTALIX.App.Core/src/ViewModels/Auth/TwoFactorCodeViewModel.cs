/*
 * Runs the second sign-in step: Prepare takes the username from the navigation parameter, the view
 * binds the entered code, and SendCodeCommand sends both to the auth service. On success the code
 * is cleared, the pincode screen opens in create mode and this view closes. On failure the message
 * is logged and shown through Error, which also drives HasError.
 */
using System;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.ViewModels.Auth
{
    public class TwoFactorCodeViewModel : BaseViewModel<TwoFactorCodeViewModel.Params>
    {
        #region Services

        private readonly IAuthService _authService;
        private readonly ILogService _logService;

        #endregion

        public string Username { get; set; }

        private string _code;
        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value);
        }

        private string _error;
        public string Error
        {
            get => _error;
            set
            {
                SetProperty(ref _error, value);
                // HasError is computed from Error, so it needs its own change notification each
                // time Error is set, or bindings to it would go stale.
                RaisePropertyChanged(nameof(HasError));
            }
        }

        public bool HasError => !string.IsNullOrEmpty(Error);


        public IMvxAsyncCommand SendCodeCommand { get; set; }

        public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Auth");

        public TwoFactorCodeViewModel(IAuthService authService, ILogService logService)
        {
            _authService = authService;
            _logService = logService;

            SendCodeCommand = new MvxAsyncCommand(SendCode);
        }

        public override void Prepare(Params parameter)
        {
            Username = parameter.Username;
        }

        private async Task SendCode()
        {
            await UserDialogs.ShowDefaultLoading();
            // Clears the previous message before the new attempt so an old error is not shown
            // while the request runs.
            Error = null;
            var response = await _authService.LoginTwoFactor(Username, Code);
            if (response.Success)
            {
                Code = string.Empty;
                UserDialogs.HideLoading();

                var bundle = NavigationConstants.ContentPageBundle(true);

                await NavigationService.Navigate<PincodeViewModel, PincodeViewModel.Params>(new PincodeViewModel.Params { PincodeViewType = PincodeViewModel.PincodeViewType.Create }, bundle);
                // Closes only after navigation to the pincode screen has been awaited.
                await Close();
            }
            else
            {
                UserDialogs.HideLoading();
                _logService.Debug(this, $"2FA login error: {response.ErrorMessage}");
                Error = response.ErrorMessage;
            }
        }

        /// <summary>
        /// Navigation parameter whose Username is copied into the view model in Prepare.
        /// </summary>
        public class Params
        {
            public string Username { get; set; }
        }
    }
}
