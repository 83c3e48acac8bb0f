/*
 * Wraps the authentication endpoints for login, two-factor verification, token renewal, switching
 * administratie, logout and reading user info. Login, two-factor and renewal pass
 * RequestAuthorization.Unauthorized, while the other calls use the base default. It also overrides
 * three ClientBase members: it turns the refresh switch off, reads errors with the login error
 * model, and builds forbidden results locally.
 */
using System.Net.Http;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Core.TextProviders.Interfaces;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Enums;
using MvvmCross;

namespace SOLTALIX.App.Core.Clients
{
    public class AuthClient : ClientBase, IAuthClient
    {
        /// <summary>
        /// This returns false for every call made through this client, Refresh included.
        /// </summary>
        protected override bool ShouldRefreshToken => false;
        public AuthClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<LoginResponse> Login(LoginRequest login)
        {
            return Post<LoginRequest, LoginResponse>(login, Endpoints.Auth.Login, RequestAuthorization.Unauthorized, excludeStatisticsPollRequest: false);
        }

        public Task<VerifyTwoFactorResponse> LoginTwoFactor(VerifyTwoFactorRequest request)
        {
            return Post<VerifyTwoFactorRequest, VerifyTwoFactorResponse>(request, Endpoints.Auth.LoginTwoFactor, RequestAuthorization.Unauthorized, excludeStatisticsPollRequest: false);
        }

        public Task<TokenResponse> Refresh(RenewTokenRequest request)
        {
            return Post<RenewTokenRequest, TokenResponse>(request, Endpoints.Auth.Renew, RequestAuthorization.Unauthorized, excludeStatisticsPollRequest: true);
        }

        public Task<TokenResponse> SwitchAdministratie(int administratieId)
        {
            // No body is posted. The id travels in the URL through the format template, and
            // LoginRequest only fills the request type parameter.
            return Post<LoginRequest, TokenResponse>(null, string.Format(Endpoints.Auth.Switch, administratieId), excludeStatisticsPollRequest: false);
        }

        public Task<bool> Logout()
        {
            // This uses the Post overload with a single type argument, which yields a bool rather
            // than a response DTO.
            return Post<LoginRequest>(null, Endpoints.Auth.Logout);
        }
        
        public Task<UserInfoDto> GetUserInfo()
        {
            return Get<UserInfoDto>(Endpoints.Auth.UserInfo);
        }

        /// <summary>
        /// The auth endpoints answer errors as LoginErrorJsonModel, which adds the lockout minutes.
        /// </summary>
        protected override async Task<EbErrorJsonModel> ReadError(HttpResponseMessage response)
        {
            return await response.ConvertFromJsonResponse<LoginErrorJsonModel>();
        }

        public override Task<TResponse> HandleForbidden<TResponse>(string message = null)
        {
            // A null or empty message falls back to the shared "GenericError" text, which is
            // resolved from the MvvmCross IoC container at call time.
            if (string.IsNullOrEmpty(message))
            {
                message = Mvx.IoCProvider.Resolve<ISharedTextProvider>().GetErrorText("GenericError");
            }
            var result = new TResponse
            {
                Success = false,
                Error = new EbErrorJsonModel
                {
                    ParsedErrorType = ErrorType.Generic,
                    Message = message
                }
            };
            // No request is made here; the failed result is returned in a task that has already
            // completed.
            return Task.FromResult(result);
        }
    }

}
