/*
 * Posts a BalansRequestDto to the Balans endpoint through the shared ClientBase Post helper and
 * returns the reply as a BalansOverzichtDto.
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
    public class BalansClient : ClientBase, IBalansClient
    {
        public BalansClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }
        public Task<BalansOverzichtDto> GetOverzicht(BalansRequestDto request)
        {
            // The request travels as a POST body, and unlike AuthClient.Refresh this call is not
            // excluded from the statistics poll.
            return Post<BalansRequestDto, BalansOverzichtDto>(request, Endpoints.Balans.Rest, excludeStatisticsPollRequest: false);
        }
    }
}
