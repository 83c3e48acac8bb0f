/*
 * Declares one asynchronous lookup that fetches a StandaardFactuur by integer id, wrapped in a
 * ServiceResult.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    public interface IStandaardFacturenService
    {
        Task<ServiceResult<StandaardFactuur>> GetDetails(int id);
    }
}
