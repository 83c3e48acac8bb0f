/*
 * Requests a winst-en-verlies overview by posting the request criteria through ClientBase.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients
{
    public class WinstEnVerliesClient : ClientBase, IWinstEnVerliesClient
    {
        public WinstEnVerliesClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<WinstEnVerliesOverzichtResponseDto> GetOverzicht(WinstEnVerliesRequestDto dto)
        {
            // The request DTO is the POST body, and excludeStatisticsPollRequest is set to false
            // explicitly.
            return Post<WinstEnVerliesRequestDto, WinstEnVerliesOverzichtResponseDto>(dto, Endpoints.WinstEnVerlies.Overzicht, excludeStatisticsPollRequest: false);
        }
    }
}
