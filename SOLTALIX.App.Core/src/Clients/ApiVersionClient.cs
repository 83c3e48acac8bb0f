/*
 * Checks the app version against the server and reads the versions it offers. Both calls pass
 * RequestAuthorization.Unauthorized to the ClientBase helpers.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients
{
    public class ApiVersionClient : ClientBase, IApiVersionClient
    {
        public ApiVersionClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public async Task<AppVersionResponse> ValidateAppVersion(AppVersionRequest request)
        {
            // The POST is awaited here rather than returned directly, so the result and any
            // exception reach the caller through this method's own task.
            return await Post<AppVersionRequest, AppVersionResponse>(request, Endpoints.AppVersion.Validate, RequestAuthorization.Unauthorized, excludeStatisticsPollRequest: false);
        }

        /// <summary>
        /// The minimum app version and the API versions the server offers; no login needed.
        /// </summary>
        public Task<AppVersionResponse> GetApiVersion()
        {
            return Get<AppVersionResponse>(Endpoints.AppVersion.AvailableVersions, RequestAuthorization.Unauthorized);
        }
    }
}
