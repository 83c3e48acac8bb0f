/*
 * Manages the local session of the signed-in user. It refreshes and stores the user from the auth
 * client, checks pincodes with a lockout, locks the app after inactivity, and routes incoming
 * files and requested views. LoggedInUser is loaded from the DAO. Unlocked is set only by a
 * successful RefreshUser and cleared by Logout and ResetLoginAndPin. A last-active stamp in secure
 * storage is compared with MaxInactiveMinutes to decide whether a session is still active. Most UI
 * and app-state collaborators are resolved from the Mvx IoC container at call time. RefreshUser
 * unlocks the app, HandleOnAppSleep stamps activity, and HandleOnAppResume locks again once that
 * stamp is stale.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Plugins;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Core.TextProviders.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.Auth;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.Wrappers;
using SOLTALIX.App.Core.Wrappers.Biometric.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using SOLTALIX.App.Core.Constants;

namespace SOLTALIX.App.Core.Services
{
    public class UserService : ServiceBase, IUserService
    {
        private readonly IAuthClient _authClient;
        private readonly IMapper _mapper;
        private readonly IUserDao _userDao;
        private readonly ISecureStorage _secureStorage;
        private readonly IPreferences _preferences;
        private readonly ILogService _logService;
        
        /// <summary>
        /// Mapped from whatever the DAO holds as the current user, and set to null by
        /// ResetLoginAndPin.
        /// </summary>
        public User LoggedInUser { get; private set; }
        /// <summary>
        /// Becomes true only after a successful RefreshUser. It gates activity stamping on sleep,
        /// the logout check on resume, and direct handling of incoming files and views.
        /// </summary>
        public bool Unlocked { get; private set; }
        /// <summary>
        /// When set, the next HandleOnAppResume skips the inactivity logout and clears the flag, so
        /// exactly one resume is exempted.
        /// </summary>
        public bool BiometricAuthenticationRequested { get; set; }

        public UserService(IAuthClient authClient, IMapper mapper, IUserDao userDao, ISecureStorage secureStorage, IPreferences preferences, ILogService logService)
        {
            _authClient = authClient;
            _mapper = mapper;
            _userDao = userDao;
            _secureStorage = secureStorage;
            _preferences = preferences;
            _logService = logService;
            // Loads any stored user so that LoggedInUser is available before the first refresh.
            SetLoggedInUser();
        }

        public async Task RefreshUser()
        {
            try
            {
                var userInfoResult = await _authClient.GetUserInfo();

                if (userInfoResult.Success)
                {
                    var user = _mapper.Map<User>(userInfoResult);

                    // LoggedInUser is reloaded from the DAO after saving rather than assigned
                    // directly, so it always matches the persisted user. Unlocking and stamping
                    // last-active come next, which starts the inactivity window at this moment.
                    _userDao.SaveCurrentUser(user);
                    SetLoggedInUser();
                    SetSharedUserInfo(user);
                    Unlocked = true;
                    await _secureStorage.SetLastActive();
                }
                else
                {
                    // This extension throws for an unsuccessful result, so the method either
                    // completes the refresh or fails.
                    userInfoResult.ThrowAsServiceException();
                }
            }
            catch (EbCommunicationException e)
            {
                // Communication failures are rethrown as EbServiceException, which keeps the
                // user-facing message and the original exception.
                throw new EbServiceException(e.UserMessage, e.Message, e);
            }
        }

        private void SetSharedUserInfo(User user)
        {
            // The flag is true only when a DigitaalArchief permission exists and its View is true.
            // A null permission list or a missing entry gives false.
            var digitaalArchiefPermission = user.Permissions?.FirstOrDefault(p => p.PermissionKey == Models.Enums.PermissionKey.DigitaalArchief);
            var sharedUserInfo = new SharedUserInfo
            {
                SelectedAdministratieNaam = user.CurrentAdministratie?.Naam,
                HasDigitaalArchiefPermissie = digitaalArchiefPermission?.View == true,
                Username = user.Username
            };
            _secureStorage.SetSharedUserInfo(sharedUserInfo);
        }

        public async Task<bool> IsPincodeLoginAvailable()
        {
            // The stored user is re-read and the keychain migrated before the token and pincode
            // are read, so those reads see migrated storage.
            SetLoggedInUser();
            await _secureStorage.MigrateKeychainIfNeeded();
            var accessToken = await _secureStorage.GetAccessToken();
            var hasConfiguredPincode = await _secureStorage.HasConfiguredPincode();
            
            // Every condition must hold. Because && short-circuits, ValidateToken runs only on a
            // non-empty token.
            return LoggedInUser != null && hasConfiguredPincode && !string.IsNullOrEmpty(accessToken) && JwtHelper.ValidateToken(accessToken);
        }

        public async Task<bool> HasConfiguredPincode()
        {
            return await _secureStorage.HasConfiguredPincode();
        }

        public async Task SetPincode(string pincode)
        {
            await _secureStorage.PersistPincode(pincode);
        }

        public async Task<PincodeResult> ValidatePincode(string pincode)
        {
            if (await _secureStorage.ValidatePincode(pincode))
            {
                // A correct pin resets the failure counter and reports the full allowance of
                // attempts.
                await _secureStorage.ResetPincodeAttempts();
                return new PincodeResult
                {
                    Success = true,
                    AttemptsLeft = AppConstants.MaxFailedPincodeAttempts
                };
            }

            // ProcessFailedPincodeAttempt returns the running failure count. Reaching the maximum
            // wipes login and pin, and navigates to login, before the result is returned. For
            // example, with a maximum of 5, the third failure gives AttemptsLeft 2 and LockedOut
            // false, and the fifth gives 0 and true.
            var attempts = await _secureStorage.ProcessFailedPincodeAttempt();
            var lockedOut = attempts >= AppConstants.MaxFailedPincodeAttempts;

            if (lockedOut)
            {
                await ResetLoginAndPin(true);
            }

            return new PincodeResult
            {
                AttemptsLeft = AppConstants.MaxFailedPincodeAttempts - attempts,
                LockedOut = lockedOut,
                Success = false
            };
        }

        public async Task Logout(bool activateBiometricOnPinviewAppear)
        {
            // Only locking and the memory wipe are guarded, and their exceptions are just logged.
            // Navigation to the pin screen and the logout snackbar sit in finally, so they still
            // run when wiping throws.
            try
            {
                Unlocked = false;
                Mvx.IoCProvider.Resolve<IAppStateService>().WipeMemoryAndCache();
            }
            catch (Exception exception)
            {
                _logService.Error(this, "Logout failed", exception, nameof(Logout));
            }
            finally
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<PincodeViewModel, PincodeViewModel.Params>(new PincodeViewModel.Params {PincodeViewType = PincodeViewModel.PincodeViewType.Validate, ActivateBiometricOnAppear = activateBiometricOnPinviewAppear});
                var logoutMessage = Mvx.IoCProvider.Resolve<ISharedTextProvider>().GetText("LogoutMessage");
                Mvx.IoCProvider.Resolve<ISnackbar>().ShowSnackbar(logoutMessage, SnackbarDuration.Short);
            }
        }
        
        public async Task ResetLoginAndPin(bool navigateToLogin = true, string message = null)
        {
            try
            {
                try
                {
                    // User state is cleared before the sign-out call, so it is reset even if
                    // IAuthService.Logout or WipeAll throws. Those failures are logged and
                    // swallowed.
                    Unlocked = false;
                    LoggedInUser = null;
                    await Mvx.IoCProvider.Resolve<IAuthService>().Logout();
                    Mvx.IoCProvider.Resolve<IAppStateService>().WipeAll();
                }
                catch (Exception exception)
                {
                    _logService.Error(this, "Resetting app failed", exception, nameof(ResetLoginAndPin));
                }
            }
            finally
            {
                // The finally always removes the notification, and by default it navigates to
                // login, passing along the optional message.
                Mvx.IoCProvider.Resolve<INotificationManager>().RemoveNotification();

                if (navigateToLogin)
                {
                    await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<LoginViewModel, LoginViewModel.Parameter>(new LoginViewModel.Parameter {MessageToShow = message});
                }
            }
        }

        public async Task HandleOnAppSleep()
        {
            // Activity is recorded only while unlocked, so a locked app never extends the session.
            if (Unlocked)
            {
                await _secureStorage.SetLastActive();
            }
        }

        public async Task HandleOnAppResume()
        {
            var hasActiveSession = await IsUserSessionStillActive();
            // The app is logged out on resume only when it was unlocked, no biometric request is
            // pending, and the session has expired. Every other case returns early and consumes
            // the flag.
            if (BiometricAuthenticationRequested || !Unlocked || hasActiveSession)
            {
                BiometricAuthenticationRequested = false;
                return;
            }

            await Logout(true);
        }

        private async Task<bool> IsUserSessionStillActive()
        {
            // A session is active while last-active plus MaxInactiveMinutes is at or after the
            // current UTC time. For example, with 15 minutes, a stamp of 10:00 stays active up to
            // and including 10:15.
            return (await _secureStorage.GetLastActive()).AddMinutes(AppConstants.MaxInactiveMinutes) >= DateTimeOffset.UtcNow;
        }

        public async Task<bool> IsBiometricLoginEnabled()
        {
            return await _secureStorage.IsBiometricLoginEnabled();
        }

        public async Task SetBiometricLoginEnabled(bool enabled)
        {
            // The choice is persisted first, and only then is the biometric wrapper told about the
            // new state.
            await _secureStorage.SetBiometricLoginEnabled(enabled);

            var biometricWrapper = Mvx.IoCProvider.Resolve<IBiometricAuthenticationWrapper>();
            if (enabled)
            { 
                biometricWrapper.OnBiometricAuthEnabled();
            }
            else
            {
                biometricWrapper.OnBiometricAuthDisabled();
            }
        }

        private void SetLoggedInUser()
        {
            // Called from the constructor, RefreshUser and IsPincodeLoginAvailable to keep
            // LoggedInUser in line with storage.
            LoggedInUser = _mapper.Map<User>(_userDao.GetCurrentUser());
        }

        public void UpSessionCount()
        {
            // Counts sessions in preferences. The count starts from 0 when the key is absent.
            var userSessionCount = _preferences.Get("UserSessionCount", 0);
            userSessionCount++;

            _preferences.Set("UserSessionCount", userSessionCount);
        }

        public bool ShouldAskForFeedback()
        {
            var userSessionCount = _preferences.Get("UserSessionCount", 0);
            var userBeenAskedForFeedback = _preferences.Get("UserBeenAskedForFeedback", false);

            // For example, after the fifth UpSessionCount call this returns true, and it keeps
            // returning true until SetUserHasBeenAskedForFeedback stores the flag.
            return userSessionCount >= 5 && !userBeenAskedForFeedback;
        }

        public void SetUserHasBeenAskedForFeedback()
        {
            _preferences.Set("UserBeenAskedForFeedback", true);
        }
        
        public async Task SetIncomingFilePath(string filePath, string fileName = null)
        {
            // Create permission on DigitaalArchief is required. Without it, a snackbar is shown
            // and nothing is stored.
            var hasPermission = PermissionChecker.HasPermission(PermissionKey.DigitaalArchief, Models.Enums.PermissionType.Create);
            if (!hasPermission)
            {
                Mvx.IoCProvider.Resolve<ISnackbar>().ShowSnackbar("Je hebt geen permissies om bestanden toe te voegen, of je bent niet ingelogd", SnackbarDuration.Long);
                return;
            }
            
            var deviceInfo = Mvx.IoCProvider.Resolve<IDeviceInfo>();
            var photoProvider = Mvx.IoCProvider.Resolve<IPhotoProvider>();
            var hasActiveSession = await IsUserSessionStillActive();

            // The file goes straight to the add-file flow only on iOS with an unlocked,
            // still-active session. Image detection is left to the photo provider.
            if (Unlocked && hasActiveSession && deviceInfo.IsiOS)
            {
                var bestandenPresentation = Mvx.IoCProvider.Resolve<IBestandenPresentation>();
                var fileResult = FileResult.SuccessResult(filePath, path => photoProvider.IsImage(path), fileName);
                await bestandenPresentation.AddFile(AddFileViewModel.AddFileMode.ExternalDocument, null, bestandenPresentation.OpenInboxModal, fileResult);
            }
            else
            {
                // In every other case the path and name are kept in preferences. On Android the
                // app is first locked through Logout, followed by a 500 ms pause before storing.
                if (deviceInfo.IsAndroid)
                {
                    await Logout(true);
                    await Task.Delay(500);
                }

                _preferences.Set("Bestanden.ExternalFilePath", filePath);
                _preferences.Set("Bestanden.ExternalFileName", fileName);
            }
        }

        public async Task NavigateOrSetFirstAppView(AppView appView)
        {
            var hasPermissionForView = AppViewSettings.HasPermissionForView(appView);
            
            // show Snackbar if no permission for page
            if (!hasPermissionForView)
            {
                // The view name in the snackbar is localized through the Shared text set, using
                // the enum name as the key.
                var binder = new MvxLanguageBinder("SOLTALIX.App", "Shared");
                
                Mvx.IoCProvider.Resolve<ISnackbar>().ShowSnackbar($"Je hebt geen permissies om te navigeren naar {binder.GetText(appView.ToString())}, of je bent niet ingelogd", SnackbarDuration.Long);
                return;
            }
            
            var hasActiveSession = await IsUserSessionStillActive();
            // Navigation happens immediately only when unlocked with an active session. Otherwise
            // the view is stored under NavFirstAppView as its int value.
            if (Unlocked && hasActiveSession)
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().NavigateToAppView(appView);
            }
            else
            {
                _preferences.Set("NavFirstAppView", (int)appView);
            }
        }

        /// <summary>
        /// Returned by ValidatePincode. AttemptsLeft is the maximum minus the failures counted so
        /// far, and LockedOut is set once that count reaches the maximum.
        /// </summary>
        public class PincodeResult
        {
            public bool Success { get; set; }
            public int AttemptsLeft { get; set; }
            public bool LockedOut { get; set; }
        }
    }
}
