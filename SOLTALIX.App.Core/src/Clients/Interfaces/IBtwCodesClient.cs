/*
 * Declares two parameterless awaitable queries, each returning a BtwCodeInfoResponseDto.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IBtwCodesClient
    {
        Task<BtwCodeInfoResponseDto> GetVerkoopBtwCodes();
        Task<BtwCodeInfoResponseDto> GetInkoopBtwCodes();
    }
}
