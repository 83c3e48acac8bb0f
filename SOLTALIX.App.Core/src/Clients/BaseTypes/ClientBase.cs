using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Newtonsoft.Json;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Models;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Plugins;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Core.TextProviders.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Enums;

namespace SOLTALIX.App.Core.Clients.BaseTypes
{
    /// <summary>
    /// Base of every client. Requests go to the current environment's API as JSON, with the
    /// stored access token unless they are Unauthorized. A 2xx answer is the DTO itself with
    /// Success set; any other answer comes back as a DTO with Success false and Error the server's
    /// error body, so the services' error branches decide. A 401 on an authorized request also
    /// ends the session (login page); a 403 goes through HandleForbidden. Transport failures are
    /// thrown as EbCommunicationException (see HandleException).
    /// </summary>
    public abstract class ClientBase
    {
        private const string ExcludeStatisticsPollHeader = "X-Exclude-Statistics-Poll";
        private static readonly SemaphoreSlim _tokenRefreshLock = new SemaphoreSlim(1, 1);
        private static bool _endingSession;

        private readonly ISecureStorage _secureStorage;
        private readonly ILogService _logService;

        protected ClientBase(ISecureStorage secureStorage, ILogService logService)
        {
            _secureStorage = secureStorage;
            _logService = logService;
        }

        /// <summary>
        /// Whether an access token that expires within Jwt.RefreshLimit minutes is renewed before
        /// an authorized request goes out.
        /// </summary>
        protected virtual bool ShouldRefreshToken => true;

        /// <summary>
        /// Seconds to wait for an answer.
        /// </summary>
        protected virtual int RequestTimeout => HttpHandlerConfig.Default.Timeout;

        protected Task<TResponse> Get<TResponse>(string endpoint, RequestAuthorization authorization = RequestAuthorization.Authorized, CancellationToken cancellationToken = default)
            where TResponse : BaseDto, new()
        {
            return Send(HttpMethod.Get, endpoint, null, authorization, cancellationToken, true, false, ReadJson<TResponse>);
        }

        protected Task<TResponse> Post<TRequest, TResponse>(TRequest request, string endpoint, RequestAuthorization authorization = RequestAuthorization.Authorized,
            CancellationToken cancellationToken = default, bool addCulture = true, bool excludeStatisticsPollRequest = false)
            where TResponse : BaseDto, new()
        {
            return Send(HttpMethod.Post, endpoint, request, authorization, cancellationToken, addCulture, excludeStatisticsPollRequest, ReadJson<TResponse>);
        }

        /// <summary>
        /// For endpoints that answer a bare true/false: false also for any non-success status.
        /// </summary>
        protected async Task<bool> Post<TRequest>(TRequest request, string endpoint, RequestAuthorization authorization = RequestAuthorization.Authorized,
            CancellationToken cancellationToken = default)
        {
            var result = await Send(HttpMethod.Post, endpoint, request, authorization, cancellationToken, true, false, ReadBool<BaseDto>);
            return result.Success;
        }

        protected Task<TResponse> Put<TRequest, TResponse>(TRequest request, string endpoint, CancellationToken cancellationToken = default)
            where TResponse : BaseDto, new()
        {
            return Send(HttpMethod.Put, endpoint, request, RequestAuthorization.Authorized, cancellationToken, true, false, ReadJson<TResponse>);
        }

        /// <summary>
        /// A PUT whose answer is a bare true/false instead of the DTO: Success carries it.
        /// </summary>
        protected Task<TResponse> PutWithBoolResult<TRequest, TResponse>(TRequest request, string endpoint, CancellationToken cancellationToken = default)
            where TResponse : BaseDto, new()
        {
            return Send(HttpMethod.Put, endpoint, request, RequestAuthorization.Authorized, cancellationToken, true, false, ReadBool<TResponse>);
        }

        protected Task<TResponse> Delete<TResponse>(string endpoint, CancellationToken cancellationToken = default)
            where TResponse : BaseDto, new()
        {
            return Send(HttpMethod.Delete, endpoint, null, RequestAuthorization.Authorized, cancellationToken, true, false, ReadJson<TResponse>);
        }

