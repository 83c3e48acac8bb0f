/*
 * Declares lookups of open posten. Crediteuren and debiteuren get paged lists driven by an
 * IListRequestDto, and a single post's details are found by relatieId plus factuurNummer. Each
 * call takes a CancellationToken that defaults to none.
 */
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IOpenPostenClient
    {
        Task<OpenPostenPagedResponseDto> GetCrediteurenOpenPosten(IListRequestDto listRequest, CancellationToken token = default);

        Task<OpenPostenPagedResponseDto> GetDebiteurenOpenPosten(IListRequestDto listRequest, CancellationToken token = default);

        Task<OpenPostDetailsDto> GetOpenPostDetails(int relatieId, string factuurNummer, CancellationToken token = default);
    }
}
