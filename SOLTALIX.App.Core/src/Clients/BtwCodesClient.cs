/*
 * Fetches the two BTW code lists, Verkoop and Inkoop, from fixed endpoints through the inherited
 * Get helper. Both return the same BtwCodeInfoResponseDto shape, so callers tell them apart only
 * by which method they call.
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
    public class BtwCodesClient : ClientBase, IBtwCodesClient
    {
        public BtwCodesClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<BtwCodeInfoResponseDto> GetVerkoopBtwCodes()
        {
            return Get<BtwCodeInfoResponseDto>(Endpoints.BtwCodes.Verkoop);
        }

        public Task<BtwCodeInfoResponseDto> GetInkoopBtwCodes()
        {
            return Get<BtwCodeInfoResponseDto>(Endpoints.BtwCodes.Inkoop);
        }
    }
}