        /// <summary>
        /// Downloads the raw bytes at the endpoint (a PDF, an image).
        /// </summary>
        protected Task<ByteArrayResultDto> GetFile(string endpoint, CancellationToken cancellationToken = default)
        {
            return Send(HttpMethod.Get, endpoint, null, RequestAuthorization.Authorized, cancellationToken, true, false,
                async response => new ByteArrayResultDto { Success = true, Bytes = await response.Content.ReadAsByteArrayAsync() });
        }

        /// <summary>
        /// An HttpClient on the current environment's API address (relative endpoints resolve
        /// under it), with the (renewed) access token unless the request is Unauthorized.
        /// </summary>
        protected async Task<HttpClient> CreateHttpClient(RequestAuthorization authorization = RequestAuthorization.Authorized)
        {
            var environment = Endpoints.CurrentEnvironment;
            var useNativeHandler = string.IsNullOrWhiteSpace(environment.Hostname) || environment.Environment == EnvironmentType.Production;
            HttpMessageHandler handler = useNativeHandler && Mvx.IoCProvider.TryResolve<INativeHandlerProvider>(out var handlerProvider)
                ? handlerProvider.GetNativeHandler(new HttpHandlerConfig { Timeout = RequestTimeout })
                : new HttpClientHandler();

            var baseUrl = environment.BaseUrl.EndsWith("/") ? environment.BaseUrl : environment.BaseUrl + "/";
            var client = new HttpClient(handler)
            {
                BaseAddress = new Uri(baseUrl),
                Timeout = TimeSpan.FromSeconds(RequestTimeout)
            };
            if (!string.IsNullOrWhiteSpace(environment.Hostname))
            {
                client.DefaultRequestHeaders.Host = environment.Hostname;
            }

            if (authorization == RequestAuthorization.Authorized)
            {
                var token = await GetAccessToken();
                if (!string.IsNullOrEmpty(token))
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AuthenticatedHttpClientHandler.Scheme, token);
                }
            }

