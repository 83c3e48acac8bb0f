/*
 * Declares a single lookup of a StandaardFactuurDetailsDto by its int id.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IStandaardFacturenClient
    {
        Task<StandaardFactuurDetailsDto> Details(int id);
    }
}
