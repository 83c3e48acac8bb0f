/*
 * Extends IPagedClient, typed with RelatieDtoPagedResponse; GetDetails, Create, Update and Delete
 * all return RelatieDetailsDto, and further calls cover mailing lists and next-data.
 */
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface ILedenClient : IPagedClient<RelatieDtoPagedResponse>
    {
        Task<RelatieDetailsDto> GetDetails(int lidId);
        Task<RelatieMailingLijstResponseDto> LidMailingLijsten(int relatieId);
        Task<RelatieDetailsDto> Create(RelatieCreateDto createDto);
        Task<RelatieDetailsDto> Update(RelatieUpdateDto updateDto);
        Task<NextRelatieDataDto> GetNextLidData();
        Task<RelatieDetailsDto> Delete(int id);
        /// <summary>
        /// Takes the relatieId apart from the DTO of mailing-list ids and returns only a bool.
        /// </summary>
        Task<bool> LidUpdateMailingLijst(int relatieId, RelatieMailinglijstUpdateDto mailinglijstIds);
    }
}
