/*
 * Declares one parameterless awaitable call returning a KostenplaatsenResponse.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IKostenplaatsenClient
    {
        Task<KostenplaatsenResponse> GetKostenplaatsen();
    }
}
