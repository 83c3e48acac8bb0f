/*
 * Handles sign-in, two-factor verification, token renewal, switching administratie and logout
 * against the auth client, keeping the password and access token in secure storage. Login first
 * validates the app version through IApiVersionService and stops if that fails. Each path that
 * yields a token ends in PersistToken, which stores the token and then refreshes the logged-in
 * user through IUserService. Server errors become ServiceResults with a service error type and
 * message, and communication exceptions are converted by ServiceBase.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Enums;
using MvvmCross.Localization;
using SOLTALIX.App.Core.Constants;

namespace SOLTALIX.App.Core.Services
{
    public class AuthService : ServiceBase, IAuthService
    {
        private readonly IAuthClient _authClient;
        private readonly ISecureStorage _secureStorage;
        private readonly IUserService _userService;
        private readonly ILogService _logService;
        private readonly IApiVersionService _apiVersionService;

        /// <summary>
        /// A new binder is created on every access. Its text keys resolve under "SOLTALIX.App" and
        /// the type name with "Service" removed, which gives "Auth".
        /// </summary>
        private IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", nameof(AuthService).Replace("Service", ""));

        public AuthService(IAuthClient authClient, 
            ISecureStorage secureStorage,
            IApiVersionService apiVersionService,
            IUserService userService,
            ILogService logService)
        {
            _authClient = authClient;
            _secureStorage = secureStorage;
            _apiVersionService = apiVersionService;
            _userService = userService;
            _logService = logService;
        }

        public async Task<ServiceResult<LoginResponse>> Login(string username, string password)
        {
            // The version check happens before any credentials are sent. An unsupported version
            // therefore blocks login, with the version service's message and title copied into the
            // result.
            var requestVersion = await _apiVersionService.ValidateApiVersion();
            if (!requestVersion.Success)
            {
                return new ServiceResult<LoginResponse>()
                {                                  
                    Success = false,
                    ErrorMessage = requestVersion.ErrorMessage,
                    ErrorTitle = requestVersion.ErrorTitle
                };
            }
            
            try
            {
                var loginRequest = new LoginRequest
                {
                    Username = username,
                    Password = password
                };

                var result = await _authClient.Login(loginRequest);
                if (result.Success)
                {
                    // The password is stored on every successful login, including when a second
                    // factor is still required, so that RefreshTokenAndUser can renew tokens
                    // later.
                    await _secureStorage.PersistPassword(password);

                    // When two-factor is required, no token is stored here; LoginTwoFactor
                    // persists it after the code is verified.
                    if (!result.TwoFactorCodeRequired)
                    {
                        AnalyticsService.TrackEvent(AnalyticsEvents.Login.Credentials);
                        await PersistToken(result.Token);
                    }

                    return ServiceResult.SuccessResult(result);
                }

                if (result.Error != null)
                {
                    // A locked-out account gets a localized message that is formatted with the
                    // lockout minutes from the login error.
                    if (result.Error is LoginErrorJsonModel loginError && loginError.ParsedErrorType == ErrorType.AccountLockedOutError)
                    {
                        return new ServiceResult<LoginResponse>()
                        {
                            Error = result.Error.GetServiceErrorType(),
                            ErrorMessage = TextSource.GetText("Lockout", loginError.LockoutMinutes)
                        };
                    }

                    // Any other login error gets the generic localized LoginFailed text rather
                    // than the server's own message.
                    return new ServiceResult<LoginResponse>()
                    {
                        Error = result.Error.GetServiceErrorType(),
                        ErrorMessage = TextSource.GetText("LoginFailed")
                    };
                }

                // Reached when the response is unsuccessful and carries no Error.
                return DefaultErrorResult<ServiceResult<LoginResponse>>(result);
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult<LoginResponse>>(ex, "Login Failed");
            }
        }

        public async Task<ServiceResult> RefreshTokenAndUser()
        {
            try
            {
                // Without a stored password, no token renewal is attempted; the user is just
                // refreshed and success is returned.
                var hasPassword = await _secureStorage.HasPassword();
                if (hasPassword == false)
                {
                    await _userService.RefreshUser();
                    return ServiceResult.SuccessResult();
                }
                var storedPassword = await _secureStorage.GetPassword();
                var storedToken = await _secureStorage.GetAccessToken();
                
                // The username comes from the currently loaded user and is null if no user is
                // loaded.
                var username = _userService.LoggedInUser?.Username;
                var renewRequest = new RenewTokenRequest
                {
                    Username = username,
                    Password = storedPassword,
                    PreviousToken = storedToken
                };
                
                // The renewal sends the stored password together with the previous token.
                var result = await _authClient.Refresh(renewRequest);

                if (result.Success)
                {
                    _logService.Info(this, "Refreshed token succesfully", "RefreshTokenAndUser");

                    return await HandleTokenSuccessResult(result.Token);
                }
                
                if (result.Error != null)
                {
                    return new ServiceResult()
                    {                        
                        Error = result.Error.GetServiceErrorType(),
                        ErrorMessage = result.Error.Message
                    };
                }

                return DefaultErrorResult();
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult>(ex, "Refreshing token failed");
            }
        }

        public async Task<ServiceResult> SwitchAdministratie(int administratieId)
        {
            try
            {
                // The server returns a new token for the chosen administratie, and it replaces the
                // stored one through HandleTokenSuccessResult.
                var response = await _authClient.SwitchAdministratie(administratieId);

                if (response.Success)
                {
                    AnalyticsService.TrackEvent(AnalyticsEvents.Administraties.SwitchAdministratie);
                    return await HandleTokenSuccessResult(response.Token);
                }
                
                if (response.Error != null)
                {
                    return new ServiceResult()
                    {                        
                        Error = response.Error.GetServiceErrorType(),
                        ErrorMessage = response.Error.Message
                    };
                }

                return DefaultErrorResult();
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult>(ex, "Switching administratie failed");
            }
        }

        public async Task<ServiceResult> LoginTwoFactor(string username, string code)
        {
            try
            {
                var response = await _authClient.LoginTwoFactor(new VerifyTwoFactorRequest
                {
                    Username = username,
                    Code = code
                });

                if (response.Success)
                {
                    // A successful call with Verified false means the code was rejected. It is
                    // reported as InvalidCredentials and no token is stored.
                    if (response.Verified)
                    {
                        AnalyticsService.TrackEvent(AnalyticsEvents.Login.TwoFactor);
                        return await HandleTokenSuccessResult(response.Token);
                    }
                    
                    return new ServiceResult()
                    {
                        Error = ServiceErrorType.InvalidCredentials,
                        ErrorMessage = TextSource.GetText("TwoFactorInvalid")
                    };
                }

                if (response.Error != null)
                {
                    return new ServiceResult()
                    {
                        Error = response.Error.GetServiceErrorType(),
                        ErrorMessage = response.Error.Message
                    };
                }

                return DefaultErrorResult();
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult>(ex, "Switching administratie failed");
            }
        }

        /// <summary>
        /// The server is only called when a non-blank access token is stored. Any exception is
        /// logged and swallowed, so logout never throws.
        /// </summary>
        public async Task Logout()
        {
            try
            {
                var token = await _secureStorage.GetAccessToken();
                if (!string.IsNullOrWhiteSpace(token))
                {
                    await _authClient.Logout();
                }
            }
            catch (System.Exception ex)
            {
                _logService.Error(this, "Logout failed with an unexpected error", ex, "Logout");
            }            
        }

        private async Task<ServiceResult> HandleTokenSuccessResult(string token)
        {
            await PersistToken(token);

            return ServiceResult.SuccessResult();
        }
        
        /// <summary>
        /// The token is written to secure storage before RefreshUser runs, so the user refresh
        /// happens after the new token is in place.
        /// </summary>
        private async Task PersistToken(string? token)
        {
            await _secureStorage.PersistAccessToken(token);
            await _userService.RefreshUser();
        }
    }
}
