/*
 * Declares one parameterless awaitable call returning an EenhedenResponseDto.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IEenhedenClient
    {
        Task<EenhedenResponseDto> GetEenheden();
    }
}
