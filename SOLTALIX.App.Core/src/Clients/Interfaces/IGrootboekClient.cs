/*
 * Extends IPagedClient, typed with PagedGrootboekOverzichtDto, with two awaitable lookups that
 * each take an integer id but return different DTOs.
 */
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IGrootboekClient : IPagedClient<PagedGrootboekOverzichtDto>
    {
        Task<GrootboekDto> GetGrootboekData(int id);
        Task<SaldoDetailsDto> GetGrootboekSaldo(int id);
    }
}
