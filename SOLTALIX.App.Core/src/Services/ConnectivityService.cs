/*
 * Checks for internet access and, when there is none, shows a localized alert, with a caller
 * message replacing the default text. The _isShowing flag is set only while the awaited alert is
 * open, and during that time it stops both alert methods from stacking a second dialog. The
 * synchronous alert keeps its dialog handle so the next alert can dispose it first.
 */
using Acr.UserDialogs;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Base;
using MvvmCross.Localization;
using System;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Services
{
    public class ConnectivityService : IConnectivityService
    {
        private readonly IConnectivity _connectivity;
        private readonly IUserDialogs _userDialogs;
        private IDisposable _alertDialog;
        private bool _isShowing;
        private readonly IMvxLanguageBinder _sharedTextSource = new MvxLanguageBinder("SOLTALIX.App", "Shared");

        public ConnectivityService(IConnectivity connectivity, IUserDialogs userDialogs)
        {
            _connectivity = connectivity;
            _userDialogs = userDialogs;
        }

        public bool CheckInternetConnection(string message = null)
        {
            if(_connectivity.InternetAccess)
                return true;

            ShowNoInternetAlert(message);

            // Access is read again after showing the alert instead of returning false, so access
            // restored by then is reported as available.
            return _connectivity.InternetAccess;
        }

        public async Task<bool> CheckInternetConnectionAsync(string message = null)
        {
            if (_connectivity.InternetAccess)
                return true;

            await ShowNoInternetAlertAsync(message);

            // Evaluated only after the user dismisses the alert, since AlertAsync is awaited.
            return _connectivity.InternetAccess;
        }

        public void ShowNoInternetAlert(string message = null)
        {
            if (_isShowing)
                return;

            DisposeCurrentDialog();
            _alertDialog = _userDialogs.Alert(message ?? _sharedTextSource.GetText("NoInternet"), _sharedTextSource.GetText("NoInternetTitle"));
        }
        
        public async Task ShowNoInternetAlertAsync(string message = null)
        {
            if (_isShowing)
                return;

            DisposeCurrentDialog();
            _isShowing = true;

            await _userDialogs.AlertAsync(message ?? _sharedTextSource.GetText("NoInternet"), _sharedTextSource.GetText("NoInternetTitle"));

            _isShowing = false;
        }

        private void DisposeCurrentDialog()
        {
            // Closes any dialog left over from ShowNoInternetAlert before a new one opens. The
            // field is then cleared so the same dialog is not disposed twice.
            _alertDialog?.DisposeIfDisposable();
            _alertDialog = null;
        }
        
    }
}