            return client;
        }

        /// <summary>
        /// Logs the failure and returns what to throw instead: an EbCommunicationException whose
        /// Type the services react to (Timeout also for a cancelled request, Connection when the
        /// server cannot be reached).
        /// </summary>
        protected Exception HandleException(string endpoint, Exception e)
        {
            _logService.Error(this, $"Request to {endpoint} failed", e, nameof(HandleException));
            switch (e)
            {
                case EbCommunicationException communicationException:
                    return communicationException;
                case OperationCanceledException _:
                    return new EbCommunicationException(EbCommunicationException.ExceptionType.Timeout, e);
                case HttpRequestException _:
                    return new EbCommunicationException(EbCommunicationException.ExceptionType.Connection, e);
                default:
                    return new EbCommunicationException(EbCommunicationException.ExceptionType.Failure, e);
            }
        }

        /// <summary>
        /// A 403: by default thrown as a permission failure, which the services turn into their
        /// MissingPermission result.
        /// </summary>
        public virtual Task<TResponse> HandleForbidden<TResponse>(string message = null) where TResponse : BaseDto, new()
        {
            throw new EbCommunicationException(EbCommunicationException.ExceptionType.Permission, null, message ?? "Forbidden");
        }

        /// <summary>
        /// Reads a non-success body as the server's error model.
        /// </summary>
        protected virtual async Task<EbErrorJsonModel> ReadError(HttpResponseMessage response)
        {
            return await response.ConvertFromJsonResponse<EbErrorJsonModel>();
        }

        private async Task<TResponse> Send<TResponse>(HttpMethod method, string endpoint, object body, RequestAuthorization authorization,
            CancellationToken cancellationToken, bool addCulture, bool excludeStatisticsPollRequest, Func<HttpResponseMessage, Task<TResponse>> readSuccess)
            where TResponse : BaseDto, new()
        {
            try
            {
                using (var client = await CreateHttpClient(authorization))
                using (var request = new HttpRequestMessage(method, endpoint))
                {
                    if (body != null)
                    {
                        request.Content = new StringContent(JsonConvert.SerializeObject(body, JsonConstants.JsonSerializerSettings), Encoding.UTF8, "application/json");
                    }
                    if (addCulture && !string.IsNullOrEmpty(CultureInfo.CurrentUICulture.Name))
                    {
                        request.Headers.AcceptLanguage.Add(new StringWithQualityHeaderValue(CultureInfo.CurrentUICulture.Name));
                    }
                    if (excludeStatisticsPollRequest)
                    {
                        request.Headers.Add(ExcludeStatisticsPollHeader, "true");
                    }

                    using (var response = await client.SendAsync(request, cancellationToken))
                    {
                        return response.IsSuccessStatusCode
                            ? await readSuccess(response)
                            : await HandleErrorResponse<TResponse>(response, authorization);
                    }
                }
            }
            catch (Exception e)
            {
                throw HandleException(endpoint, e);
            }
        }

        private async Task<TResponse> HandleErrorResponse<TResponse>(HttpResponseMessage response, RequestAuthorization authorization)
            where TResponse : BaseDto, new()
        {
            EbErrorJsonModel error;
            try
            {
                error = await ReadError(response);
            }
            catch (JsonException)
            {
                error = null;
            }
            error ??= new EbErrorJsonModel { ErrorType = ErrorTypeOf(response.StatusCode).ToString() };

            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                return await HandleForbidden<TResponse>(error.Message);
            }
            if (response.StatusCode == HttpStatusCode.Unauthorized && authorization == RequestAuthorization.Authorized)
            {
                await EndSession();
            }

            return new TResponse { Success = false, Error = error };
        }

        private static ErrorType ErrorTypeOf(HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                case HttpStatusCode.BadRequest:
                    return ErrorType.BadRequest;
                case HttpStatusCode.Unauthorized:
                    return ErrorType.InvalidCredentials;
                case HttpStatusCode.Forbidden:
                    return ErrorType.MissingPermission;
                case HttpStatusCode.NotFound:
                    return ErrorType.NotFound;
                default:
                    return ErrorType.Generic;
            }
        }

        /// <summary>
        /// The server no longer accepts the token: login and PIN are reset and the login page
        /// opens with the expired-login text. Requests made while that runs (the logout call among
        /// them) do not start it again.
        /// </summary>
        private async Task EndSession()
        {
            if (_endingSession || string.IsNullOrEmpty(await _secureStorage.GetAccessToken()))
            {
                return;
            }

            _endingSession = true;
            try
            {
                var message = Mvx.IoCProvider.Resolve<ISharedTextProvider>().GetErrorText("LoginExpired");
                await Mvx.IoCProvider.Resolve<IUserService>().ResetLoginAndPin(true, message);
            }
            finally
            {
                _endingSession = false;
            }
        }

        /// <summary>
        /// The stored token, renewed first (AuthService.RefreshTokenAndUser) when ShouldRefreshToken
        /// and it expires within Jwt.RefreshLimit minutes; one renewal runs at a time.
        /// </summary>
        private async Task<string> GetAccessToken()
        {
            var token = await _secureStorage.GetAccessToken();
            if (!ShouldRefreshToken || !JwtHelper.WillExpireIn(token, Jwt.RefreshLimit))
            {
                return token;
            }

            await _tokenRefreshLock.WaitAsync();
            try
            {
                token = await _secureStorage.GetAccessToken();
                if (JwtHelper.WillExpireIn(token, Jwt.RefreshLimit))
                {
                    var result = await Mvx.IoCProvider.Resolve<IAuthService>().RefreshTokenAndUser();
                    if (!result.Success)
                    {
                        _logService.Warning(this, $"Renewing the access token failed: {result.ErrorMessage}");
                    }
                    token = await _secureStorage.GetAccessToken();
                }
            }
            finally
            {
                _tokenRefreshLock.Release();
            }

            return token;
        }

        private static async Task<TResponse> ReadJson<TResponse>(HttpResponseMessage response) where TResponse : BaseDto, new()
        {
            var result = await response.ConvertFromJsonResponse<TResponse>() ?? new TResponse();
            result.Success = true;
            return result;
        }

        private static async Task<TResponse> ReadBool<TResponse>(HttpResponseMessage response) where TResponse : BaseDto, new()
        {
            var content = await response.Content.ReadAsStringAsync();
            return new TResponse { Success = !bool.TryParse(content, out var value) || value };
        }
    }
}
