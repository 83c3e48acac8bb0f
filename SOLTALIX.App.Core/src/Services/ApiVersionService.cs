/*
 * Checks the app's version against the server and caches the supported API versions locally.
 * GetApiVersion serves the cached ApiVersion from the DAO and only calls the client when forced or
 * when nothing is cached. ValidateApiVersion always calls the server, sends this app's version,
 * stores the returned minimum version and API version list, and returns the stored copy. A failed
 * validation goes through HandleUnsuccessfulResponse, which, for an unsupported-version error, can
 * prompt the user to open the platform's store. Communication failures are turned into a
 * ServiceResult by the ServiceBase helper.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Dto;
using MvvmCross.Localization;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Services
{
    public class ApiVersionService : ServiceBase, IApiVersionService
    {
        private readonly IApiVersionClient _apiVersionClient;
        private readonly IApiVersionDao _apiVersionDao;
        private readonly IAppInfo _appInfo;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IUserDialogs _userDialogs;

        public ApiVersionService(IApiVersionClient apiVersionClient,
            IApiVersionDao apiVersionDao,
            IAppInfo appInfo,
            IDeviceInfo deviceInfo,
            IUserDialogs userDialogs)
        {
            _apiVersionClient = apiVersionClient;
            _apiVersionDao = apiVersionDao;
            _appInfo = appInfo;
            _deviceInfo = deviceInfo;
            _userDialogs = userDialogs;
        }

        public async Task<ServiceResult<ApiVersion>> GetApiVersion(bool forceUpdate)
        {
            // The DAO value is read first, so the network is skipped when a cached version exists
            // and no refresh is forced.
            var savedVersionResponse = _apiVersionDao.GetAppVersion();
            if (forceUpdate || savedVersionResponse == null)
            {
                // There is no try/catch here, so exceptions from the client reach the caller
                // rather than becoming a failed ServiceResult.
                var apiVersionResponse = await _apiVersionClient.GetApiVersion();
                _apiVersionDao.SaveAppVersion(new ApiVersion(apiVersionResponse.MinimumVersion, apiVersionResponse.ApiVersions));
                // The result is read back from the DAO after saving, so the caller gets what was
                // persisted and not the raw response.
                savedVersionResponse = _apiVersionDao.GetAppVersion();
            }

            return ServiceResult.SuccessResult(savedVersionResponse);
        }

        public async Task<ServiceResult<ApiVersion>> ValidateApiVersion()
        {
            try
            {
                // The API version sent is the fixed label "v4", paired with the installed app
                // version from IAppInfo.
                var apiVersion = await _apiVersionClient.ValidateAppVersion(new AppVersionRequest()
                {
                    ApiVersion = "v4",
                    AppVersion = _appInfo.Version.ToString(),
                });

                // Nothing is saved on failure, so the previously cached ApiVersion stays in the
                // DAO.
                if (!apiVersion.Success)
                {
                    return await HandleUnsuccessfulResponse(apiVersion);
                }

                _apiVersionDao.SaveAppVersion(new ApiVersion(apiVersion.MinimumVersion, apiVersion.ApiVersions));

                return ServiceResult.SuccessResult(_apiVersionDao.GetAppVersion());
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult<ApiVersion>>(ex);
            }
        }

        /// <summary>
        /// Always returns a failed result, whether or not the user chooses to open the store.
        /// </summary>
        private async Task<ServiceResult<ApiVersion>> HandleUnsuccessfulResponse(AppVersionResponse response)
        {
            // Only a VersionNotSupportedError gets the interactive dialog; every other error,
            // including a missing Error, falls through to the plain failure below.
            if (response.Error?.ParsedErrorType == Dto.Enums.ErrorType.VersionNotSupportedError)
            {
                // Any loading indicator is dismissed before the confirm dialog is awaited.
                _userDialogs.HideLoading();
                
                // The server's message is preferred, and the localized text is used only when
                // Error or its Message is null.
                var updateApp = await _userDialogs.ConfirmAsync(
                    response.Error?.Message ?? this.ErrorTextSource.GetText("VersionNotSupportedError", _appInfo.Version.ToString()),
                    title: $"Update je app {(_deviceInfo.IsiOS ? "App Store" : "Play Store")}", 
                    okText: "Open de „" + (_deviceInfo.IsiOS ? "App Store" : "Play Store") + "“",
                    cancelText: "Sluiten");

                if (updateApp)
                {
                    // The store link depends on IsiOS, with iOS getting the App Store URI and
                    // every other platform getting the Play Store URI.
                    await Browser.OpenAsync(_deviceInfo.IsiOS ? Endpoints.AppStoreUri : Endpoints.PlayStoreUri, Endpoints.ExternalBrowserLaunchOptions);
                }

                return new ServiceResult<ApiVersion>()
                {
                    Success = false,
                    ErrorMessage = response.Error?.Message ?? this.ErrorTextSource.GetText("VersionNotSupportedError", _deviceInfo.IsiOS ? "App Store" : "Play Store")
                };
            }
            
            return new ServiceResult<ApiVersion>()
            {
                Success = false,
                ErrorMessage = response.Error?.Message ?? "Het is momenteel niet mogelijk om de versie van de app te valideren. Controleer je internet verbinding."
            };
        }
    }
}
