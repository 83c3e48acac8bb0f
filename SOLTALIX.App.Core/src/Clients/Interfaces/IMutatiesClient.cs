/*
 * Extends IPagedClient, typed with MutatieDtoPagedResponse, with an awaitable Create and a query
 * that takes a MutatieSoort enum value from the core models.
 */
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IMutatiesClient : IPagedClient<MutatieDtoPagedResponse>
    {
        Task<MutatieDetailsDto> Create(CreateMutatieDto dto);

        Task<NextMutatieDataDto> GetNextMutatieData(MutatieSoort mutatieSoort);
    }
}
