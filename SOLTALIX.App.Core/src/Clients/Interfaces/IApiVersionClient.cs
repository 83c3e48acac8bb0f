/*
 * Contract for checking the app's version against the API and for reading the API version.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IApiVersionClient
    {
        Task<AppVersionResponse> ValidateAppVersion(AppVersionRequest request);
        Task<AppVersionResponse> GetApiVersion();
    }
}
