/*
 * Saves and reads back a single ApiVersion value from storage.
 */
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess.Interfaces
{
    public interface IApiVersionDao
    {
        bool SaveAppVersion(ApiVersion apiVersion);
        ApiVersion GetAppVersion();
    }
}
