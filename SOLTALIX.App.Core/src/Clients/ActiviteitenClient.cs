/*
 * Creates an activiteit on the server by POSTing the DTO to the activiteiten REST endpoint through
 * the ClientBase helpers, and returns the ActiviteitDto the server sends back.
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
    public class ActiviteitenClient : ClientBase, IActiviteitenClient
    {
        public ActiviteitenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<ActiviteitDto> CreateActiviteit(ActiviteitDto dto)
        {
            return Post<ActiviteitDto, ActiviteitDto>(dto, Endpoints.Activiteiten.Rest, excludeStatisticsPollRequest: false);
        }
    }
}
