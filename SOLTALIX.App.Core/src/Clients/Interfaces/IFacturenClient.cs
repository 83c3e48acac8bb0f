/*
 * Extends IPagedClient, typed with FactuurDtoPagedResponse, with asynchronous operations that take
 * either an integer factuurId or a request DTO; each added member returns a Task.
 */
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IFacturenClient : IPagedClient<FactuurDtoPagedResponse>
    {
        Task<ByteArrayResultDto> DownloadFactuur(int factuurId);
        Task<NextFactuurDataDto> GetNextFactuurData();
        Task<FactuurSettingsDto> GetFactuurSettings();
        Task<CreateFactuurResponseDto> Create(CreateFactuurDto dto);
        Task<FactuurDetailsDto> Details(int factuurId);
        Task<FactuurDetailsDto> Delete(int factuurId);
        /// <summary>
        /// Update returns the same UpdateFactuurDto type it takes, while Create and Delete return
        /// separate response types.
        /// </summary>
        Task<UpdateFactuurDto> Update(UpdateFactuurDto updateDto);
        Task<CalculateFactuurTotalsResponseDto> CalculateTotals(CalculateFactuurTotalsRequestDto requestDto);
        Task<CalculatePrijsResponseDto> CalculatePrijsExcl(CalculatePrijsRequestDto requestDto);
        Task<CalculatePrijsResponseDto> CalculatePrijsIncl(CalculatePrijsRequestDto requestDto);
        Task<EmailResponseDto> Mail(FactuurEmailRequestDto requestDto);
        /// <summary>
        /// Needs both a factuurId and a sjabloonId.
        /// </summary>
        Task<EmailDataDto> GetMailData(int factuurId, int sjabloonId);
    }
}
