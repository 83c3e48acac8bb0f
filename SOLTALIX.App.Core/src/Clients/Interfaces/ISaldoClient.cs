/*
 * Declares one call for saldo betalingsmiddelen details. Its CancellationToken has no default, so
 * every caller must pass one.
 */
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface ISaldoClient
    {
        Task<SaldoBetalingsmiddelenDto> GetSaldoBetalingsMiddelenDetails(CancellationToken token);
    }
}
