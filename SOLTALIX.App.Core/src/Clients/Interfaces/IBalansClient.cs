/*
 * Contract for requesting a balans overview for the criteria in the request.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IBalansClient
    {
        Task<BalansOverzichtDto> GetOverzicht(BalansRequestDto request);
    }
}
