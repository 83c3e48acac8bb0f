/*
 * Declares one call that maps a WinstEnVerliesRequestDto to its overzicht response.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IWinstEnVerliesClient
    {
        Task<WinstEnVerliesOverzichtResponseDto> GetOverzicht(WinstEnVerliesRequestDto dto);
    }
}
