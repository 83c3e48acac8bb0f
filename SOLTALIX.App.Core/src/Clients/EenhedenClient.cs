/*
 * Retrieves the full list of eenheden in one Get call to the Eenheid REST endpoint and returns it
 * as an EenhedenResponseDto, with no paging or filtering.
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
    public class EenhedenClient : ClientBase, IEenhedenClient
    {
        public EenhedenClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<EenhedenResponseDto> GetEenheden()
        {
            return Get<EenhedenResponseDto>(Endpoints.Eenheid.Rest);
        }
    }
}
