/*
 * Reads one standaard factuur, with its details, by id through ClientBase.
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
    public class StandaardFacturenClient : ClientBase, IStandaardFacturenClient
    {
        public StandaardFacturenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<StandaardFactuurDetailsDto> Details(int id)
        {
            // The int id is added as a path segment, e.g. 7 gives Rest/7; a number needs no
            // escaping.
            return Get<StandaardFactuurDetailsDto>($"{Endpoints.StandaardFacturen.Rest}/{id}");
        }
    }
}
