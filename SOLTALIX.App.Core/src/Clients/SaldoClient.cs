/*
 * Reads the saldo of betalingsmiddelen with a single GET through ClientBase.
 */
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients
{
    public class SaldoClient : ClientBase, ISaldoClient
    {
        public SaldoClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public Task<SaldoBetalingsmiddelenDto> GetSaldoBetalingsMiddelenDetails(CancellationToken token)
        {
            // Here the token is required rather than optional as in OpenPostenClient, and it is
            // passed on to the base Get.
            return Get<SaldoBetalingsmiddelenDto>(Endpoints.Saldo.BetalingsMiddelen, cancellationToken: token);
        }
    }
}
