/*
 * Pairs an asynchronous fetch of GrootboekSaldoDetails lists with a synchronous CancelGetData
 * call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    /// <summary>
    /// SaldoService
    /// </summary>
    public interface ISaldoService
    {
        void CancelGetData();

        Task<ServiceResult<IList<GrootboekSaldoDetails>>> GetSaldoDetails();
    }
}
